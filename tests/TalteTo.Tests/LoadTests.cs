/*
 * Starts the main program against a temporary installation and checks what happens after a search
 * for the meter at primary address 30. The program must load the plug-in from that installation's
 * plugins folder and connect. The body runs in a runner of its own and lays out the folders. It
 * sets the program's private static paths by reflection before the host exists, then drives the
 * search controls as a user would. The temporary folder is removed even when an assertion fails.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TalteTo.Tests
{
    /// <summary>The main program loads the plug-in from its installation for a matching device.</summary>
    public class LoadTests
    {
        [Fact]
        public void Load_MainProgramLoadsThePluginForAMatchingDeviceAndConnects()
        {
            // The plug-in's assemblies come from the installation: in a runner of its own.
            if (!Child.Run("TalteTo.Tests.LoadTests.Load_MainProgramLoadsThePluginForAMatchingDeviceAndConnects")) return;
            // An installation whose plugins folder holds the plug-in's build output (as start.sh lays it out).
            string strDir = Path.Combine(Path.GetTempPath(), "talteto-host-" + Guid.NewGuid().ToString("N"));
            string strPlugin = Path.Combine(strDir, "plugins", "TalteTo");
            string strRoot = Child.RepoRoot;
            Directory.CreateDirectory(strPlugin);
            // Every file of the plug-in's build output is copied except those that also lie in the
            // main program's build output. An assembly that both share is therefore present only
            // beside the host, never a second time in the plugins folder.
            foreach (string strFile in Directory.GetFiles(Path.Combine(strRoot, "006_TalteTo/bin/Debug/net48")))
            {
                if (!File.Exists(Path.Combine(strRoot, "003_TALRILIAWinII/bin/Debug/net48", Path.GetFileName(strFile))))
                    File.Copy(strFile, Path.Combine(strPlugin, Path.GetFileName(strFile)));
            }
            foreach (string strLang in new string[] { "de", "en" }) Directory.CreateDirectory(Path.Combine(strDir, "documentation", strLang));
            // Removes the variable from this process's environment, so a value set outside the run
            // cannot take part in it.
            Environment.SetEnvironmentVariable("DEVICECONNECTION_DATA", null);
            Type t = typeof(TALRILIAWinII.TALRILIAWinII);
            // (named with a backslash, as the program names its own)
            t.GetField("DEVICEDRIVERPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, strDir + "\\plugins");
            // DOCUPATH and CONFIGPATH end in a separator, unlike the plugins path; all three are
            // set before the host is constructed below.
            t.GetField("DOCUPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Path.Combine(strDir, "documentation") + "/");
            t.GetField("CONFIGPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Path.Combine(strDir, "config") + "/");
            try
            {
                using (TestShared.MeterLine line = new TestShared.MeterLine())
                using (TALRILIAWinII.TALRILIAWinII host = new TALRILIAWinII.TALRILIAWinII())
                {
                    host.WindowState = FormWindowState.Normal;
                    host.Show();
                    Application.DoEvents();
                    Device.DeviceManager devices = Plugin.Get<Device.DeviceManager>(host, "_dvmDeviceManager");
                    Device.DeviceList list = Plugin.Get<Device.DeviceList>(host, "devDeviceList");
                    devices.ConnectionSettings.ComPort = line.ComPort;
                    devices.ConnectionSettings.Baudrate = 2400;

                    // Search by the primary address as a user would.
                    Device.SearchCondition scs = Plugin.Get<Device.SearchCondition>(host, "scsSearchConditions");
                    Plugin.Get<ComboBox>(scs, "cmbSearchMode").SelectedIndex = (int)Device.connCondition.primary;
                    Plugin.Get<RadioButton>(scs, "robSingleDevice").Checked = true;
                    // Selects a single-device search at address 30. The mode index is the enum
                    // value cast to int, so the combo's item order must follow
                    // Device.connCondition.
                    Plugin.Get<NumericUpDown>(scs, "nudSingleAddress").Value = 30;
                    using (Dialogs d = new Dialogs(f => true, 60))
                    {
                        Plugin.Get<Button>(scs, "btnSearch").PerformClick();
                        Dialogs.Wait(() => list.Devices.Count > 0, 60);
                    }
                    ListView lsvMeters = Plugin.Get<ListView>(list, "lsvDevices");
                    Assert.Equal("VELNEFEN master", lsvMeters.Items[0].Text);
                    lsvMeters.Items[0].Selected = true;
                    // The condition is never true, so this only pumps messages for the whole
                    // period, giving the selection time to load and connect the plug-in.
                    Dialogs.Wait(() => false, 1);

                    // (loaded from the plugins folder: its types are not the test's own)
                    object plugin = Plugin.Get<object>(host, "_ipiActivePlugin");
                    Assert.Equal("TalteTo.TalteTo", plugin.GetType().FullName);
                    // The type's name alone could match a copy loaded from elsewhere; the
                    // assembly's folder shows that it came from the temporary plugins folder.
                    Assert.Equal(strPlugin, Path.GetDirectoryName(plugin.GetType().Assembly.Location));
                    DeviceDriver.DeviceDriverInfo ddi = Plugin.Get<DeviceDriver.DeviceDriverInfo>(host, "ddiDeviceDriverInfo");
                    Assert.True(ddi.State == DeviceDriver.DeviceDriverInfoState.CONNECTED, Plugin.Get<string>(ddi, "_strErrorMessage"));
                    Assert.Equal(new string[] { "Device", "Inputs" }, Plugin.Get<string[]>(plugin, "_strMartrices"));
                    TreeView trv = Plugin.Get<TreeView>(Plugin.Get<object>(plugin, "_ipvRowNavigator"), "_trvColumnNavigator");
                    Assert.Equal(2, trv.Nodes.Count);
                    host.Close();
                }
            }
            finally
            {
                // Errors while deleting are swallowed, so a file still in use cannot replace the
                // test's own outcome.
                try { Directory.Delete(strDir, true); } catch (Exception) { }
            }
        }

    }
}
