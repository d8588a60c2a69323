/*
 * Drives the host's device list through its private members and context menu on the shared GUI
 * thread. Every test builds a started Host holding the same three meters through Started. It
 * reaches private controls by field name with Gui.Get and Gui.Call. It then checks that saving,
 * clearing and reloading round-trip the meters, that a broken file leaves the list intact, that
 * sorting reorders rows, that CSV export writes the expected lines and that the info tip shows the
 * selected meter. Disposing the Host removes its temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Device;
using Xunit;

namespace Host.Tests
{
    /// <summary>The device list as the main window holds it (wired to its DeviceManager).</summary>
    public class DeviceListTests
    {
        static ListView View(Host h) { return (ListView)Gui.Get(h.List, "lsvDevices"); }
        static ContextMenu Menu(Host h) { return (ContextMenu)Gui.Get(h.List, "ctmDeviceList"); }
        /// <summary>
        /// Flattens each row to name/primary/secondary from the first three columns. The
        /// expectations read the secondary column eight digits wide, so secondary address 30
        /// appears as "B/3/00000030".
        /// </summary>
        static string[] Rows(Host h) { return View(h).Items.Cast<ListViewItem>().Select(i => i.Text + "/" + i.SubItems[1].Text + "/" + i.SubItems[2].Text).ToArray(); }

        /// <summary>
        /// The three meters come in a different order by name, by primary address and by secondary
        /// address, so each sort key gives its own sequence.
        /// </summary>
        static Host Started()
        {
            Host h = new Host();
            h.Start();
            h.List.Devices.AddRange(new[] {
                new DeviceData { DeviceName = "B", PrimaryAddress = 3, SecondaryAddress = 30, ManufacturerCode = "ABC", Version = "60" },
                new DeviceData { DeviceName = "C", PrimaryAddress = 1, SecondaryAddress = 20, ManufacturerCode = "DEF", Version = "0A" },
                new DeviceData { DeviceName = "A", PrimaryAddress = 2, SecondaryAddress = 10, ManufacturerCode = "GHI", Version = "01" } });
            h.List.Refresh();
            return h;
        }

        [Fact]
        public void SaveDeleteLoad_RoundTripsTheList()
        {
            Gui.Run(() =>
            {
                using (Host h = Started())
                {
                    string file = Path.Combine(h.Dir, "meters.xml");
                    // saveList and loadList are private, so they are called by reflection with the
                    // file path as their only argument.
                    Gui.Call(h.List, "saveList", file);
                    Menu(h).MenuItems[4].PerformClick();                 // delete list
                    Assert.Empty(h.List.Devices);
                    Assert.Empty(View(h).Items);
                    Gui.Call(h.List, "loadList", file);
                    // The reloaded rows keep the saved order B, C, A, not a sorted one.
                    Assert.Equal(new[] { "B/3/00000030", "C/1/00000020", "A/2/00000010" }, Rows(h));
                    // The version is compared as text, so its leading zero must survive the round
                    // trip.
                    Assert.Equal("0A", h.List.Devices[1].Version);
                }
            });
        }

        [Fact]
        public void LoadingABadFile_ShowsAnError_AndKeepsTheList()
        {
            Gui.Run(() =>
            {
                using (Host h = Started())
                {
                    string file = Path.Combine(h.Dir, "broken.xml");
                    // An unclosed element that no XML parser accepts.
                    File.WriteAllText(file, "<ArrayOfDeviceData><DeviceData>");
                    // Gui.Modal closes and returns every dialog the load opens. Exactly one,
                    // titled Error, is expected, and the three rows from Started must remain.
                    var shown = Gui.Modal(() => Gui.Call(h.List, "loadList", file), f => f.Close());
                    Assert.Equal("Error", Assert.Single(shown).Text);
                    Assert.Equal(3, View(h).Items.Count);
                }
            });
        }

        [Fact]
        public void Sort_ByNamePrimaryAndSecondaryAddress()
        {
            Gui.Run(() =>
            {
                using (Host h = Started())
                {
                    // Entries 0, 1 and 2 of this submenu sort by name (A, B, C), primary address
                    // (1, 2, 3 gives C, A, B) and secondary address (10, 20, 30 gives A, C, B).
                    MenuItem sort = Menu(h).MenuItems[5];
                    sort.MenuItems[0].PerformClick();
                    Assert.Equal(new[] { "A", "B", "C" }, Rows(h).Select(r => r.Split('/')[0]));
                    sort.MenuItems[1].PerformClick();
                    Assert.Equal(new[] { "C", "A", "B" }, Rows(h).Select(r => r.Split('/')[0]));
                    sort.MenuItems[2].PerformClick();
                    // This check reads Devices rather than the view, so the sort must also reorder
                    // the underlying list.
                    Assert.Equal(new[] { "A", "C", "B" }, h.List.Devices.Select(d => d.DeviceName));
                }
            });
        }

        [Fact]
        public void ExportCsv_WritesHeaderAndOneLinePerMeter()
        {
            Gui.Run(() =>
            {
                using (Host h = Started())
                {
                    string file = Path.Combine(h.Dir, "meters.csv");
                    // The export dialog is modal, so the answer callback fills it in and clicks
                    // export while it is still shown.
                    Gui.Modal(() => Menu(h).MenuItems[6].PerformClick(), f =>
                    {
                        Assert.IsType<ExportDeviceList>(f);
                        // The target path goes straight into the private _strFileName field and
                        // the button is enabled directly, instead of choosing a file through the
                        // dialog's controls.
                        typeof(ExportDeviceList).GetField("_strFileName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(f, file);
                        ((ComboBox)Gui.Get(f, "cbxSeparator")).SelectedIndex = 1;   // ";"
                        Button export = (Button)Gui.Get(f, "btnExport");
                        export.Enabled = true;
                        export.PerformClick();
                    });
                    // A header, then one line per meter in list order, joined by the chosen ";"
                    // and with the secondary address padded as in the list view.
                    Assert.Equal(new[] { "Device name;Primary address;Secondary address;Manufacturer;Version",
                                         "B;3;00000030;ABC;60", "C;1;00000020;DEF;0A", "A;2;00000010;GHI;01" }, File.ReadAllLines(file));
                }
            });
        }

        [Fact]
        public void DeviceInfoTip_ShowsTheSelectedMeter()
        {
            Gui.Run(() =>
            {
                using (Host h = Started())
                {
                    // Picking a meter asks for its plug-in; with none installed the host says so.
                    Gui.Modal(() => { View(h).Items[1].Selected = true; Gui.Pump(); }, f => f.Close());
                    // Entry 0 opens the info tip for the selected meter, which is C at index 1.
                    Menu(h).MenuItems[0].PerformClick();
                    // The tip is a separate, non-modal form, so it is found in
                    // Application.OpenForms. Single fails if none or several are open.
                    DeviceInfo tip = Application.OpenForms.OfType<DeviceInfo>().Single();
                    Assert.Equal(new[] { "C", "1", "00000020", "DEF", "0A" }, new[] { tip.Caption, tip.PrimAddress, tip.SecAddress, tip.Manufacturer, tip.Version });
                    Assert.Equal("Primary address:", ((Label)Gui.Get(tip, "lblStaticPrimAddress")).Text);
                    // Host.Dispose disposes only the main form, so the tip is closed here.
                    tip.Close();
                }
            });
        }
    }
}
