// Test helpers: the device manager joined as TALRILIAWinII joins it, WinForms on an STA thread, modal dialogs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Device;
using DeviceDriver;
using TestShared;

namespace MBus.Tests
{
    /// <summary>
    /// A DeviceManager with its DeviceList and SearchCondition in a shown window, drivers for AMT 15 and 14,
    /// on a temp config folder: joined as TALRILIAWinII joins them. Disposed when its Run ends.
    /// </summary>
    class Host : IDisposable
    {
        public readonly DeviceManager Manager = new DeviceManager();
        public readonly DeviceList List = new DeviceList();
        public readonly SearchCondition Condition = new SearchCondition();
        private readonly Form _window = new Form();
        private static readonly List<Host> _live = new List<Host>();
        public readonly string ConfigDir = Path.Combine(Path.GetTempPath(), "mbustests-" + Guid.NewGuid().ToString("N").Substring(0, 8)) + "/";
        /// <summary>Forms that came up modally while Watch ran: "type: caption".</summary>
        public readonly List<string> Dialogs = new List<string>();

        public Host(MeterLine line, int category = (int)connCategory.catCOMDevices)
        {
            Manager.loadConfiguration(ConfigDir);
            Manager.AvailableDeviceDrivers = new List<DeviceDriverData> {
                new DeviceDriverData("Water.dll", new Version(1, 0, 0, 0), "Water", "Water.Water", "AMT water", "", "AMT", "15"),
                new DeviceDriverData("DefaultPlugin.dll", new Version(1, 0, 0, 0), "DefaultPlugin", "Default.DefaultPlugin", "AMT heat", "", "AMT", "14") };
            Manager.DeviceList = List;
            Manager.SearchCondition = Condition;
            Condition.SearchForDevices += () => Manager.DeviceSearch();
            List.Dock = DockStyle.Left;
            Condition.Dock = DockStyle.Right;
            _window.Controls.Add(List);
            _window.Controls.Add(Condition);
            _window.Show();
            _live.Add(this);
            Manager.ConnectionSettings.ComPort = line == null ? 9 : line.ComPort;
            Manager.ConnectionSettings.Baudrate = 2400;
            Manager.ConnectionSettings.TimeoutOffset = 50;
            Manager.ConnectionSettings.ConnectionCategory = category;
        }

        /// <summary>Sets mode, single address or range in the SearchCondition control as a user would, then clicks Search.</summary>
        public List<DeviceData> Search(connCondition mode, int lower, int upper, Action<Form> answer = null)
        {
            ((ComboBox)Field(Condition, "cmbSearchMode")).SelectedIndex = (int)mode;
            if (mode != connCondition.complete)
            {
                ((RadioButton)Field(Condition, lower == upper ? "robSingleDevice" : "robAllDevices")).Checked = true;
                if (lower == upper) ((NumericUpDown)Field(Condition, "nudSingleAddress")).Value = lower;
                else
                {
                    ((NumericUpDown)Field(Condition, "nudFrom")).Value = lower;
                    ((NumericUpDown)Field(Condition, "nudTo")).Value = upper;
                }
            }
            Watch(() => ((Button)Field(Condition, "btnSearch")).PerformClick(), answer);
            return List.Devices;
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>Runs open (which may show modal dialogs); each new form is recorded and handed to answer
        /// (default: message boxes are closed, the search dialog is left to the search).</summary>
        public void Watch(Action open, Action<Form> answer = null)
        {
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (o, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (seen.Contains(f) || !f.Visible) continue;
                    seen.Add(f);
                    Dialogs.Add(f.GetType().Name + ": " + f.Text);
                    if (answer != null) answer(f);
                    else if (!(f is SearchProgress)) f.Close();
                }
            };
            timer.Start();
            try { open(); } finally { timer.Stop(); timer.Dispose(); }
        }

        public static DataPoint Point(DeviceData d, string name)
        {
            return d.DataPointList.First(p => p.Name.Trim() == name);
        }

        public void Dispose()
        {
            _window.Close();
            _window.Dispose();
            try { Directory.Delete(ConfigDir, true); } catch (Exception) { }
        }

        private static Control _ui;

        /// <summary>Runs body on the one UI thread (STA, in Application.Run as in the program), failing after timeoutMs.</summary>
        public static void Run(Action body, int timeoutMs = 90000)
        {
            if (_ui == null)
            {
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread t = new Thread(() =>
                {
                    _ui = new Control();
                    _ui.CreateControl();
                    IntPtr h = _ui.Handle;
                    ready.Set();
                    Application.Run();
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
                ready.WaitOne();
            }
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            _ui.BeginInvoke((Action)(() =>
            {
                try { body(); } catch (Exception ex) { error = ex; }
                finally
                {
                    foreach (Host h in _live) h.Dispose();
                    _live.Clear();
                    done.Set();
                }
            }));
            if (!done.WaitOne(timeoutMs))
            {
                _ui = null; // the blocked thread is left; the next test gets a new UI thread
                throw new TimeoutException("test did not finish in time");
            }
            if (error != null) throw new Exception("test failed", error);
        }

        /// <summary>A meter line with only the given meters of stubs/MeterSim/meters.xml (by primary address);
        /// those in irda (unless null) also in front of the IrDA head, the others on the COM line only.</summary>
        public static MeterLine Line(int[] irda, params int[] primaries)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(MeterLine.RepoRoot, "stubs/MeterSim/meters.xml"));
            foreach (XmlElement m in doc.DocumentElement.GetElementsByTagName("meter").Cast<XmlElement>().ToList())
            {
                if (!primaries.Contains(int.Parse(m.GetAttribute("primary")))) m.ParentNode.RemoveChild(m);
                else if (irda != null) m.SetAttribute("lines", irda.Contains(int.Parse(m.GetAttribute("primary"))) ? "com irda" : "com");
            }
            string file = Path.Combine(Path.GetTempPath(), "meters-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".xml");
            doc.Save(file);
            try { return new MeterLine(file); } finally { File.Delete(file); }
        }
    }
}
