/*
 * Gives each Wizard its own folder, configuration file and registry path under a per-process root,
 * so that tests share only the Mono registry set up in the static constructor. The constructor
 * writes the configuration and calls Start. Tests then move through pages with Click and Check,
 * read controls by field name with Get, and answer modal dialogs through OnModal, which must be
 * armed before the click that opens them. Dispose hides the forms and removes anything installed
 * under the three upgrade codes, so later tests start with an empty registry.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRATAVIO;
using Xunit;

namespace Setup.Tests
{
    /// <summary>
    /// Starts the wizard as Program does (InitializeStaticMembers with a DRATAVIO.Cfg of the test, the
    /// licence default of Main) and drives its dialogs through their own controls. Registry and
    /// installed products live in a temporary Mono registry (MONO_REGISTRY_PATH).
    /// </summary>
    public class Wizard : IDisposable
    {
        /// <summary>
        /// The process id keeps concurrent test runs from sharing folders or a registry.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "setup-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
        /// <summary>
        /// Five levels up from the test assembly's folder is the repository root, which holds the
        /// built program and the package files.
        /// </summary>
        public static readonly string Repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Wizard).Assembly.Location), "../../../../.."));
        public static readonly string Packages = Path.Combine(Repo, "stubs/msi");
        /// <summary>
        /// The three packages' upgrade codes, used as section codes in DRATAVIO.Cfg and as keys of
        /// Logic.Available.
        /// </summary>
        public const string Talrilia = "{2360086A-2B70-4CCB-8552-0DA9DCF49A62}";
        public const string Default = "{B810B4A9-5D33-45C6-B6C7-69AFE33FD6C0}";
        public const string Velnefen = "{8EFF9E65-EF68-4DFA-B903-E9EBC9DC4238}";
        /// <summary>
        /// Counts instances and names each one's folder t1, t2, … and its registry path Test1,
        /// Test2, …
        /// </summary>
        static int s_Count = 0;

        static Wizard()
        {
            // Set in the type initializer, which runs before any Wizard touches the registry.
            Directory.CreateDirectory(Path.Combine(Root, "reg"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "reg"));
        }

        public readonly string Dir;
        public readonly string RegPath;

        public Wizard(string extraCfg = "")
        {
            Dir = Path.Combine(Root, "t" + (++s_Count));
            Directory.CreateDirectory(Dir);
            RegPath = @"SOFTWARE\Dradatia\Test" + s_Count;
            WriteCfg(Packages + "/TALRILIAWinII.msi", extraCfg);
            Start();
        }

        public void WriteCfg(string talriliaSource, string extraCfg = "")
        {
            // Talrilia and Default are preselected, and Default and Velnefen both declare a
            // dependency on Talrilia. extraCfg is appended after the three sections.
            File.WriteAllText(Path.Combine(Dir, "DRATAVIO.Cfg"),
                "TEMPDIR=" + Dir + "\nINSTALLDIR=" + Dir + "/install\nInstallerRegistryPath=" + RegPath + "\n" +
                Package("TALRILIAWinII", Talrilia, talriliaSource, "STATE=SELECTED") +
                Package("DefaultPlugin", Default, Packages + "/DefaultPlugin.msi", "STATE=SELECTED\nDEPENDS_ON=" + Talrilia) +
                Package("VelnefenMB", Velnefen, Packages + "/VelnefenMB.msi", "DEPENDS_ON=" + Talrilia) + extraCfg);
        }

        /// <summary>A fresh start: new configuration, then what Main does before Application.Run.</summary>
        public void Start()
        {
            string cfg = Path.Combine(Dir, "DRATAVIO.Cfg");
            // Earlier dialogs are hidden so that only the new run's dialog is visible, which
            // OnModal's Visible check relies on.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                f.Hide();
            }
            if (null != Helper.Logger)
            {
                Helper.Logger.Close();
            }
            // Replaces the private static configuration with an empty one, so no parameter from an
            // earlier run survives.
            typeof(Helper).GetField("s_Cfg", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Configuration((StreamWriter)null));
            // The trailing slash makes MakeRelativeUri treat the program folder as a directory;
            // for example, /a/b/ and /tmp/t1/DRATAVIO.Cfg give ../../tmp/t1/DRATAVIO.Cfg.
            Helper.Cfg.SetParameter("ConfigFile", new Uri(Application.StartupPath + "/").MakeRelativeUri(new Uri(cfg)).ToString());
            // Invokes Program's private initializer with the log file name, only after ConfigFile
            // has been set.
            typeof(Program).GetMethod("InitializeStaticMembers", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "DRATAVIO.log" });
            // The licence test expects No after the user declines.
            Helper.Cfg.SetDefaultParameter("LicenceAccepted", "No");
            // Lets the first dialog show and handle its pending messages before a test clicks.
            Application.DoEvents();
        }

        string Package(string title, string code, string source, string more)
        {
            // For example, ("X", code, src, "STATE=SELECTED") yields "\n[X]\n" + code +
            // "\nSOURCE=src\nTARGETDIR=" + Dir + "/target\nSTATE=SELECTED\n".
            return "\n[" + title + "]\n" + code + "\nSOURCE=" + source + "\nTARGETDIR=" + Dir + "/target\n" + more + "\n";
        }

        public string LogFile { get { return Path.Combine(Dir, "DRATAVIO.log"); } }

        public State Current { get { return Logic.ActualState; } }
        public DlgBase Dialog { get { return Logic.ActualState.Dialog; } }

        public static T Get<T>(object o, string field)
        {
            // Reads a field whether public or not; a wrong name or type throws instead of
            // returning null.
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Clicks a button of the current dialog as the user does (nothing if it is disabled).</summary>
        public void Click(string button)
        {
            Get<Button>(Dialog, button).PerformClick();
            // DoEvents runs the queued handlers, so the state change is visible to the next
            // assert.
            Application.DoEvents();
        }

        public void Check(string radio)
        {
            // PerformClick checks the radio button and raises its handlers just as a user click
            // would.
            Get<RadioButton>(Dialog, radio).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Language, welcome, licence accepted, packages read: ends on the mode page.</summary>
        public void ToModePage()
        {
            Click("m_BtnNext");
            Click("m_BtnNext");
            Check("m_RBtnAccept");
            Click("m_BtnNext");
            Assert.Same(Logic.StateSetWizzardMode, Current);
        }

        /// <summary>
        /// Only dialogs with an m_RTBxStart field have tasks; on other pages Get throws.
        /// </summary>
        public string Tasks { get { return Get<RichTextBox>(Dialog, "m_RTBxStart").Text; } }

        public static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            // Depth first: each control is followed by all of its descendants, and c itself is not
            // included.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>Runs an action on a modal window once it is shown.</summary>
        public static void OnModal(Func<Form, bool> isIt, Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI thread, including inside the message loop of a
            // modal dialog opened by the click that follows.
            Timer timer = new Timer();
            timer.Interval = 300;
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && isIt(f));
                if (null != form)
                {
                    // Stopped before act runs, so the action happens only once even if act pumps
                    // messages itself.
                    timer.Stop();
                    act(form);
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                f.Hide();
            }
            // Uninstalls whatever a test left under the three upgrade codes, since all tests of
            // the process share the Mono registry.
            foreach (string code in new[] { Talrilia, Default, Velnefen })
            {
                string product = MsiSetup.IsInstalled(code);
                if (null != product)
                {
                    MsiSetup.Remove(product);
                }
            }
            if (null != Helper.Logger)
            {
                Helper.Logger.Close();
                // Set to null so that the next Start does not close it again.
                Helper.Logger = null;
            }
        }
    }
}
