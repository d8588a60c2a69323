// Test helpers: run WinForms code on its own thread with a time limit, answer modal dialogs,
// build throw-away plug-ins and start the real main window on temporary folders.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Host.Tests
{
    static class Gui
    {
        /// <summary>
        /// Work items for the GUI thread. Run adds to this queue and the thread consumes it for the
        /// life of the process, so test bodies run one at a time in the order they were added.
        /// </summary>
        static readonly System.Collections.Concurrent.BlockingCollection<Action> queue = new System.Collections.Concurrent.BlockingCollection<Action>();
        static Thread gui;

        /// <summary>Runs body on the one GUI thread all tests share (Mono's WinForms delivers
        /// BackgroundWorker events to the first GUI thread only); fails after timeoutMs.</summary>
        public static void Run(Action body, int timeoutMs = 60000)
        {
            // The lock makes concurrent first calls start only one thread. Later calls find gui
            // already set and just queue their body.
            lock (queue)
            {
                if (gui == null)
                {
                    // GetConsumingEnumerable blocks while the queue is empty, so the thread waits
                    // between tests instead of ending.
                    gui = new Thread(() => { foreach (Action a in queue.GetConsumingEnumerable()) a(); });
                    // WinForms controls and modal dialogs need a single-threaded apartment.
                    gui.SetApartmentState(ApartmentState.STA);
                    // As a background thread, the waiting loop does not keep the test process
                    // alive at exit.
                    gui.IsBackground = true;
                    gui.Start();
                }
            }
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // Exceptions are caught inside the item, because one escaping would end the consuming
            // loop and leave every later test queued with no consumer. done is set in finally, so
            // the waiting caller always wakes.
            queue.Add(() => { try { body(); } catch (Exception ex) { error = ex; } finally { done.Set(); } });
            // After a timeout, the body may still be running on the GUI thread, and later queued
            // tests wait behind it.
            if (!done.WaitOne(timeoutMs)) throw new TimeoutException("GUI test did not finish in time");
            // The caught exception becomes the InnerException, so its stack stays visible in the
            // test output.
            if (error != null) throw new Exception("GUI test failed", error);
        }

        /// <summary>Calls open (which shows modal dialogs); every new form is handed to answer, which must close it.</summary>
        public static List<Form> Modal(Action open, Action<Form> answer)
        {
            return TestShared.Gui.Modal(open, answer);
        }

        /// <summary>Calls show, which opens a context menu and tracks it; a helper thread closes the menu again
        /// (timers do not tick in Mono's menu loop).</summary>
        public static void Dismiss(Control owner, Menu menu, Action show)
        {
            // The closer waits half a second so that show has opened the menu. It then queues
            // Deactivate with BeginInvoke, because the menu may only be touched from the thread
            // that shows it. If the menu has no tracker by then, nothing is done.
            Thread closer = new Thread(() =>
            {
                Thread.Sleep(500);
                owner.BeginInvoke((Action)(() => { object tracker = Get(menu, "tracker"); if (tracker != null) Call(tracker, "Deactivate"); }));
            });
            closer.IsBackground = true;
            closer.Start();
            // show blocks while the menu is tracked. Join makes sure the closer has finished
            // before Dismiss returns.
            show();
            closer.Join();
        }

        public static object Get(object o, string field)
        {
            Type t = o.GetType();
            FieldInfo fi = null;
            // The walk climbs the base types, because GetField does not return private fields
            // declared in a base class. If no type declares the field, fi stays null and GetValue
            // throws NullReferenceException.
            while (fi == null && t != null) { fi = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public); t = t.BaseType; }
            return fi.GetValue(o);
        }

        public static object Call(object o, string method, params object[] args)
        {
            // Only the runtime type's instance methods are searched. An overloaded name makes
            // GetMethod throw AmbiguousMatchException, and an unknown name yields null and then a
            // NullReferenceException.
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        public static void Pump()
        {
            TestShared.Gui.Pump();
        }
    }

    /// <summary>
    /// Compiles a small plug-in (IPlugin with an assembly MeterAttribute) into plugins/&lt;name&gt;/.
    /// The plug-in writes every call it gets into its public field Calls.
    /// With helper set, connect() calls a second assembly placed next to it.
    /// </summary>
    static class FakePlugin
    {
        /// <summary>
        /// Produces pluginDir/name/name.dll. manufacturer and versionBytes (for example "ABC" and
        /// "60;61") go straight into the MeterAttribute, and fileVersion goes into
        /// AssemblyFileVersion.
        /// </summary>
        public static void Build(string pluginDir, string name, string manufacturer, string versionBytes, string fileVersion = "1.0.0.0", bool helper = false)
        {
            string dir = Path.Combine(pluginDir, name);
            Directory.CreateDirectory(dir);
            // PluginInterface.dll is referenced from the folder of the loaded interface assembly.
            string bin = Path.GetDirectoryName(typeof(PluginInterface.IPlugin).Assembly.Location);
            if (helper)
            {
                // The helper is compiled first, because the plug-in below references it.
                Compile(Path.Combine(dir, name + "Helper.dll"), "namespace " + name + "Helper { public static class H { public static string Hello() { return \"helper\"; } } }");
            }
            // The source is spliced by plain concatenation, so name must be a valid C# identifier
            // and no argument may contain a double quote.
            string src = @"using System; using System.Windows.Forms; using PluginInterface;
[assembly: MeterAttribute(""" + name + @""", ""Test plug-in " + name + @""", """ + manufacturer + @""", """ + versionBytes + @""")]
[assembly: System.Reflection.AssemblyFileVersion(""" + fileVersion + @""")]
namespace " + name + @" {
  public class Plugin : IPlugin {
    public string Calls = """";
    private UserControl _ctl = new UserControl();
    public IPluginHost Host { get; set; }
    public UserControl MainInterface { get { return _ctl; } }
    public void Initialize(int cat, int type, string dev, int baud, int tmo, int prim, int sec, string ver, string man) {
      Calls += ""Initialize("" + cat + "","" + type + "","" + dev + "","" + baud + "","" + tmo + "","" + prim + "","" + sec + "","" + ver + "","" + man + "");""; }
    public void cultureChanged() { Calls += ""cultureChanged;""; }
    public void disconnect() { Calls += ""disconnect;""; }
    public void connect() { Calls += ""connect;""; " + (helper ? "Calls += " + name + "Helper.H.Hello() + \";\";" : "") + @" }
    public void Dispose() { Calls += ""Dispose;""; _ctl.Dispose(); }
  }
}";
            // The helper is referenced only when helper is set. Compile skips the null entry.
            Compile(Path.Combine(dir, name + ".dll"), src, Path.Combine(bin, "PluginInterface.dll"), helper ? Path.Combine(dir, name + "Helper.dll") : null);
        }

        static void Compile(string output, string source, params string[] references)
        {
            // With GenerateInMemory false, the assembly is written to output on disk.
            CompilerParameters cp = new CompilerParameters { OutputAssembly = output, GenerateInMemory = false };
            cp.ReferencedAssemblies.Add("System.dll");
            cp.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            foreach (string r in references) if (r != null) cp.ReferencedAssemblies.Add(r);
            CompilerResults res = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(cp, source);
            // All compile errors are joined into one exception, which Gui.Run then reports as the
            // test failure.
            if (res.Errors.HasErrors) throw new Exception(string.Join("\n", res.Errors.Cast<CompilerError>().Select(e => e.ToString())));
        }
    }

    /// <summary>
    /// The real main window on temporary plugins, documentation and configuration folders
    /// (the paths are the form's own static fields).
    /// </summary>
    sealed class Host : IDisposable
    {
        /// <summary>
        /// Root of every temporary folder this Host creates. Dispose deletes it recursively.
        /// </summary>
        public readonly string Dir;
        public string Plugins { get { return Path.Combine(Dir, "plugins"); } }
        /// <summary>
        /// Ends in "/", like the documentation path set in Start, so the form's path fields end in
        /// a separator.
        /// </summary>
        public string Config { get { return Path.Combine(Dir, "config") + "/"; } }
        public TALRILIAWinII.TALRILIAWinII Form;

        public Host(string dir = null)
        {
            // A fresh GUID-named folder per Host keeps tests from seeing each other's files.
            // Passing dir reuses a given folder.
            Dir = dir ?? Path.Combine(Path.GetTempPath(), "hosttest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Plugins);
            Directory.CreateDirectory(Path.Combine(Dir, "documentation", "en"));
            Directory.CreateDirectory(Path.Combine(Dir, "documentation", "de"));
            // Only the English folder gets a manual. The German one stays empty.
            File.WriteAllText(Path.Combine(Dir, "documentation", "en", "Manual.txt"), "manual");
        }

        public TALRILIAWinII.TALRILIAWinII Start()
        {
            Type t = typeof(TALRILIAWinII.TALRILIAWinII);
            // The static path fields are set before the form is created. Because they are static,
            // they remain set for any later form in the process.
            t.GetField("DEVICEDRIVERPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Plugins);
            t.GetField("DOCUPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Path.Combine(Dir, "documentation") + "/");
            t.GetField("CONFIGPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Config);
            Form = new TALRILIAWinII.TALRILIAWinII();
            Form.WindowState = FormWindowState.Normal;
            Form.Show();
            Gui.Pump();
            return Form;
        }

        public MainMenu Menu { get { return (MainMenu)Gui.Get(Form, "mnmMenu"); } }
        public MenuItem Item(int top, int sub) { return Menu.MenuItems[top].MenuItems[sub]; }
        /// <summary>
        /// Each accessor reads the form's private field on every call, so it reflects the current
        /// value, such as a newly loaded plug-in in Active or null after a disconnect.
        /// </summary>
        public Device.DeviceManager Devices { get { return (Device.DeviceManager)Gui.Get(Form, "_dvmDeviceManager"); } }
        public DeviceDriver.DeviceDriverManager Drivers { get { return (DeviceDriver.DeviceDriverManager)Gui.Get(Form, "_ddmDeviceDriverManager"); } }
        public Device.DeviceList List { get { return (Device.DeviceList)Gui.Get(Form, "devDeviceList"); } }
        public DeviceDriver.DeviceDriverInfo Status { get { return (DeviceDriver.DeviceDriverInfo)Gui.Get(Form, "ddiDeviceDriverInfo"); } }
        public Panel PluginPanel { get { return (Panel)Gui.Get(Form, "pnlLoadedDeviceDriver"); } }
        public PluginInterface.IPlugin Active { get { return (PluginInterface.IPlugin)Gui.Get(Form, "_ipiActivePlugin"); } }
        /// <summary>
        /// Reads the log every fake plug-in keeps, such as "Initialize(...);connect;".
        /// </summary>
        public static string Calls(PluginInterface.IPlugin p) { return (string)Gui.Get(p, "Calls"); }

        public void Dispose()
        {
            // The form is skipped when Start was never called or it is already disposed. A failed
            // folder delete, for example because a file is still held open, is ignored.
            if (Form != null && !Form.IsDisposed) Form.Dispose();
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }
    }
}
