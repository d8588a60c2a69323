#region Using directives

using System;
using System.Collections.Generic;

#endregion

namespace DRATAVIO
{
	/// <summary>
	/// The state to accept the license.
	/// </summary>
	public class StateAcceptLicense : State
	{
		#region Construction, Destruction
		internal StateAcceptLicense(DlgBase dialog) : base(dialog) {}

		internal StateAcceptLicense(DlgBase dialog, State back, State next) : base(dialog, back, next) {}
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
			// A null parameter dictionary leaves the Next button as it was.
			State state = null;

			try
			{
				state = base.Action(perform, parameter);
				switch (perform)
				{
					case State.EnumAction.LicenseAccepted:
					if (null != parameter)
					{
						// A missing "LicenseAccepted" key throws. The exception is only logged, so
						// the button is not updated.
						Helper.Cfg.SetParameter("LicenceAccepted", parameter["LicenseAccepted"]);
						// Next is enabled only for the exact, case-sensitive value "Yes". Any
						// other value disables it.
						Dialog.ButtonNextEnabled(Helper.Cfg.GetParameter("LicenceAccepted").Equals("Yes"));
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
