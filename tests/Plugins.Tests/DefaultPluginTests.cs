/*
 * Exercises the default device plug-in over a MeterLine. Each test opens a Started<DefaultPlugin>
 * with an addressing mode, a primary address, a secondary address, a version byte and optionally a
 * manufacturer, then works its controls through Gui. Rows turns the record list into text arrays
 * and Edit answers the address dialog. line.Requests() shows the frames the plug-in sent, and
 * s.Host collects the errors and address changes it reported. The last test loads the built
 * plug-in assemblies from a temporary folder into DeviceDriverManager and checks which driver each
 * manufacturer and version byte gets.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Default;
using TestShared;
using Xunit;

namespace Plugins.Tests
{
    public class DefaultPluginTests
    {
        /// <summary>
        /// Returns one string array per list row, holding its subitem texts in column order, so
        /// each row compares as description, value and unit.
        /// </summary>
        static string[][] Rows(DefaultPlugin p)
        {
            return Gui.Get<ListView>(p, "livStandartTelegram").Items.Cast<ListViewItem>()
                .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
        }

        /// <summary>Clicks the edit button and answers the address dialog with the given address.</summary>
        static EditValue Edit(DefaultPlugin p, int address)
        {
            // The dialog is captured inside the handler so the caller can check its title and
            // limits afterwards.
            EditValue shown = null;
            Gui.Modal(() => Gui.Click(p, "btnEdit_Click"), f =>
            {
                shown = (EditValue)f;
                // Sets the new address and presses btnParametrise to confirm the dialog.
                shown.nudNewValue.Value = address;
                shown.btnParametrise.PerformClick();
            });
            return shown;
        }

        [Fact]
        public void Connect_ListsEveryRecordWithDescriptionValueUnit()
        {
            Gui.Run(() =>
            {
                // Mode 1 reaches the meter by its primary address 2; 12345690 and version byte 14
                // identify it.
                using (MeterLine line = new MeterLine())
                using (var s = new Started<DefaultPlugin>(line, 1, 2, 12345690, "14"))
                {
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal("AMTRON N", Gui.Get<Label>(s.Plugin, "lblDeviceName").Text);
                    string[][] rows = Rows(s.Plugin);
                    // Nine records are listed, and the unit column carries the scaling, for
                    // example factor 1000 for energy and 0.001 for volume.
                    Assert.Equal(9, rows.Length);
                    Assert.Equal(new[] { "Energy ", "4711", "[Wh] 10E3 (factor 1000)" }, rows[0]);
                    Assert.Equal(new[] { "Volume ", "98765", "[m3] 10E-3 (factor 0.001)" }, rows[1]);
                    Assert.Equal(new[] { "Baud rate ", "2400", "[Baud]" }, rows[8]);
                }
            });
        }

        [Fact]
        public void Edit_WritesNewPrimaryAddress_HostFollows_MeterReadAgain()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (var s = new Started<DefaultPlugin>(line, 1, 2, 12345690, "14"))
                {
                    // The list is emptied first, so the nine rows counted below prove the meter
                    // was read again after the address change.
                    Gui.Get<ListView>(s.Plugin, "livStandartTelegram").Items.Clear();
                    EditValue dialog = Edit(s.Plugin, 7);
                    Assert.Equal("Primary address", dialog.Text);
                    // The dialog offers primary addresses 0 to 250.
                    Assert.Equal("0 - 250", dialog.lblLimits.Text);
                    Assert.Empty(s.Host.Errors);
                    // The host is told the change as primary,secondary,manufacturer,version before
                    // and after; only the primary address moves, from 2 to 7.
                    Assert.Equal(new[] { "2,12345690,AMT,14 -> 7,12345690,AMT,14" }, s.Host.Changes);
                    Assert.Equal("7", Gui.Get<TextBox>(s.Plugin, "tbxPrimaryAddress").Text);
                    Assert.Equal(9, Rows(s.Plugin).Length);
                    // the meter now answers at its new address only
                    Assert.Contains("5190563412FFFFFFFFFFFFFFFF017A07", line.Requests().Single(r => r.Contains("017A")));
                    string last = line.Requests().Last();
                    // In the last request, a short frame, characters 4 and 5 hold the address
                    // byte, so the final read went to 07.
                    Assert.Equal("07", last.Substring(4, 2));
                }
            });
        }

        [Fact]
        public void Edit_MeterDoesNotAnswer_ReportsAddressError()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (var s = new Started<DefaultPlugin>(line, 1, 99, 99999999, "68"))
                {
                    // Errors from connecting to the absent meter are dropped, so only the edit's
                    // error is checked.
                    s.Host.Errors.Clear();
                    Edit(s.Plugin, 7);
                    // Error 25 is the only report, and no address change reaches the host.
                    Assert.Equal(new[] { "25: The meter did not accept the new primary address." }, s.Host.Errors);
                    Assert.Empty(s.Host.Changes);
                }
            });
        }

        [Fact]
        public void Export_WritesTheListAsTextFile()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (var s = new Started<DefaultPlugin>(line, 1, 2, 12345690, "14"))
                {
                    string file = Path.Combine(line.Dir, "export.txt");
                    string suggested = null;
                    Gui.Modal(() => Gui.Click(s.Plugin, "tsbExport_Click"), f =>
                    {
                        // The suggested file name is read from the save dialog's visible editable
                        // combo box before the path is entered.
                        suggested = Gui.All(f).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown).Text;
                        Gui.SaveAs(f, file);
                    });
                    Assert.Equal("AMTRON N 12345690.txt", suggested);
                    string[] lines = File.ReadAllLines(file);
                    Assert.Equal("Secondary address\t12345690", lines[0]);
                    Assert.Equal("Version byte\t14", lines[3]);
                    Assert.Equal("", lines[4]);
                    Assert.Equal("Description\tValue\tUnit", lines[5]);
                    Assert.Equal("Energy \t4711\t[Wh] 10E3 (factor 1000)", lines[6]);
                    // 15 lines in all: four header lines, a blank line, the column header and the
                    // nine records (4 + 1 + 1 + 9).
                    Assert.Equal(15, lines.Length);
                }
            });
        }

        [Fact]
        public void Connect_BySecondaryAddress_SelectsAndReleases_UnknownAddressReported()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                {
                    // Mode 2 selects the ELS meter by its secondary address 34567890 before
                    // reading it.
                    using (var s = new Started<DefaultPlugin>(line, 2, 3, 34567890, "02", "ELS"))
                    {
                        Assert.Empty(s.Host.Errors);
                        // The meter's name shows as "Unknown device", and its energy unit has no
                        // factor part.
                        Assert.Equal("Unknown device", Gui.Get<Label>(s.Plugin, "lblDeviceName").Text);
                        Assert.Equal(new[] { "Energy ", "2500000", "[Wh]" }, Rows(s.Plugin)[0]);
                        string[] sent = line.Requests();
                        // The first request is the selection, holding 34567890 as 90785634. The
                        // read then goes to FD (253), the address a selected meter answers on. The
                        // short frame 1040FD3D16 to FD comes last; its checksum 3D is 40 + FD =
                        // 13D, taken modulo 100 hex.
                        Assert.Contains("5290785634FFFFFFFF", sent[0]);
                        Assert.Equal("FD", sent[1].Substring(4, 2));
                        Assert.Equal("1040FD3D16", sent[2]);
                    }
                    using (var s = new Started<DefaultPlugin>(line, 2, 3, 99999999, "02", "ELS"))
                    {
                        // An unknown secondary address yields error 26 first and leaves the record
                        // list empty.
                        Assert.Equal("26: The meter could not be selected by its secondary address.", s.Host.Errors.First());
                        Assert.Empty(Rows(s.Plugin));
                    }
                }
            });
        }

        [Fact]
        public void PluginsFolder_TalriliaISForItsVersionBytes_DefaultForEveryOtherMeter()
        {
            Gui.Run(() =>
            {
                // A unique temporary folder is used per run, and the finally block deletes it
                // whatever happens.
                string dir = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid().ToString("N"));
                try
                {
                    foreach (string part in new[] { "014_Default", "001_TalriliaIS" })
                    {
                        // only the plug-in itself: its dependencies are those this test process already uses
                        string name = Path.GetFileNameWithoutExtension(Directory.GetFiles(Path.Combine(MeterLine.RepoRoot, part), "*.csproj")[0]);
                        Directory.CreateDirectory(Path.Combine(dir, name));
                        // Only the built assembly from bin/Debug/net48 is copied, into one
                        // subfolder per plug-in.
                        File.Copy(Path.Combine(MeterLine.RepoRoot, part, "bin/Debug/net48", name + ".dll"), Path.Combine(dir, name, name + ".dll"));
                    }
                    DeviceDriver.DeviceDriverManager manager = new DeviceDriver.DeviceDriverManager();
                    manager.DeviceDriverPath = dir;
                    manager.DeviceDriverInfo = new DeviceDriver.DeviceDriverInfo();
                    manager.LoadDeviceDrivers();
                    // The sorted driver list: the default driver lists AMT with XX as its version,
                    // and TalriliaIS lists AMT with versions 60 through 6F.
                    Assert.Equal(new[] { "Default AMT XX", "TALRILIA IS AMT 60;61;62;63;64;65;66;67;68;69;6A;6B;6C;6D;6E;6F" },
                        manager.AvilableDeviceDrivers.Select(d => d.DeviceName + " " + d.Manufacturercode + " " + string.Join(";", d.Versionbytes)).OrderBy(x => x));
                    // AMT 6A is among TalriliaIS's versions. AMT 14 falls back to the default
                    // plug-in, and so does ELS 60: 60 is a TalriliaIS version, but the
                    // manufacturer differs.
                    Assert.Equal("TalriliaIS.TalriliaIS", manager.GetDeviceDriverInstance("AMT", "6A").GetType().FullName);
                    Assert.Equal("Default.DefaultPlugin", manager.GetDeviceDriverInstance("AMT", "14").GetType().FullName);
                    Assert.Equal("Default.DefaultPlugin", manager.GetDeviceDriverInstance("ELS", "60").GetType().FullName);
                }
                finally
                {
                    // A failed cleanup is ignored so it cannot fail the test.
                    try { Directory.Delete(dir, true); } catch (Exception) { }
                }
            });
        }
    }
}
