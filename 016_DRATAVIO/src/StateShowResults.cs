#region Using directives

using System;
using System.Collections.Generic;

#endregion

namespace DRATAVIO
{
	/// <summary>
	/// The state to show the list of possible results.
	/// </summary>
	public class StateShowResults : State
	{
		#region Construction, Destruction
		internal StateShowResults(DlgBase dialog) : base(dialog) {}

		internal StateShowResults(DlgBase dialog, State back, State next) : base(dialog, back, next) {}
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
					// Enters the following state with this one as its predecessor. The state that
					// call returns is handed back to the caller.
					case State.EnumAction.Excution:
						// Failures while entering are logged here, and the base result is still
						// returned.
						try
						{
							state = Next.Enter(this);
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
