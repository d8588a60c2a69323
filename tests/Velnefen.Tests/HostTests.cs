/*
 * Builds a temporary folder tree with copies of the plug-in assemblies and points the real host
 * main form at it. The test then lists one meter as a search would and selects it. It checks that
 * the host put the plug-in into its driver panel, set itself as the plug-in's host and read the
 * device tab. All of this runs on an STA thread with a two-minute limit, and the folder is removed
 * afterwards whatever the outcome.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Device;
using TestShared;
using VelnefenMB;
using Xunit;

namespace Velnefen.Tests
{
    /// <summary>The main program loads the plug-in from its plug-in folder for a VELNEFEN MB meter.</summary>
    public class HostTests
    {
        /// <summary>
        /// Reads a private instance field by name, because the host form and its parts keep these
        /// objects in non-public fields.
        /// </summary>
        private static object Get(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void MainProgramLoadsPluginForMatchingMeterAndConnects()
        {
            // A GUID-named folder under the temp path keeps repeated or parallel runs from sharing
            // plug-in copies.
            string dir = Path.Combine(Path.GetTempPath(), "velnefen-host-" + Guid.NewGuid().ToString("N"));
            string plugin = Path.Combine(dir, "plugins", "VelnefenMB");
            Directory.CreateDirectory(plugin);
            Directory.CreateDirectory(Path.Combine(dir, "documentation", "en"));
            Directory.CreateDirectory(Path.Combine(dir, "documentation", "de"));
            string bin = Path.GetDirectoryName(typeof(HostTests).Assembly.Location);
            // Only these three assemblies are copied from the test's output folder; File.Copy
            // throws if one of them is missing there.
            foreach (string f in new[] { "VelnefenMB.dll", "Communication.dll", "Progress.dll" }) File.Copy(Path.Combine(bin, f), Path.Combine(plugin, f));
            Exception error = null;
            Thread t = new Thread(() =>
            {
                try
                {
                    using (MeterLine line = new MeterLine(null, 1))
                    {
                        Type host = typeof(TALRILIAWinII.TALRILIAWinII);
                        // The static folder paths are set before the form is constructed, so the
                        // host takes its plug-in, documentation and config folders from the
                        // temporary tree.
                        host.GetField("DEVICEDRIVERPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Path.Combine(dir, "plugins"));
                        host.GetField("DOCUPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Path.Combine(dir, "documentation") + "/");
                        host.GetField("CONFIGPATH", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Path.Combine(dir, "config") + "/");
                        using (TALRILIAWinII.TALRILIAWinII form = new TALRILIAWinII.TALRILIAWinII())
                        {
                            form.Show();
                            Application.DoEvents();
                            // the meter as the search lists it
                            DeviceList list = (DeviceList)Get(form, "devDeviceList");
                            // Primary 5 and secondary 20250001 match the meter the plug-in reads,
                            // so the loaded control can connect to it.
                            list.Devices.Add(new DeviceData { ManufacturerCode = "AMT", Version = "80", PrimaryAddress = 5, SecondaryAddress = 20250001 });
                            ((DeviceManager)Get(form, "_dvmDeviceManager")).AvailableDeviceDrivers =
                                ((DeviceDriver.DeviceDriverManager)Get(form, "_ddmDeviceDriverManager")).AvilableDeviceDrivers;
                            // The driver list is handed to the device manager before Refresh
                            // rebuilds the list view, so the selected row can be matched to a
                            // driver.
                            list.Refresh();
                            ListView meters = (ListView)Get(list, "lsvDevices");
                            meters.Items[0].Selected = true;
                            // DoEvents lets the selection handler run, which loads the plug-in
                            // into the panel that is inspected next.
                            Application.DoEvents();

                            // the host loads the plug-in's own copy from the plug-in folder
                            Control loaded = ((Panel)Get(form, "pnlLoadedDeviceDriver")).Controls.Cast<Control>().Single();
                            // Types are compared by full name, not by identity, because the host
                            // loaded its own copy of the assembly from the plug-in folder.
                            Assert.Equal(typeof(ControlVelnefenMB).FullName, loaded.GetType().FullName);
                            Assert.Same(form, ((PluginInterface.IPlugin)loaded).Host);
                            Assert.Equal((int)ControlVelnefenMB.EnumTabPage.Geraet, ((TabControl)Get(loaded, "m_TabCtrlMain")).SelectedIndex);
                            // TrimEnd because the meter's text field comes back padded with
                            // spaces.
                            Assert.Equal("Heizung Haus A", ((TextBox)Get(loaded, "m_EBxTextFeld1")).Text.TrimEnd());
                            Assert.Equal("20250001", ((Label)Get(loaded, "m_TxtFabNr")).Text);
                        }
                    }
                }
                catch (Exception ex) { error = ex; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            try
            {
                Assert.True(t.Join(120000), "host test did not finish");
                // The error is rethrown only after Join succeeds, so the worker thread has
                // finished writing it.
                if (error != null) throw new Exception(error.Message, error);
            }
            finally { try { Directory.Delete(dir, true); } catch (Exception) { } }
        }
    }
}
