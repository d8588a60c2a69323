// Test helpers of the GUI tests (plug-ins, host): a GUI thread with a time limit, answering modal dialogs, private
// members, and a plug-in host that records what the plug-in tells it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PluginInterface;

namespace TestShared
{
    static partial class Gui
    {
        /// <summary>The culture the GUI thread runs in (null: the process's).</summary>
        public static CultureInfo Culture;

        /// <summary>Runs body on a fresh STA thread; fails after timeoutMs.</summary>
        public static void Run(Action body, int timeoutMs = 90000)
        {
            Exception error = null;
            Thread t = new Thread(() => { try { body(); } catch (Exception ex) { error = ex; } });
            t.SetApartmentState(ApartmentState.STA);
            if (Culture != null) t.CurrentCulture = t.CurrentUICulture = Culture;
            t.IsBackground = true;
            t.Start();
            if (!t.Join(timeoutMs)) throw new TimeoutException("GUI test did not finish in time");
            if (error != null) throw new Exception("GUI test failed", error);
        }

        /// <summary>Calls open (which shows modal dialogs); every new visible form is handed to answer, which closes it.</summary>
        public static List<Form> Modal(Action open, Action<Form> answer)
        {
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            List<Form> seen = new List<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!before.Contains(f) && !seen.Contains(f) && f.Visible)
                    {
                        seen.Add(f);
                        answer(f);
                    }
                }
            };
            timer.Start();
            try { open(); } finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        /// <summary>Answers a file dialog with a full path and its accept button.</summary>
        public static void SaveAs(Form dialog, string path)
        {
            ComboBox name = All(dialog).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = path;
            ((Button)dialog.AcceptButton).PerformClick();
        }

        public static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x)) yield return y;
            }
        }

        public static T Get<T>(object o, string field)
        {
            Type t = o.GetType();
            FieldInfo fi = null;
            while (fi == null && t != null) { fi = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public); t = t.BaseType; }
            return (T)fi.GetValue(o);
        }

        public static void Click(object o, string handler)
        {
            o.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { o, EventArgs.Empty });
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++) { Application.DoEvents(); Thread.Sleep(20); }
        }
    }

    /// <summary>The plug-in host's side: records errors and meter changes.</summary>
    class RecordingHost : IPluginHost
    {
        public List<string> Errors = new List<string>();
        public List<string> Changes = new List<string>();

        public void Error(int intErrorCode, string strErrorMessage, IPlugin Plugin)
        {
            Errors.Add(intErrorCode + ": " + strErrorMessage);
        }

        public void MeterChanged(int op, int os, string om, string ov, int np, int ns, string nm, string nv)
        {
            Changes.Add(op + "," + os + "," + om + "," + ov + " -> " + np + "," + ns + "," + nm + "," + nv);
        }
    }
}
