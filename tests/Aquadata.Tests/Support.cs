// Test helpers: the aquadata control started as the host starts it, its status pictures, the meter clock
// (the GUI helpers are in tests/Shared/Gui.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using aquadataPlugin;
using PluginInterface;
using TestShared;

namespace TestShared
{
    static partial class Gui
    {
        /// <summary>True when a status picture shows the checked box (its centre is filled).</summary>
        public static bool Checked(object o, string pictureBox)
        {
            return ((Bitmap)Get<PictureBox>(o, pictureBox).Image).GetPixel(6, 6).R < 128;
        }
    }
}

namespace Aquadata.Tests
{
    /// <summary>The plug-in control on a shown form, started as the host does: Host, Initialize (9 args), connect.</summary>
    sealed class Started : IDisposable
    {
        public readonly aquadata Plugin = new aquadata();
        public readonly RecordingHost Host = new RecordingHost();
        public readonly Form Window = new Form();

        /// <param name="connectionType">0 point-to-point, 1 primary, 2 secondary address.</param>
        public Started(MeterLine line, int connectionType = 1, int primary = 20, int secondary = 30000020)
        {
            Window.ClientSize = new Size(820, 440);
            Window.Controls.Add(Plugin.MainInterface);
            Window.Show();
            Plugin.Host = Host;
            Plugin.Initialize(0, connectionType, "COM" + line.ComPort, 2400, 0, primary, secondary, "E8", "AMT");
            Plugin.connect();
            Gui.Pump();
        }

        public string Text(string field)
        {
            return Gui.Get<Control>(Plugin, field).Text;
        }

        public void Dispose()
        {
            Plugin.disconnect();
            ((IPlugin)Plugin).Dispose();
            Window.Dispose();
        }
    }

    static class Meter
    {
        /// <summary>Puts the meter clock off by the given minutes (SND_UD 046D, as a service tool would).</summary>
        public static void SetClock(MeterLine line, int primary, DateTime time)
        {
            MBusRacLib.MBusRacDCOMClass bus = new MBusRacLib.MBusRacDCOMClass();
            bus.APPInitCom(line.ComPort, 2400);
            bus.APPSNDUDHex(primary, "51046D" + bus.get_APPDateToHexAsc(time.ToString("dd.MM.yy HH:mm")));
            int answer = bus.APPReceiveTest;
            bus.COMClose();
            if (answer != 3) throw new Exception("meter did not take the clock");
        }
    }
}

namespace Aquadata.Tests
{
    /// <summary>The main program on a temporary installation whose plugins folder holds the aquadata plug-in.</summary>
    static class Installed
    {
        public static TALRILIAWinII.TALRILIAWinII StartHost(MeterLine line)
        {
            string plugin = System.IO.Path.Combine(line.Dir, "plugins", "aquadataPlugin");
            string bin = System.IO.Path.Combine(MeterLine.RepoRoot, "005_aquadataPlugin", "bin", "Debug", "net48");
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(plugin, "de"));
            foreach (string f in new[] { "aquadataPlugin.dll", "MELVARAControls.dll", "de/aquadataPlugin.resources.dll" })
                System.IO.File.Copy(System.IO.Path.Combine(bin, f), System.IO.Path.Combine(plugin, f));
            foreach (string lang in new[] { "de", "en" }) System.IO.Directory.CreateDirectory(System.IO.Path.Combine(line.Dir, "documentation", lang));
            Type t = typeof(TALRILIAWinII.TALRILIAWinII);
            t.GetField("DEVICEDRIVERPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, System.IO.Path.Combine(line.Dir, "plugins"));
            t.GetField("DOCUPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, System.IO.Path.Combine(line.Dir, "documentation") + "/");
            t.GetField("CONFIGPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, System.IO.Path.Combine(line.Dir, "config") + "/");
            TALRILIAWinII.TALRILIAWinII host = new TALRILIAWinII.TALRILIAWinII();
            host.WindowState = FormWindowState.Normal;
            host.Show();
            Gui.Pump();
            return host;
        }
    }
}
