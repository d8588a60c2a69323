#region Using directives

using System;
using System.Collections.Generic;

#endregion

namespace DRATAVIO
{
	/// <summary>
	/// The state to select the language.
	/// </summary>
	public class StateSelectLanguage : State
	{
		#region Construction, Destruction
		internal StateSelectLanguage(DlgBase dialog) : base(dialog) {}

		internal StateSelectLanguage(DlgBase dialog, State back, State next) : base(dialog, back, next) {}
		#endregion

		#region Methods
		/// <summary>
		/// Performs the action on the state.
		/// </summary>
		/// <param name="perform">Action to perform.</param>
		/// <param name="parameter">The collection of parameters.</param>
		/// <returns>Null or the new state instance.</returns>
		internal override State Action(State.EnumAction perform, Dictionary<string,string> parameter)
		{
			State state = null;

			try
			{
				state = base.Action(perform, parameter);
				switch (perform)
				{
					case State.EnumAction.SetLCID:
					try
					{
						// Set before the lookup, so the wizard stays on this page even if the
						// parameter is missing or the update throws.
						state = this;
						// The UI is redrawn only on an actual change. A null dictionary or an
						// unchanged LCID leaves the config and UI alone. A missing "LCID" key
						// throws and is logged.
						if (null != parameter && (parameter["LCID"] != Helper.Cfg.GetParameter("Language")))
						{
							Helper.Cfg.SetParameter("Language", parameter["LCID"]);
							Dialog.UpdateUI();
						}
					}
					catch (Exception exc)
					{
						Helper.Log = exc.ToString();
					}
						break;
				}
			}
			catch (Exception exc)
			{
				Helper.Log = exc.ToString();
			}
			return state;
		}
		#endregion
	}
}
