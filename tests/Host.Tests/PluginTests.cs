/*
 * Checks how the host finds, picks and releases meter plug-ins, using fake plug-ins that
 * FakePlugin compiles into the temporary plugins folder. ShowMeters puts meters in the device list
 * and hands the driver manager's plug-in list to the device manager, so each row shows its
 * matching plug-in's name. Pick selects a row the way a click would and collects any dialogs this
 * opens. Assertions read the active plug-in, the right-hand panel, the status line and each fake
 * plug-in's Calls log, which records every interface call in order.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Device;
using Xunit;

namespace Host.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// The driver list view lives on the driver manager's list form, not on the main window.
        /// </summary>
        static ListView DriverList(Host h) { return (ListView)Gui.Get(h.Drivers.DeviceDriverListForm, "lsvDeviceDrivers"); }

        static DeviceData Meter(string manufacturer, string version, int prim, int sec)
        {
            return new DeviceData { ManufacturerCode = manufacturer, Version = version, PrimaryAddress = prim, SecondaryAddress = sec };
        }

        /// <summary>Puts meters in the host's device list, names them from the driver list, and returns the list view.</summary>
        static ListView ShowMeters(Host h, params DeviceData[] meters)
        {
            h.List.Devices.AddRange(meters);
            // The device manager names rows from this list, and the tests expect "-" for a meter
            // that no driver matches.
            h.Devices.AvailableDeviceDrivers = h.Drivers.AvilableDeviceDrivers;
            h.List.Refresh();
            return (ListView)Gui.Get(h.List, "lsvDevices");
        }

        /// <summary>Picks a meter as the user does; messages the host shows are closed and returned.</summary>
        static string[] Pick(ListView list, int index)
        {
            // Pumping messages lets the selection handler run. Every form it opens is closed and
            // its title returned, so an empty array means no message was shown.
            return Gui.Modal(() => { list.Items[index].Selected = true; Gui.Pump(); }, f => f.Close()).Select(f => f.Text).ToArray();
        }

        [Fact]
        public void PluginList_ShowsInstalledPlugins_ReloadRereadsTheFolder()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    // Alpha is built before Start so it is there at startup. Beta is built later,
                    // while the list form is open, so only Reload can pick it up.
                    FakePlugin.Build(h.Plugins, "Alpha", "ABC", "60;61");
                    h.Start();
                    int before = -1, after = -1;
                    // Item(1, 1) opens the plug-in list modally, so both counts are read inside
                    // the answer callback while it is showing.
                    Gui.Modal(() => h.Item(1, 1).PerformClick(), f =>
                    {
                        before = DriverList(h).Items.Count;
                        FakePlugin.Build(h.Plugins, "Beta", "DEF", "01");
                        ((Button)Gui.Get(f, "btnReload")).PerformClick();
                        after = DriverList(h).Items.Count;
                        f.Close();
                    });
                    Assert.Equal(1, before);
                    Assert.Equal(2, after);
                    ListViewItem alpha = DriverList(h).Items.Cast<ListViewItem>().First(i => i.Text == "Alpha");
                    // The expected columns are name, description, manufacturer, version bytes,
                    // file name and file version, as passed to FakePlugin.Build.
                    Assert.Equal(new[] { "Alpha", "Test plug-in Alpha", "ABC", "60;61", "Alpha.dll", "1.0.0.0" }, alpha.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                    Assert.Equal(2, h.Drivers.AvilableDeviceDrivers.Count);
                }
            });
        }

        [Fact]
        public void SamePluginTwice_NewerFileVersionWins()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    FakePlugin.Build(h.Plugins, "Alpha", "ABC", "60", "1.0.0.0");
                    FakePlugin.Build(Path.Combine(h.Plugins, "newer"), "Alpha", "ABC", "60", "2.0.0.0");
                    Directory.Move(Path.Combine(h.Plugins, "newer", "Alpha"), Path.Combine(h.Plugins, "Alpha2"));
                    h.Start();
                    // Only one driver remains, and it is the one with file version 2.0.0.0.
                    var driver = Assert.Single(h.Drivers.AvilableDeviceDrivers);
                    Assert.Equal(new Version(2, 0, 0, 0), driver.DLLVersion);
                }
            });
        }

        [Fact]
        public void PickingMeter_LoadsMatchingPluginElseDefault_IntoRightPanel()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    FakePlugin.Build(h.Plugins, "Alpha", "ABC", "60;61");
                    // Fallback (manufacturer AMT) is expected to be loaded for a meter that no
                    // plug-in matches.
                    FakePlugin.Build(h.Plugins, "Fallback", "AMT", "XX");
                    h.Start();
                    // The ABC meter with version 61 matches Alpha through the second entry of
                    // "60;61". The XYZ meter matches nothing, so its row shows "-".
                    ListView list = ShowMeters(h, Meter("ABC", "61", 5, 12345678), Meter("XYZ", "01", 6, 87654321));
                    Assert.Equal(new[] { "Alpha", "-" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));

                    Assert.Empty(Pick(list, 0));
                    var alpha = h.Active;
                    Assert.Equal("Alpha.Plugin", alpha.GetType().FullName);
                    Assert.Same(alpha.MainInterface, h.PluginPanel.Controls.Cast<Control>().Single());
                    Assert.Same(h.Form, alpha.Host);
                    // The last four Initialize arguments are the meter's primary and secondary
                    // addresses, version and manufacturer: 5, 12345678, 61, ABC. connect follows.
                    Assert.Equal("Initialize(0,0,COM1,2400,50,5,12345678,61,ABC);connect;", Host.Calls(alpha));
                    Assert.Equal(DeviceDriver.DeviceDriverInfoState.CONNECTED, h.Status.State);

                    Assert.Empty(Pick(list, 1));
                    // Switching meters ends the old plug-in's log with disconnect then Dispose,
                    // and the panel holds only the new plug-in's control.
                    Assert.EndsWith("disconnect;Dispose;", Host.Calls(alpha));
                    Assert.Equal("Fallback.Plugin", h.Active.GetType().FullName);
                    Assert.Same(h.Active.MainInterface, h.PluginPanel.Controls.Cast<Control>().Single());
                }
            });
        }

        [Fact]
        public void NoMatchAndNoDefault_ShowsTheHostsMessage()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    FakePlugin.Build(h.Plugins, "Alpha", "ABC", "60");
                    h.Start();
                    ListView list = ShowMeters(h, Meter("XYZ", "01", 6, 1));
                    // With no match and no default plug-in, the only form shown is titled
                    // "Error:", and nothing is loaded.
                    Assert.Equal(new[] { "Error:" }, Pick(list, 0));
                    Assert.Null(h.Active);
                    Assert.Empty(h.PluginPanel.Controls);
                }
            });
        }

        [Fact]
        public void PluginDependency_ResolvesFromItsOwnFolder()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    // With helper set, connect calls into GammaHelper.dll beside the plug-in, so
                    // "helper;" in the log shows that assembly was resolved from the plug-in's own
                    // folder.
                    FakePlugin.Build(h.Plugins, "Gamma", "GHI", "10", helper: true);
                    h.Start();
                    ListView list = ShowMeters(h, Meter("GHI", "10", 1, 1));
                    Assert.Empty(Pick(list, 0));
                    Assert.EndsWith("connect;helper;", Host.Calls(h.Active));
                }
            });
        }

        [Fact]
        public void StatusLine_RightClickShowsPluginDetails_AndAfterAnErrorTheErrorDetails()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    FakePlugin.Build(h.Plugins, "Alpha", "ABC", "60;61");
                    h.Start();
                    Pick(ShowMeters(h, Meter("ABC", "60", 5, 1)), 0);
                    Label state = (Label)Gui.Get(h.Status, "lblActualStatus");
                    ContextMenu menu = (ContextMenu)Gui.Get(h.Status, "ctmErrorDetails");
                    Func<string[]> rightClick = () =>
                    {
                        // The right-click is simulated by calling the private MouseDown handler
                        // directly. Dismiss closes the popup so the menu's items can be read
                        // afterwards.
                        Gui.Dismiss(h.Form, menu, () => Gui.Call(h.Status, "lblActualStatus_MouseDown", state, new MouseEventArgs(MouseButtons.Right, 1, 2, 2, 0)));
                        return menu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
                    };
                    Assert.Equal("Connected", state.Text);
                    Assert.Equal(new[] { "Plugin information" }, rightClick());
                    string details = null;
                    Gui.Modal(() => menu.MenuItems[0].PerformClick(), f =>
                    {
                        details = ((Label)Gui.Get(f, "lblActiveDeviceName")).Text + "|" + ((Label)Gui.Get(f, "lblActiveVersionByte")).Text + "|" + ((Label)Gui.Get(f, "lblActiveFileName")).Text;
                        f.Close();
                    });
                    Assert.Equal("Alpha|60;61|Alpha.dll", details);

                    // Reports error 7 as coming from the active plug-in. The status line must
                    // switch to Error, and the menu must gain an Error details entry.
                    h.Form.Error(7, "meter silent", h.Active);
                    Assert.Equal("Error", state.Text);
                    Assert.Equal(new[] { "Plugin information", "Error details" }, rightClick());
                    Gui.Modal(() => menu.MenuItems[1].PerformClick(), f =>
                    {
                        details = ((Label)Gui.Get(f, "lblActiveErrorCode")).Text + "|" + ((TextBox)Gui.Get(f, "tbxActiveErrorDescription")).Text;
                        f.Close();
                    });
                    Assert.Equal("7|meter silent", details);
                    // After the error details have been shown, the status is expected back at
                    // Connected.
                    Assert.Equal("Connected", state.Text);
                }
            });
        }

        [Fact]
        public void Disconnect_AndNewSearch_ReleaseThePlugin()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    FakePlugin.Build(h.Plugins, "Alpha", "ABC", "60");
                    h.Start();
                    ListView list = ShowMeters(h, Meter("ABC", "60", 5, 1));
                    Pick(list, 0);
                    var first = h.Active;
                    // Item(0, 1) must disconnect and dispose the plug-in, empty the panel and
                    // reset the status to NOT_CONNECTED.
                    h.Item(0, 1).PerformClick();
                    Assert.EndsWith("connect;disconnect;Dispose;", Host.Calls(first));
                    Assert.Null(h.Active);
                    Assert.Empty(h.PluginPanel.Controls);
                    Assert.Equal(DeviceDriver.DeviceDriverInfoState.NOT_CONNECTED, h.Status.State);

                    // The row is still selected from before, so the selection is cleared first.
                    // Setting Selected again then counts as a change.
                    list.SelectedItems.Clear();
                    Pick(list, 0);
                    var second = h.Active;
                    // A search on a line nobody answers: the host lets go of the plug-in first.
                    Environment.SetEnvironmentVariable("MBUSRACLIB_COM1", Path.Combine(h.Dir, "no-such-tty"));
                    string message = null;
                    Gui.Modal(() => ((Button)Gui.Get(Gui.Get(h.Form, "scsSearchConditions"), "btnSearch")).PerformClick(),
                              f => { if (!(f is SearchProgress)) { message = f.Text; f.Close(); } });
                    Assert.Equal("Error", message);
                    // The plug-in is expected to be disconnected without a Dispose entry in its
                    // log, while the host no longer holds it.
                    Assert.EndsWith("connect;disconnect;", Host.Calls(second));
                    Assert.Null(h.Active);
                    Assert.Empty(h.PluginPanel.Controls);
                }
            });
        }

        [Fact]
        public void SearchThatThrows_EndsWithTheConnectionErrorMessage()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    h.Start();
                    // IrDA line: without the adapter library the search itself throws (with it, no adapter answers).
                    h.Devices.ConnectionSettings.ConnectionCategory = 1;
                    Environment.SetEnvironmentVariable("IRDASEARCH_PORT", Path.Combine(h.Dir, "no-such-tty"));
                    var shown = Gui.Modal(() => ((Button)Gui.Get(Gui.Get(h.Form, "scsSearchConditions"), "btnSearch")).PerformClick(),
                                          f => { if (!(f is SearchProgress)) f.Close(); });
                    // Two forms are expected in order: the progress form, which the host itself
                    // must have disposed, then the error message.
                    Assert.Equal(new[] { "Scanning...", "Error" }, shown.Select(f => f.Text));
                    Assert.True(shown[0].IsDisposed);
                }
            });
        }

        [Fact]
        public void MeterChanged_ListFollowsWithoutReloadingThePlugin()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    FakePlugin.Build(h.Plugins, "Alpha", "ABC", "60");
                    h.Start();
                    ListView list = ShowMeters(h, Meter("ABC", "60", 5, 11), Meter("ABC", "60", 9, 22));
                    Pick(list, 0);
                    var plugin = h.Active;
                    // Arguments are the old primary, secondary, manufacturer and version, then the
                    // new ones. Here primary address 5 becomes 17 and everything else stays the
                    // same.
                    h.Form.MeterChanged(5, 11, "ABC", "60", 17, 11, "ABC", "60");
                    Assert.Equal("17", list.Items[0].SubItems[1].Text);
                    Assert.True(list.Items[0].Selected);
                    Assert.Same(plugin, h.Active);
                    // The log still holds a single Initialize and connect, so the row was updated
                    // without reloading or reinitialising the plug-in.
                    Assert.Equal("Initialize(0,0,COM1,2400,50,5,11,60,ABC);connect;", Host.Calls(plugin));
                }
            });
        }
    }
}
