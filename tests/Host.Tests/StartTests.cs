/*
 * Drives the host application's main window end to end. Each test builds a Host inside Gui.Run and
 * calls Start, then clicks menu items through h.Item(menu, item). The modal dialogs those clicks
 * open are answered through Gui.Modal. The tests cover the menu and status texts, storing
 * connection settings, switching the UI language, and the save-on-close, reload-on-start round
 * trip of the three ini files. Start is called again on the same Host after the Application menu's
 * third item has closed the window, and the later assertions rely on that restart reading back
 * what was saved.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Host.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_OpensMainWindowWithMenuAndItsDialogs()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    h.Start();
                    Assert.True(h.Form.Visible);
                    // The indexes for h.Item follow this order: menu 0 is Application, 1 is
                    // Settings and 3 is Help. So h.Item(3, 0) on the next line is the first Help
                    // entry, whose own submenu lists the manual.
                    Assert.Equal(new[] { "Application", "Settings", "Start broadcast", "Help" }, h.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
                    Assert.Equal("Manual.txt", h.Item(3, 0).MenuItems[0].Text);
                    // Before any connection the status panel's label reads the English "Not
                    // connected"; the language test checks the German text for the same label.
                    Assert.Equal("Not connected", ((Label)Gui.Get(h.Status, "lblActualStatus")).Text);

                    // Settings > Connection, Settings > Plugin, Help > Info each open their dialog.
                    foreach (var item in new[] { Tuple.Create(1, 0, "Connection"), Tuple.Create(1, 1, "Plugin"), Tuple.Create(3, 1, "Information") })
                    {
                        // Closing the form in the handler ends each modal loop, and Assert.Single
                        // then requires that exactly one dialog came up for the click.
                        var shown = Gui.Modal(() => h.Item(item.Item1, item.Item2).PerformClick(), f => f.Close());
                        Assert.Equal(item.Item3, Assert.Single(shown).Text);
                    }
                }
            });
        }

        [Fact]
        public void ConnectionDialog_AcceptStoresTheSettings()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    h.Start();
                    Gui.Modal(() => h.Item(1, 0).PerformClick(), f =>
                    {
                        ((ComboBox)Gui.Get(f, "cmbCommunicationSpeed")).SelectedItem = "9600";
                        ((TrackBar)Gui.Get(f, "tcbTimeOutOffset")).Value = 200;
                        ((Button)Gui.Get(f, "btnAccept")).PerformClick();
                    });
                    // Accept has written the chosen speed and timeout offset into
                    // h.Devices.ConnectionSettings. The COM port was not touched and reads 1.
                    Assert.Equal(9600, h.Devices.ConnectionSettings.Baudrate);
                    Assert.Equal(200, h.Devices.ConnectionSettings.TimeoutOffset);
                    Assert.Equal(1, h.Devices.ConnectionSettings.ComPort);

                    // a saved speed that the list does not hold is kept when none is chosen
                    h.Devices.ConnectionSettings.Baudrate = 1200;
                    // Item (0, 2) closes the main window, which saves the settings. The second
                    // Start then builds the dialog again from the stored 1200, a speed its list
                    // does not offer.
                    h.Item(0, 2).PerformClick();
                    h.Start();
                    Gui.Modal(() => h.Item(1, 0).PerformClick(), f => ((Button)Gui.Get(f, "btnAccept")).PerformClick());
                    Assert.Equal(1200, h.Devices.ConnectionSettings.Baudrate);
                }
            });
        }

        [Fact]
        public void LanguageSwitch_ChangesMenuAndStatusTexts()
        {
            Gui.Run(() =>
            {
                using (Host h = new Host())
                {
                    h.Start();
                    int languages = 0;
                    Gui.Modal(() => h.Item(0, 0).PerformClick(), f =>
                    {
                        ListBox list = (ListBox)Gui.Get(f, "lsbLanguages");
                        languages = list.Items.Count;
                        // Picking the neutral "de" entry, one of the two languages offered, and
                        // accepting leads to the specific de-DE UI culture asserted below.
                        list.SelectedItem = list.Items.Cast<CultureInfo>().First(c => c.Name == "de");
                        ((Button)Gui.Get(f, "btnAccept")).PerformClick();
                    });
                    Assert.Equal(2, languages);
                    Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                    Assert.Equal(new[] { "Anwendung", "Einstellungen", "Gruppenruf starten", "Hilfe" }, h.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
                    Assert.Equal("Keine Verbindung aufgebaut", ((Label)Gui.Get(h.Status, "lblActualStatus")).Text);
                    // The device driver list form is relabeled as well, not only the main window's
                    // menu and status.
                    Assert.Equal("Gerätename", ((ListView)Gui.Get(h.Drivers.DeviceDriverListForm, "lsvDeviceDrivers")).Columns[0].Text);
                }
            });
        }

        [Fact]
        public void Close_SavesTheThreeIniFiles_NextStartReadsThemBack()
        {
            Gui.Run(() =>
            {
                string dir;
                using (Host h = new Host())
                {
                    dir = h.Dir;
                    h.Start();
                    h.Devices.ConnectionSettings.Baudrate = 9600;
                    h.Devices.SearchConditions.ConnectionType = 2;
                    // The culture set just before closing is what CultureSettings.ini keeps; the
                    // last assertion shows it restored as a German menu.
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("de");
                    h.Item(0, 2).PerformClick();
                    // Closing may either dispose the form or only hide it, so either counts as
                    // closed.
                    Assert.True(h.Form.IsDisposed || !h.Form.Visible);
                    foreach (string ini in new[] { "ConnectionSettings.ini", "SearchConditions.ini", "CultureSettings.ini" })
                        Assert.True(File.Exists(Path.Combine(h.Config, ini)), ini);

                    // Both cultures are reset to English, so a German menu after the restart can
                    // only come from the saved CultureSettings.ini.
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("en");
                    h.Start();
                    // Values set in code before closing, not through a dialog, also survive the
                    // round trip through the ini files.
                    Assert.Equal(9600, h.Devices.ConnectionSettings.Baudrate);
                    Assert.Equal(2, h.Devices.SearchConditions.ConnectionType);
                    Assert.Equal("Anwendung", h.Menu.MenuItems[0].Text);
                }
            });
        }
    }
}
