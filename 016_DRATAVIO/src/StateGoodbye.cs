using System;

namespace DRATAVIO
{
    /// <summary>
    /// The goodbye state
    /// </summary>
    public class StateGoodbye : State
    {
        #region Ctor
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="dialog">Dialog associated with this State</param>
        internal StateGoodbye(DlgBase dialog)
            : base(dialog)
        {
        }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="dialog">Dialog associated with this State</param>
        /// <param name="back">Back action</param>
        /// <param name="next">Next action</param>
        internal StateGoodbye(DlgBase dialog, State back, State next)
            : base(dialog, back, next)
        {
        }
        #endregion
        #region StateAPI
        /// <summary>
        /// Adds no actions of its own and relies entirely on the base workflow.
        /// </summary>
        internal override State Action(EnumAction perform, System.Collections.Generic.Dictionary<string, string> parameter)
        {
            State retState = null;
            try
            {
                // If the base throws, the exception is only logged and null is returned to the
                // caller.
                retState = base.Action(perform, parameter);
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
            return retState;
        }
        #endregion
    } // class StateGoodbye
} // namespace DRATAVIO
