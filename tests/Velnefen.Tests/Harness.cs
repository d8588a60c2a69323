// Test harness: the VelnefenMB plug-in as the host creates it, against the meter stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PluginInterface;
using TestShared;
using VelnefenMB;

namespace Velnefen.Tests
{
    /// <summary>The host side the plug-in calls (a Form, as GetProgressBar expects).</summary>
    public class TestHost : Form, IPluginHost
    {
        public readonly List<string> Errors = new List<string>();
        public readonly List<int[]> Changes = new List<int[]>();

        public void Error(int intErrorCode, string strErrorMessage, IPlugin Plugin)
        {
            Errors.Add(intErrorCode + " " + strErrorMessage);
        }

        public void MeterChanged(int intOldPrimaryAddress, int intOldSecondaryAddress, string strOldManufacturerCode, string strOldVersion,
                                 int intNewPrimaryAddress, int intNewSecondaryAddress, string strNewManufacturerCode, string strNewVersion)
        {
            Changes.Add(new[] { intOldPrimaryAddress, intNewPrimaryAddress });
        }
    }

    /// <summary>One plug-in connected to the VELNEFEN MB meter of stubs/MeterSim/meters.xml (primary 5).</summary>
    public sealed class Plugin : IDisposable
    {
        public const int Com = 7;
        public readonly MeterLine Line;
        public readonly TestHost Host;
        public readonly ControlVelnefenMB Control;

        /// <param name="type">the host's address type as Initialize gets it (0 primary, 1 secondary)</param>
        /// <param name="data">the meters' data file (null: stubs/MeterSim/meters.xml)</param>
        public Plugin(int type = 0, int primary = 5, string data = null)
        {
            Line = new MeterLine(data, Com);
            Host = new TestHost();
            Control = new ControlVelnefenMB();
            Control.Host = Host;
            Host.Controls.Add(Control);
            Host.Size = new System.Drawing.Size(800, 600);
            Host.Show();
            Control.Initialize(0, type, "COM" + Com, 2400, 0, primary, 20250001, "80", "AMT");
            Control.connect();
        }

        /// <summary>Runs body on an STA thread (WinForms), fails after the timeout.</summary>
        public static void Run(Action<Plugin> body, int timeoutMs = 120000, int type = 0, int primary = 5, string data = null)
        {
            Exception error = null;
            Thread t = new Thread(() =>
            {
                Plugin p = null;
                try { using (p = new Plugin(type, primary, data)) body(p); }
                catch (Exception ex) { error = ex; if (p != null) LastLog = p.LastError + "\n" + p.Line.Log; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true; // a hung test can't keep the run from ending
            t.Start();
            if (!t.Join(timeoutMs)) throw new TimeoutException("plug-in test did not finish");
            if (error != null) throw new Exception(error.Message + "\n" + LastLog, error);
        }

        private static string LastLog = "";

        public T Get<T>(string field)
        {
            return (T)typeof(ControlVelnefenMB).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Control);
        }

        public object Call(string method, params object[] args)
        {
            return typeof(ControlVelnefenMB).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Control, args);
        }

        /// <summary>Selects the tab (its SelectedIndexChanged handler reads the meter).</summary>
        public void Tab(ControlVelnefenMB.EnumTabPage page)
        {
            TabControl tabs = Get<TabControl>("m_TabCtrlMain");
            if (tabs.SelectedIndex == (int)page) Call("DisplayActualTab");
            else tabs.SelectedIndex = (int)page;
            Application.DoEvents();
        }

        /// <summary>The write/read button of the current tab.</summary>
        public void Write()
        {
            Call("m_BtnWrite_Click", null, EventArgs.Empty);
            Application.DoEvents();
        }

        /// <summary>When a form of type T opens (a modal dialog), act on it.</summary>
        public static void OnForm<T>(Action<T> act) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible) { timer.Stop(); act((T)f); return; }
                }
            };
            timer.Start();
        }

        /// <summary>When the next file dialog opens, enter path and press its Save/Open button.</summary>
        public static void AnswerFileDialog(string path)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    foreach (FieldInfo fi in f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                    {
                        FileDialog fd = f.Visible ? fi.GetValue(f) as FileDialog : null;
                        if (fd == null) continue;
                        timer.Stop();
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fd)).Text = path;
                        typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fd, new object[] { null, EventArgs.Empty });
                        return;
                    }
                }
            };
            timer.Start();
        }

        public string LastError
        {
            get { return Control.LastError ?? ""; }
        }

        public void Dispose()
        {
            try { Control.disconnect(); Control.Dispose(); Host.Dispose(); }
            finally { Line.Dispose(); }
        }
    }
}
