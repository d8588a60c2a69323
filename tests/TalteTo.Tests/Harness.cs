using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PluginInterface;

namespace TalteTo.Tests
{
    /// <summary>The host as the plug-in sees it: records errors and meter changes.</summary>
    public class FakeHost : IPluginHost
    {
        public List<string> Errors = new List<string>();
        public List<int[]> MeterChanges = new List<int[]>();

        public void Error(int intErrorCode, string strErrorMessage, IPlugin Plugin)
        {
            Errors.Add(intErrorCode + ": " + strErrorMessage);
        }

        public void MeterChanged(int intOldPrimaryAddress, int intOldSecondaryAddress, string strOldManufacturerCode, string strOldVersion,
                                 int intNewPrimaryAddress, int intNewSecondaryAddress, string strNewManufacturerCode, string strNewVersion)
        {
            MeterChanges.Add(new int[] { intOldPrimaryAddress, intOldSecondaryAddress, intNewPrimaryAddress, intNewSecondaryAddress });
        }
    }

    /// <summary>
    /// One plug-in as the host runs it: the control in a window, Initialize and connect against a
    /// fresh copy of the stand-in's page data.
    /// </summary>
    public class Plugin : IDisposable
    {
        public readonly global::TalteTo.TalteTo Control;
        public readonly FakeHost Host = new FakeHost();
        public readonly Form Window = new Form();
        public readonly string Dir;

