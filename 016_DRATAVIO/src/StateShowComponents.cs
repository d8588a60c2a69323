using System;
using System.Collections.Generic;

namespace DRATAVIO
{
    /// <summary>
    /// Show the present (available) InstalledComponents
    /// </summary>
    public class StateShowComponents : State
    {
        #region Ctor
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="dialog">Dialog associated with this State</param>
        internal StateShowComponents(DlgBase dialog)
            : base(dialog)
        {
        }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="dialog">Dialog associated with this State</param>
        /// <param name="back">Back action</param>
        /// <param name="next">Next action</param>
        internal StateShowComponents(DlgBase dialog, State back, State next)
            : base(dialog, back, next)
        {
        }
        #endregion
        #region StateAPI
        /// <summary>
        /// The work-flow logic is implemented here
        /// </summary>
        /// <param name="perform">The action to perform</param>
        /// <returns>The State to continue with</returns>
        internal override State Action(EnumAction perform, Dictionary<string,string> parameter)
        {
            State retState = null;
            try
            {
                // The base handles the action first, and its result is returned unless the
                // Excution case replaces it.
                retState = base.Action(perform, parameter);
                switch (perform)
                {
                    // Next still uses the base result, but the hidden-installation check runs
                    // first.
                    case EnumAction.Next:
                        {
                            // Check if not visible components are availabel and remove them
                            CheckHiddenInstallations();
                        }
                        break;
                    // Excution replaces the base result with the entered Next state. The check
                    // must come before entering, so the next state sees the adjusted actions.
                    case EnumAction.Excution:
                        {
                            // Check if not visible components are availabel and remove them
                            CheckHiddenInstallations();

                            // do work in next state to show the progressbar and to get the logo free in front !
                            retState = Next.Enter(this);
                            }
                            break;
                    case EnumAction.SwitchAction:
                        {
                            // The parameter must hold "UpgradeCode" and "SwitchOn". A null
                            // dictionary or a missing key throws, which is caught below and leaves
                            // retState as the base result. "SwitchOn" is tested as a
                            // case-sensitive substring, so "true" in lowercase means off.
                            Switch(parameter["UpgradeCode"], ((parameter["SwitchOn"].Contains("True")) ? true : false));
                        }
                        break;
                }
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
            return retState;
        }
        /// <summary>
        /// Switch the installation (purpose: upgrade or update) to the selected action (True, False)
        /// </summary>
        /// <param name="bSwitchOn"></param>
        private void Switch(string sUpgradeCode, bool bSwitchOn)
        {
            try
            {
                Installation inst = null;
                // Both modes are tested in turn. If the setting contains both, the Existing lookup
                // runs second and wins.
                if (Helper.Cfg.SettingContains("SetupMode", "CustomInstall"))
                {
                    if (null != Logic.Available)
                    {
                        // get installation if present
                        inst = Logic.Available[sUpgradeCode];
                    }
                }
                if (Helper.Cfg.SettingContains("SetupMode", "Uninstall"))
                {
                    if (null != Logic.Existing)
                    {
                        // get installation if present
                        inst = Logic.Existing[sUpgradeCode];
                    }
                }
                // An unknown code or missing collection leaves inst null, so nothing is switched
                // and the UI is not redrawn.
                if (null != inst)
                {
                    inst.Switch(bSwitchOn);
                    // update screen 
                    Dialog.UpdateUI();
                }
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
        }
        #endregion
        #region Serive
        /// <summary>
        /// if setup called in uninstall mode and no visible components installed
        /// simply remove any, because no custom uninstall wanted
        /// </summary>
        private void CheckHiddenInstallations()
        {
            bool bAtLeastOneVisible = false;
            try
            {
                // Only Uninstall mode is affected; in other modes nothing changes.
                if (Helper.Cfg.SettingContains("SetupMode", "Uninstall"))
                {
                    if (null != Logic.Existing)
                    {
                        Helper.Log = "\nCheckHiddenInstallations (SetupMode == Uninstall)";
                        foreach (KeyValuePair<string, Installation> kvp in Logic.Existing)
                        {
                            // Entries are logged only up to the first visible one, because the
                            // loop stops there.
                            Helper.Log = "  " + kvp.Value.ProductName + " , Action = " + kvp.Value.Action.ToString();
                            // An entry counts only if it is both Visible and has an Action other
                            // than Dont.
                            if (true == kvp.Value.Visible && Installation.EnumAction.Dont != kvp.Value.Action)
                            {
                                // break, no need to check further
                                bAtLeastOneVisible = true;
                                break;
                            }
                        }
                        Helper.Log = "\n  bAtLeastOneVisible = " + (bAtLeastOneVisible ? "true" : "false");
                        if (bAtLeastOneVisible == false)
                        {
                            Helper.Log = "  -> remove all !";
                            // Every entry, hidden ones included, gets Action Dont, overwriting
                            // whatever was set before.
                            foreach (KeyValuePair<string, Installation> kvp in Logic.Existing)
                            {
                                kvp.Value.Action = Installation.EnumAction.Dont;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
        }
        #endregion
    } // class StateShowComponents
} // namespace DRATAVIO
