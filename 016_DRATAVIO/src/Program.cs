/*
 * Starts the setup wizard and wires its states together. Main initializes config, logging and the
 * Logic object, then runs the dialog of the first state. When the process lacks admin rights, Main
 * instead starts a second copy of itself with the runas verb and exits. Logic keeps static
 * dictionaries of installations and one object per wizard step, linked through Next and Back in
 * its constructor. CheckPrerequisites records whether each named dependency is installed, and
 * CheckDependencies then demotes an Install action when a needed dependency is neither installed
 * nor selected, re-checking all other installations after any change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Principal;
using System.Resources;
using System.Reflection.Emit;
using DRATAVIO.Properties;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using System.IO;

using System.ComponentModel.Design.Serialization;
using System.Threading;

namespace DRATAVIO
{
    #region Program

    static class Program 
    {
        [STAThread]
    static void Main( ) 
    {
      try
      {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        System.Threading.Thread.Sleep(2000);

        // Must run before Main's other Helper.Log calls, because it sets up the logger and creates
        // the first wizard state used below.
        InitializeStaticMembers(Resources.LogFile);
        // Registered after InitializeStaticMembers has already read the config file.
        Helper.Cfg.SetDefaultParameter("LicenceAccepted", "No");

        Helper.Log = "\r\nApplication.Run";

        // ActualState here is the state returned by StateSelectLanguage.Enter in
        // InitializeStaticMembers; its dialog drives the wizard.
        if (Helper.IsRunAsAdmin())
        {
          // Admin rights are present -> launch the application
          Application.Run(ActualState.Dialog);
        }
        else
        {
          // Re-Start the application as Admin
          ProcessStartInfo psi = new ProcessStartInfo();
          // Verb only takes effect with shell execute, so UseShellExecute must be true for the
          // runas elevation prompt to appear.
          psi.UseShellExecute = true;
          psi.WorkingDirectory = Environment.CurrentDirectory;
          psi.FileName = Application.ExecutablePath;
          psi.Verb = "runas"; // Needed to map the "run as Admin" item in the context menu
          try
          {
            // If the elevation prompt is declined or the start fails, the exception lands in the
            // catch below and the user is told to start the program as administrator.
            Process.Start(psi);
          }
          catch 
          {
            MessageBox.Show("You need to run this program as Administrator (see context menu).", "Privileges missing");
          }
          // This unelevated instance ends either way; the elevated copy, if started, runs the
          // wizard on its own.
          Application.Exit();
        }
        Helper.Log = "\r\nApplication terminates now.";
        Helper.Log = DateTime.Now.ToLongDateString();
        Helper.Log = DateTime.Now.ToLongTimeString();
      }
      catch (System.Exception ex)
      {
        try
        {
          // Try to log it (it may cause an exception if logging is not initialized!
            Helper.Log = ex.ToString();
        }
        catch (System.Exception )
        {
        }
        MessageBox.Show(ex.ToString(), "DRATAVIO");
      // Anyway I want to see this critical error.
      }
      finally
      {
        // Flushes and closes the log file on every path; Logger can still be null if
        // initialization failed before it was set.
        if (null != Helper.Logger)
        {
          Helper.Logger.Flush();
          Helper.Logger.Close();
        }
      }
    }
    #endregion Program

    #region Static Members

    /// <summary>
    /// Holds a locale identifier; it is changed through LCID or directly in
    /// InitializeStaticMembers.
    /// </summary>
    static int s_LCID = 0x0407; // 1031; Default deutsch
    public static int LCID
    {
      get { return s_LCID; }
      // Internal setter, so only this assembly changes the language, and each change is logged.
      internal set 
      { 
        s_LCID = value;
        Helper.Log = "LCID = " + value.ToString();
      }
    }

    /// <summary>
    /// Order matters: defaults are registered first, then the config file is read, and only then is
    /// the log file opened using the LogFile parameter. A LogFile value from the config file can
    /// therefore redirect the log. Exceptions are shown and swallowed, so Main goes on.
    /// </summary>
    private static void InitializeStaticMembers( string sLogFileName )
    {
      try
      {
        // Set directly rather than through LCID because the setter logs, and the logger is not yet
        // initialized at this point.
        s_LCID = 1031;       
        // Fills Logic's static dictionaries and state objects, which the call to
        // StateSelectLanguage.Enter at the end of this method relies on.
        s_Logic = new Logic();

        Helper.Cfg.SetDefaultParameter( "ConfigFile", "DRATAVIO.Cfg" );
        Helper.Cfg.SetDefaultParameter("LogFile", sLogFileName );
        Helper.Cfg.SetDefaultParameter("SOURCEDIR", Application.StartupPath);
        Helper.Cfg.SetDefaultParameter( "INSTALLDIR", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) );
        Helper.Cfg.SetDefaultParameter( "TEMPDIR", System.IO.Path.GetTempPath() );
        Helper.Cfg.SetDefaultParameter( "Language", "1031" );
        Helper.Cfg.SetDefaultParameter("SetupMode", "AutoInstall");
        Helper.Cfg.SetDefaultParameter("InstallerRegistryPath"  , DRATAVIO.Properties.Resources.RegistryKey  );
        Helper.Cfg.SetDefaultParameter("InstallerUpgradeCode"   , DRATAVIO.Properties.Resources.UpgradeCode  );
        Helper.Cfg.SetDefaultParameter("DisplayIcon", DRATAVIO.Properties.Resources.DisplayIcon);
        Helper.Cfg.SetDefaultParameter("InstallerIconIndex", "0");

        // With the default this reads "DRATAVIO.Cfg" from the folder the executable started from.
        Helper.Cfg.ReadConfigFile( Application.StartupPath + System.IO.Path.DirectorySeparatorChar + Helper.Cfg.GetParameter("ConfigFile") );

        Helper.InitializeStaticMembers( Helper.Cfg.GetParameter("LogFile") );

        Helper.Log = "\n" + DateTime.Now.ToLongDateString();
        Helper.Log = DateTime.Now.ToLongTimeString();

        Helper.Log = "TalriliaWin Installation Manager started up.\r\n";

        Helper.Cfg.Dump();

        // Main and MsiSetup share one simulation flag taken from the config.
        Helper.Simulation   = Helper.Cfg.SettingContains("Simulation", "Yes");
        MsiSetup.Simulation = Helper.Simulation;

        // Entering with no previous state; the returned state becomes Program.ActualState, whose
        // dialog Main runs.
        s_State = Logic.StateSelectLanguage.Enter(null);
      }
      catch (System.Exception e)
      {
        try
        {
          Helper.Log = e.ToString();
      }
        catch (System.Exception )
        {
        }
        MessageBox.Show(e.ToString(), "DRATAVIO - InitializeStaticMembers");
      }
    }

    /// <summary>
    /// Assigned only by InitializeStaticMembers; the Logic constructor fills static fields, so this
    /// instance carries no state of its own.
    /// </summary>
    private static Logic s_Logic = null;
    public static Logic MyLogic
    {
      get { return Program.s_Logic; }
      private set { Program.s_Logic = value; }
    }

    static State s_State = null;    
    public static State ActualState
    {
      get { return Program.s_State; }
      private set { Program.s_State = value; }
    }

    #endregion Static Members
  }

    #region Logic

    class Logic
    {
        #region Members

        /// <summary>
        /// Keys are the same strings used in an installation's DependsOn list, since
        /// CheckDependencies looks dependencies up here by those names.
        /// </summary>
        static Dictionary<string, Installation> s_Available = null;
        static internal Dictionary<string, Installation> Available
        {
            get { return Logic.s_Available; }
        }

        static Dictionary<string, Installation> s_Existing = null;
    static internal Dictionary<string, Installation> Existing
    {
      get { return Logic.s_Existing; }
    }

    /// <summary>
    /// Separate from Program.ActualState; the constructor sets it to the language state.
    /// </summary>
    static internal State s_ActualState = null;
    static internal State ActualState
    {
      get { return Logic.s_ActualState; }
      set { Logic.s_ActualState = value; }
    }

    #endregion Members
    #region States

    /// <summary>
    /// One object per wizard step, created once by the constructor and exposed below as the base
    /// type State.
    /// </summary>
    static StateSelectLanguage  s_StateSelectLanguage        = null;
    static StateWelcome         s_StateWelcome               = null;
    static StateAcceptLicense   s_StateAcceptLicense         = null;
    static StateSetWizzardMode  s_StateSetWizzardMode        = null;
    static StateReadMSI         s_StateReadMSI               = null;
    static StateShowTasks       s_StateShowTasks             = null;
    static StateShowComponents  s_StateShowComponents        = null;
    static StateExecute         s_StateExecute               = null;
    static StateShowResults     s_StateShowResults           = null;
    static StateGoodbye         s_StateStateGoodbye          = null;
    static StateExit            s_StateExit                  = null;


    static internal State StateSelectLanguage
    {
      get { return s_StateSelectLanguage; }
    }

    static internal State StateWelcome
    {
      get { return s_StateWelcome; }
    }
    static internal State StateAcceptLicense
    {
      get { return s_StateAcceptLicense; }
    }


    static internal State StateSetWizzardMode
    {
      get { return s_StateSetWizzardMode; }
    }


    static internal State StateReadMSI
    {
      get { return s_StateReadMSI; }
    }

    static internal State StateShowTasks
    {
      get { return s_StateShowTasks; }
    }

    static internal State StateShowComponents
    {
      get { return s_StateShowComponents; }
    }


    static internal State StateExecute
    {
      get { return s_StateExecute; }
    }

    static internal State StateShowResults
    {
      get { return s_StateShowResults; }
    }


    static internal State StateGoodbye
    {
      get { return s_StateStateGoodbye; }
    }

    static internal State StateExit
    {
      get { return s_StateExit; }
    }

    #endregion States
    #region Setup Logic

    /// <summary>
    /// Must run before CheckDependencies, which reads the Dependencies it fills. DependsOn is split
    /// on commas and trimmed of spaces, so "A, B" yields "A" and "B". Each name is marked Installed
    /// when MsiSetup.IsInstalled returns a non-empty string.
    /// </summary>
    static internal void CheckPrerequisites(Installation setup)
    {
      try
      { 
        // Cleared first so repeated calls rebuild the list instead of adding to it; an empty or
        // null DependsOn leaves it empty.
        setup.Dependencies.Clear();
        if (setup.DependsOn == null || setup.DependsOn.Length == 0)
            return;

        string[] array = setup.DependsOn.Split(new char[] { ',' });
        foreach (string dep in array)
        {
          // A failure on one dependency is logged and the loop moves on to the next, so one bad
          // entry does not stop the others.
          try
          {
            string d = dep.TrimStart(new char[] { ' ' }).TrimEnd(new char[] { ' ' });

            string key = MsiSetup.IsInstalled(d);

            if (key != null && 0 < key.Length)
              setup.Dependencies.Add(d, Installation.EnumState.Installed);
            else
              setup.Dependencies.Add(d, Installation.EnumState.NotInstalled);
          }
          catch (System.Exception exVal)
          {
            Helper.Log = "\nError while checking prerequisites for : " + setup.ProductName + " - " + setup.UpgradeCode;
            Helper.Log = "\tDependency : " + dep;
            Helper.Log = exVal.ToString();
          }
        }
      }
      catch (System.Exception ex)
      {
        Helper.Log = "\nError while checking prerequisites for : " + setup.ProductName + " - " + setup.UpgradeCode;
        Helper.Log = ex.ToString();
      }
    }

    /// <summary>
    /// Acts only on installations whose Action is Install. A dependency that is not installed but
    /// is found in Available and not marked Install changes the action to IgnoreDependencies.
    /// Dependencies missing from Available are only logged.
    /// </summary>
    static internal void CheckDependencies(Installation setup)
    {
      bool lChanged = false;
      try
      {
        if (Installation.EnumAction.Install == setup.Action)
        {
          Helper.Log = "\nChecking dependencies for " + setup.ProductName + " - " + setup.UpgradeCode;

          if (setup.Dependencies != null)
          {
            foreach (KeyValuePair<string, Installation.EnumState> entry in setup.Dependencies)
            {
              if (Installation.EnumState.Installed == entry.Value)
                Helper.Log = "  " + entry.Key + " is installed.";
              else
              {
                Helper.Log = "  " + entry.Key + " is not installed.";

                if (Available.ContainsKey( entry.Key ))
                {
                  if (Installation.EnumAction.Install == Available[ entry.Key].Action)
                    Helper.Log = "  " + entry.Key + " is marked for installation -> OK.";
                  else
                  {
                                  setup.Action = Installation.EnumAction.IgnoreDependencies;
                    lChanged = true;
                    Helper.Log = "  Changing state to " + setup.Action.ToString();
                    Helper.Log = "  -> not installed or selected : " + entry.Key;
                  }
                }
              }
            }
          }
          // A change can break other installations that depend on this one, so every Available
          // entry is checked again. Example: C needs B, B needs A, and A is neither installed nor
          // selected; B is demoted, then the re-check demotes C. Recursion ends because each
          // change turns an Install into IgnoreDependencies, and non-Install entries return at
          // once.
          if (lChanged)
          {
            Helper.Log = "Checking effect on all other components";
            foreach (KeyValuePair<string, Installation> entry in Available)
            {
              CheckDependencies(entry.Value);
            }
          }
          else
            Helper.Log = " ok";
        }
      }
      catch (System.Exception ex)
      {
        Helper.Log = "\nError while checking dependencies for : " + setup.ProductName + " - " + setup.UpgradeCode;
        Helper.Log = ex.ToString();
      }
    }
    #endregion Setup Logic

    #region Constructor

    /// <summary>
    /// Builds the data dictionaries, one object per step and the Next/Back chain. The forward path
    /// runs Language, Welcome, AcceptLicense, ReadMSI, SetWizzardMode, ShowTasks, Execute,
    /// ShowResults, Goodbye, Exit.
    /// </summary>
    internal Logic()
    {
      try
      {
        // initialize data objects
        s_Available = new Dictionary<string, Installation>();
        s_Existing = new Dictionary<string, Installation>();

        // initialize state objects
        s_StateSelectLanguage = new StateSelectLanguage(new DlgLanguage() );
        s_StateWelcome = new StateWelcome(new DlgWelcome());
        s_StateAcceptLicense = new StateAcceptLicense(new DlgLicence());
        s_StateSetWizzardMode = new StateSetWizzardMode(new DlgSetWizzardMode());
        s_StateReadMSI = new StateReadMSI(new DlgShowTasks());
        // ShowTasks, Execute and ShowResults reuse the DlgShowTasks created for ReadMSI, so these
        // four steps share one form.
        s_StateShowTasks = new StateShowTasks(s_StateReadMSI.Dialog);
        s_StateShowComponents = new StateShowComponents(new DlgShowComponents());
        s_StateExecute = new StateExecute(s_StateShowTasks.Dialog);
        s_StateShowResults = new StateShowResults(s_StateShowTasks.Dialog);
        s_StateStateGoodbye = new StateGoodbye(new DlgGoodbye());
        // The exit state is given no dialog.
        s_StateExit = new StateExit( null );

        // initialize state chain
        StateSelectLanguage.Next     = StateWelcome;
        StateWelcome.Back            = StateSelectLanguage;
        StateWelcome.Next            = StateAcceptLicense;
        StateAcceptLicense.Back      = StateWelcome;
        StateAcceptLicense.Next      = StateReadMSI;
        StateReadMSI.Back            = StateAcceptLicense;
        StateReadMSI.Next            = StateSetWizzardMode;
        // The Back links do not mirror the Next links: SetWizzardMode goes back to AcceptLicense,
        // and ShowTasks and ShowResults go back to ReadMSI.
        StateSetWizzardMode.Back     = StateAcceptLicense;
        StateSetWizzardMode.Next     = StateShowTasks;
        // No Next link in this chain leads to StateShowComponents; only its own Back and Next are
        // set.
        StateShowComponents.Back     = StateReadMSI;
        StateShowComponents.Next     = StateShowTasks;
        StateShowTasks.Back          = StateReadMSI;
        StateShowTasks.Next          = StateExecute;
        StateExecute.Back            = StateShowTasks;
        StateExecute.Next            = StateShowResults;
        StateShowResults.Back        = StateReadMSI;
        StateShowResults.Next        = StateGoodbye;
        StateGoodbye.Back            = StateShowResults;
        StateGoodbye.Next            = StateExit;

        s_ActualState = StateSelectLanguage;
      }
      catch (System.Exception ex)
      {
        // Logic is built before Helper.InitializeStaticMembers, so if this log call throws, the
        // exception goes to the catch in Program.InitializeStaticMembers.
        Helper.Log = ex.ToString();
      }
    }

    #endregion Constructor
  }
    #endregion Logic
}