        public Plugin(bool bolConnect = true, string strLicensee = null)
        {
            Dir = Path.Combine(Path.GetTempPath(), "talteto-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            string strData = Path.Combine(Dir, "device.txt");
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Plugin).Assembly.Location), "DeviceConnection.txt"), strData);
            Environment.SetEnvironmentVariable("DEVICECONNECTION_DATA", strData);
            string strIni = null;
            if (strLicensee != null)
            {
                strIni = Path.Combine(Dir, "licensee.ini");
                File.WriteAllText(strIni, strLicensee);
            }
            Environment.SetEnvironmentVariable("CMLC_LICENSEE_DATA", strIni);

            Control = new global::TalteTo.TalteTo();
            Control.Host = Host;
            Window.Size = new System.Drawing.Size(830, 620);
            Window.Controls.Add(Control);
            Window.Show();
            Control.Initialize(0, 0, "COM1", 2400, 0, 30, 40000030, "D0", "AMT");
            if (bolConnect)
            {
                Control.connect();
            }
            Application.DoEvents();
        }

        public T Field<T>(string strName) { return Get<T>(Control, strName); }

        public static T Get<T>(object obj, string strName)
        {
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(strName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(obj);
            }
            throw new MissingFieldException(obj.GetType().Name, strName);
        }

        public static void Call(object obj, string strName, params object[] args)
        {
            obj.GetType().GetMethod(strName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(obj, args);
        }

        /// <summary>Selects a node of the matrix/row navigator as the user would.</summary>
        public void Select(int intMatrix, int intRow = -1)
        {
            TreeView trv = Get<TreeView>(Field<GUIControls.InfoPageViewer>("_ipvRowNavigator"), "_trvColumnNavigator");
            trv.SelectedNode = trv.Nodes[intMatrix];
            if (intRow >= 0) trv.SelectedNode = trv.Nodes[intMatrix].Nodes[intRow];
            Application.DoEvents();
        }

        /// <summary>The page controls of the row navigator, in column order.</summary>
        public List<Control> Pages
        {
            get
            {
                Panel pnl = Get<Panel>(Field<GUIControls.RowPageViewer>("_rpvColumnNavigator"), "_pnlRowPageList");
                List<Control> arl = new List<Control>();
                foreach (Control c in pnl.Controls) arl.Add(c);
                return arl;
            }
        }

        /// <summary>Record line of the stand-in's device (as LLRead answers) at matrix/channel/row/column.</summary>
        public string Device(int intMatrix, int intChannel, int intRow, int intColumn)
        {
            IData.IPage ipg = Field<MatrixAdministrator.PageHandler>("_pghPageHandler").loadPage(intMatrix, intChannel, intRow, intColumn);
            return ipg.getMBusData();
        }

        /// <summary>
        /// The device stops answering: the stand-in's connection drops under the page handler, which
        /// still counts itself connected (its connect() makes the device answer again).
        /// </summary>
        public void DeviceStopsAnswering()
        {
            typeof(MatrixAdministrator.PageHandler).Assembly.GetType("MatrixAdministrator.DeviceAdministrator").GetMethod("closeConnection").Invoke(null, new object[] { 0 });
        }

        /// <summary>The progress windows open in the application.</summary>
        public static int ProgressWindows()
        {
            int intCount = 0;
            foreach (Form f in Application.OpenForms) if (f is MatrixAdministrator.CalculatedProgress) intCount++;
            return intCount;
        }

        public void Dispose()
        {
            try { Control.disconnect(); } catch (Exception) { }
            Window.Close();
            Window.Dispose();
            Environment.SetEnvironmentVariable("CMLC_LICENSEE_DATA", null);
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }
    }

    /// <summary>
    /// A test that needs a process of its own (settings Mono reads at start, assemblies loaded from
    /// an installation): it runs again in a runner started for it.
    /// </summary>
    public static class Child
    {
        /// <summary>
        /// True in the runner started for the test (go on with the test there); else starts that
        /// runner with the settings ("NAME=value"), asserts it passed and gives false.
        /// </summary>
        public static bool Run(string strTest, params string[] strSettings)
        {
            if (Environment.GetEnvironmentVariable("TALTETO_CHILD") == strTest) return true;
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("mono",
                "\"" + Assembly.GetEntryAssembly().Location + "\" \"" + typeof(Child).Assembly.Location
                + "\" -method " + strTest + " -parallel none -noappdomain");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables["TALTETO_CHILD"] = strTest;
            foreach (string strSetting in strSettings)
            {
                int intPos = strSetting.IndexOf('=');
                psi.EnvironmentVariables[strSetting.Substring(0, intPos)] = strSetting.Substring(intPos + 1);
            }
            using (System.Diagnostics.Process prc = System.Diagnostics.Process.Start(psi))
            {
                System.Threading.Tasks.Task<string> tskOutput = prc.StandardOutput.ReadToEndAsync();
                if (!prc.WaitForExit(120000)) prc.Kill();
                prc.WaitForExit();
                Xunit.Assert.True(prc.ExitCode == 0 && tskOutput.Result.Contains("Failed: 0"), tskOutput.Result);
            }
            return false;
        }

        public static string RepoRoot
        {
            get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Child).Assembly.Location), "../../../../..")); }
        }
    }

    /// <summary>
    /// Answers the modal dialogs the code under test opens: a timer in the dialog's message loop
    /// hands each new modal form to the handler (bounded: after the timeout the form is closed).
    /// </summary>
    public class Dialogs : IDisposable
    {
        private readonly Timer _tmr = new Timer();
        private readonly HashSet<Form> _seen = new HashSet<Form>();
        private readonly Func<Form, bool> _handler;
        private readonly DateTime _end;
        public readonly List<string> Seen = new List<string>();
        public Exception Failure;

        public Dialogs(Func<Form, bool> handler, int intTimeoutSeconds = 20)
        {
            _handler = handler;
            _end = DateTime.Now.AddSeconds(intTimeoutSeconds);
            // Only dialogs opened from now on are answered.
            foreach (Form f in OpenForms()) _seen.Add(f);
            _tmr.Interval = 100;
            _tmr.Tick += tick;
            _tmr.Start();
        }

        private void tick(object sender, EventArgs e)
        {
            foreach (Form f in new List<Form>(OpenForms()))
            {
                if (!f.Visible || !f.Modal || _seen.Contains(f)) continue;
                if (DateTime.Now > _end) { f.Close(); continue; }
                // Marked first: the handler may open further dialogs, answered by later ticks.
                _seen.Add(f);
                Seen.Add(f.GetType().Name + ":" + f.Text);
                try
                {
                    if (!_handler(f)) _seen.Remove(f);
                }
                catch (Exception ex)
                {
                    // Reported by Dispose; the dialog is closed so the code under test goes on.
                    if (Failure == null) Failure = ex;
                    f.Close();
                }
            }
        }

        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form f in Application.OpenForms) yield return f;
        }

        public void Dispose()
        {
            _tmr.Stop();
            _tmr.Dispose();
            if (Failure != null) throw new Exception("Dialog handler failed", Failure);
        }

        /// <summary>The first control of type T named strName inside the form (or any control).</summary>
        public static T Find<T>(Control ctlParent, string strName = null) where T : Control
        {
            foreach (Control c in ctlParent.Controls)
            {
                if (c is T && (strName == null || c.Name == strName)) return (T)c;
                T t = Find<T>(c, strName);
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>Answers Mono's file dialog with the path and its OK (Open/Save) button.</summary>
        public static void FileDialog(Form f, string strPath)
        {
            foreach (ComboBox c in All<ComboBox>(f))
            {
                if (c.Name == "fileNameComboBox" || c.DropDownStyle == ComboBoxStyle.DropDown) { c.Text = strPath; break; }
            }
            foreach (Button b in All<Button>(f))
            {
                string strText = b.Text.Replace("&", "");
                if (strText == "Save" || strText == "Open") { b.PerformClick(); return; }
            }
            throw new InvalidOperationException("No file dialog: " + f.GetType().Name);
        }

        /// <summary>Runs the message loop until the condition holds (at most intSeconds).</summary>
        public static bool Wait(Func<bool> condition, int intSeconds = 20)
        {
            DateTime datEnd = DateTime.Now.AddSeconds(intSeconds);
            while (!condition() && DateTime.Now < datEnd)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>Clicks the button showing the text (the resource text, without '&amp;').</summary>
        public static void Click(Form f, string strText)
        {
            foreach (Button b in All<Button>(f))
            {
                if (b.Text.Replace("&", "") == strText.Replace("&", "")) { b.PerformClick(); return; }
            }
            throw new InvalidOperationException("No button " + strText + " on " + f.Text);
        }

        public static List<T> All<T>(Control ctlParent) where T : Control
        {
            List<T> arl = new List<T>();
            foreach (Control c in ctlParent.Controls)
            {
                if (c is T) arl.Add((T)c);
                arl.AddRange(All<T>(c));
            }
            return arl;
        }
    }
}
