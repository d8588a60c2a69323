/*
 * Tests that drive the aquadata plug-in through its controls and check what it shows, reports and
 * sends. Each test runs its body inside Gui.Run. It opens a MeterLine and then a Started session
 * on it, and finds controls by name through Gui.Get. It then checks three things: control texts,
 * the host's Errors and Changes lists, and the requests read back from line.Requests() as hex
 * strings. The two input tests work on ValidatingTextbox alone, and the last test starts the full
 * host from Installed instead of a Started session.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MELVARA.Controls;
using TestShared;
using Xunit;

namespace Aquadata.Tests
{
    public class AquadataTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one. The expected
        /// texts rely on it: decimal commas such as "101,234" and dates written as dd.MM.yyyy.
        /// </summary>
        public AquadataTests()
        {
            Gui.Culture = new System.Globalization.CultureInfo("de-DE");
        }

        [Fact]
        public void Load_ReadsAndShowsMeter_StatusBitsLoggerListToolTips()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (Started s = new Started(line))
                {
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal("71234567", s.Text("txtFabricationNumber"));
                    Assert.Equal("AMT", s.Text("txtMbusManufacturer"));
                    Assert.Equal("E8", s.Text("txtMbusVersion"));
                    Assert.Equal("20", s.Text("txtMbusPrimary"));
                    Assert.Equal("30000020", s.Text("txtMbusSecondary"));
                    // The reading is shown with three decimals and a comma. The write test below
                    // expects "150,5" back unpadded, so the number of decimals follows the value.
                    Assert.Equal("101,234", s.Text("txtMeterIndex"));
                    Assert.Equal("10", s.Text("txtOutputImpulse"));
                    Assert.Equal("07 - Wasser", s.Text("cboMedium"));
                    Assert.Equal(new DateTime(2026, 12, 31), Gui.Get<DateTimePicker>(s.Plugin, "dtpNextDueDay").Value);
                    Assert.Equal("31.12.2025", s.Text("txtLastDueDay"));
                    Assert.Equal("97,5", s.Text("txtLastDueDayValue"));
                    Assert.InRange(Deviation(s), -1, 1);
                    // status byte 44: manipulation and battery set, write protection off
                    Assert.Equal("01000100", s.Text("txtStatusByte"));
                    Assert.True(Gui.Checked(s.Plugin, "pcbStatusManipulation"));
                    Assert.True(Gui.Checked(s.Plugin, "pcbStatusBattery"));
                    Assert.False(Gui.Checked(s.Plugin, "pcbStatusDeviceError"));
                    Assert.False(Gui.Checked(s.Plugin, "pcbWriteProtection"));
                    // 12 logger values, newest first, numbered from 1
                    ListViewItem[] rows = Gui.Get<ListView>(s.Plugin, "lsvVorwerte").Items.Cast<ListViewItem>().ToArray();
                    Assert.Equal(12, rows.Length);
                    // Only the first and last of the 12 rows are checked. They run from 30.11.2025
                    // down to 31.12.2024, which is twelve month ends, with the value falling from
                    // 95,000 to 67,500 m3.
                    Assert.Equal(new[] { "1", "30.11.2025", "95,000", "m3" }, rows[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
                    Assert.Equal(new[] { "12", "31.12.2024", "67,500", "m3" }, rows[11].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
                    ToolTip tips = Gui.Get<ToolTip>(s.Plugin, "totAquadata");
                    Assert.StartsWith("Primäre MBus Adresse.", tips.GetToolTip(Gui.Get<Control>(s.Plugin, "txtMbusPrimary")));
                    Assert.Equal("Die Kennung des Herstellers (AMT=Dradatia).", tips.GetToolTip(Gui.Get<Control>(s.Plugin, "lblMbusManufacturer")));
                    Assert.Equal("Gerätezeit", s.Text("gbxDeviceTime"));
                }
            });
        }

        [Fact]
        public void Read_ReadsTheMeterAgainAndShowsIt()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (Started s = new Started(line))
                {
                    // The count is taken before the click, so the Skip below looks only at the
                    // requests this read sends.
                    int before = line.Requests().Length;
                    // The serial number and logger list are cleared first, so the later asserts
                    // can pass only if the click filled them again.
                    Gui.Get<Control>(s.Plugin, "txtFabricationNumber").Text = "";
                    Gui.Get<ListView>(s.Plugin, "lsvVorwerte").Items.Clear();
                    Gui.Click(s.Plugin, "btnReadParameters_Click");
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal("71234567", s.Text("txtFabricationNumber"));
                    Assert.Equal(12, Gui.Get<ListView>(s.Plugin, "lsvVorwerte").Items.Count);
                    // REQ_UD2 to address 20, then the memory reads of next billing date, pulse value and lock byte
                    string[] sent = line.Requests().Skip(before).ToArray();
                    // This is an M-Bus short frame: start 10, then a C field of 5B or 7B (REQ_UD2
                    // with either state of the frame-count bit), then address 0x14 = 20.
                    Assert.Matches("^10[57]B14", sent[0]);
                    Assert.Contains("510F02001602", sent[1]);
                    Assert.Contains("510F02001402", sent[2]);
                    Assert.Contains("510F02000E01", sent[3]);
                    Assert.True(Gui.Get<Button>(s.Plugin, "btnWriteParameters").Enabled);
                }
            });
        }

        [Fact]
        public void Write_AddressesBillingDatePulseReadingMedium_HostToldAndReadBack()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (Started s = new Started(line))
                {
                    Gui.Get<Control>(s.Plugin, "txtMbusPrimary").Text = "21";
                    Gui.Get<Control>(s.Plugin, "txtMbusSecondary").Text = "30000021";
                    Gui.Get<DateTimePicker>(s.Plugin, "dtpNextDueDay").Value = new DateTime(2027, 6, 30);
                    Gui.Get<Control>(s.Plugin, "txtOutputImpulse").Text = "25";
                    Gui.Get<Control>(s.Plugin, "txtMeterIndex").Text = "150,5";
                    Gui.Get<ComboBox>(s.Plugin, "cboMedium").SelectedValue = "22";
                    Gui.Click(s.Plugin, "btnWriteParameters_Click");
                    Assert.Empty(s.Host.Errors);
                    // Each change is reported as primary,secondary,manufacturer,version before and
                    // after the write. Only the primary and secondary address differ here.
                    Assert.Equal(new[] { "20,30000020,AMT,E8 -> 21,30000021,AMT,E8" }, s.Host.Changes);
                    // read back from the meter under its new address
                    Assert.Matches("^10[57]B15", line.Requests().Last(r => r.StartsWith("10")));
                    Assert.Equal("21", s.Text("txtMbusPrimary"));
                    Assert.Equal("30000021", s.Text("txtMbusSecondary"));
                    Assert.Equal(new DateTime(2027, 6, 30), Gui.Get<DateTimePicker>(s.Plugin, "dtpNextDueDay").Value);
                    Assert.Equal("25", s.Text("txtOutputImpulse"));
                    Assert.Equal("150,5", s.Text("txtMeterIndex"));
                    // The combo was set by SelectedValue "22" and shows value and name, in the
                    // same format as "07 - Wasser" on load.
                    Assert.Equal("22 - Kaltwasser", s.Text("cboMedium"));
                }
            });
        }

        [Fact]
        public void Input_TheValidatingTextboxRefuses_IsRefused()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (Started s = new Started(line))
                {
                    ValidatingTextbox primary = Gui.Get<ValidatingTextbox>(s.Plugin, "txtMbusPrimary");
                    ValidatingTextbox reading = Gui.Get<ValidatingTextbox>(s.Plugin, "txtMeterIndex");
                    ValidatingTextbox pulse = Gui.Get<ValidatingTextbox>(s.Plugin, "txtOutputImpulse");
                    // characters outside the allowed ones never get in
                    primary.Text = "2x5";
                    // The x is dropped and the digits on either side stay in their order.
                    Assert.Equal("25", primary.Text);
                    // the reading keeps at most 5 digits before and 3 after the decimal point
                    reading.Text = "123456.78912";
                    // Tracing "123456.78912": the sixth integer digit 6 is cut, the fractional
                    // part 78912 is cut to 789, and the separator shows as the culture's comma.
                    Assert.Equal("12345,789", reading.Text);
                    // out of range: marked while typing, and focus cannot leave the box
                    pulse.Text = "1001";
                    Assert.Equal(System.Drawing.Color.Salmon, pulse.BackColor);
                    primary.Focus();
                    primary.Text = "251";
                    Assert.Equal(System.Drawing.Color.Salmon, primary.BackColor);
                    Gui.Get<Control>(s.Plugin, "txtMbusSecondary").Focus();
                    // Focus changes are only settled by processing window messages, so Pump runs
                    // before each Focused check.
                    Gui.Pump();
                    // While 251 is in the box, the focus stays on it even though another control
                    // asked for it.
                    Assert.True(primary.Focused);
                    primary.Text = "250";
                    Gui.Get<Control>(s.Plugin, "txtMbusSecondary").Focus();
                    Gui.Pump();
                    Assert.False(primary.Focused);
                    // Once the value is valid the focus may move on and the Salmon mark is cleared
                    // back to the window colour.
                    Assert.Equal(System.Drawing.SystemColors.Window, primary.BackColor);
                }
            });
        }

        [Fact]
        public void Input_HardTypingKeepsANumberOnItsWayIntoTheRange()
        {
            Gui.Run(() =>
            {
                // This box is built on its own, with no meter line, so only its typing rules are
                // tested.
                ValidatingTextbox box = new ValidatingTextbox();
                box.TypingValidationMode = ValidatingTextbox.enuValidationMode.HardValidation;
                box.ValidationType = ValidatingTextbox.enuValidationType.Integer;
                box.IntegerMinimum = 10;
                box.IntegerMaximum = 99;
                // typed a character at a time: a first digit below the minimum, a minus sign
                foreach (char c in "150") box.Text += c;
                // Typing "150": "1" is below the minimum 10 but is kept, since it can still grow
                // into range. "15" is inside the range. The "0" is refused because 150 would
                // exceed 99.
                Assert.Equal("15", box.Text);
                box.Text = "";
                box.IntegerMinimum = -99;
                box.IntegerMaximum = -10;
                // With the range -99..-10, both "-" and "-1" must be kept as prefixes, although -1
                // is above the maximum, so that "-12" can be reached.
                foreach (char c in "-12") box.Text += c;
                Assert.Equal("-12", box.Text);
            });
        }

        [Fact]
        public void SetClock_WritesPcTime_ReadBackShowsNoDeviation()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                {
                    // The meter's clock is put 90 minutes behind before the session starts, so the
                    // first read already shows the offset.
                    Meter.SetClock(line, 20, DateTime.Now.AddMinutes(-90));
                    using (Started s = new Started(line))
                    {
                        // The range 89..91 rather than exactly 90 allows for rounding to whole
                        // minutes and for time passing between setting and reading.
                        Assert.InRange(Deviation(s), 89, 91);
                        Gui.Click(s.Plugin, "btnParametrizeSystemtime_Click");
                        Assert.Empty(s.Host.Errors);
                        // In M-Bus terms, DIF 04 with VIF 6D is a date and time record, so the
                        // click sent a clock write.
                        Assert.Contains(line.Requests(), r => r.Contains("51046D"));
                        Assert.InRange(Deviation(s), -1, 1);
                        Assert.Equal(DateTime.Now.ToString("dd.MM.yyyy"), s.Text("txtDeviceTime").Substring(0, 10));
                    }
                }
            });
        }

        static int Deviation(Started s)
        {
            // The field is expected to read like "90 min" or "-1 min". Any other text makes
            // int.Parse throw and fails the test.
            return int.Parse(s.Text("txtDeviceTimeDeviation").Replace(" min", ""));
        }

        [Fact]
        public void Export_WritesUtf16Report_WithLoggerValuesNewestFirst()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (Started s = new Started(line))
                {
                    string path = Path.Combine(line.Dir, "aquadata.txt");
                    // The click opens a modal save dialog. Gui.Modal runs the click and handles
                    // the dialog with the given callback, which saves to a file in the line's
                    // folder.
                    Gui.Modal(() => Gui.Click(s.Plugin, "btnExportParameterInformation_Click"), f => Gui.SaveAs(f, path));
                    Assert.Empty(s.Host.Errors);
                    byte[] bytes = File.ReadAllBytes(path);
                    // FF FE is the UTF-16 little-endian byte order mark. That is why the text is
                    // decoded with Encoding.Unicode from offset 2.
                    Assert.Equal(new byte[] { 0xFF, 0xFE }, bytes.Take(2));
                    // The split accepts both CRLF and bare LF, so the checks do not depend on the
                    // line ending the export writes.
                    string[] lines = Encoding.Unicode.GetString(bytes, 2, bytes.Length - 2).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                    Assert.StartsWith("aquadata Parametrierung\tZähler: aquadata\t", lines[0]);
                    Assert.Contains(lines, l => l.StartsWith("\tSeriennummer:") && l.EndsWith("\t71234567"));
                    Assert.Contains(lines, l => l.StartsWith("\tSekundäradresse:") && l.EndsWith("\t30000020"));
                    Assert.Contains(lines, l => l.StartsWith("\tSchreibschutz:") && l.EndsWith("\tNein"));
                    Assert.Contains(lines, l => l.StartsWith("\tManipulation:") && l.EndsWith("\tJa"));
                    Assert.Contains(lines, l => l.StartsWith("\tImpulswertigkeit:") && l.EndsWith("\t10\tl/Impuls"));
                    int first = Array.FindIndex(lines, l => l.Contains("30.11.2025"));
                    // Logger rows are tab separated: the index right-aligned to two places, then
                    // the date padded to the left, the value with three decimals, and the unit.
                    Assert.Equal("\t 1\t       30.11.2025\t   95,000\tm3", lines[first]);
                    Assert.Equal("\t12\t       31.12.2024\t   67,500\tm3", lines[first + 11]);
                    // The row at first + 11 is the twelfth and last logger row. A line of equals
                    // signs follows directly after it.
                    Assert.StartsWith("=====", lines[first + 12]);
                }
            });
        }

        [Fact]
        public void SetProtection_HiddenButtonLocksMeter_LockedValuesNoLongerWritten()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (Started s = new Started(line))
                {
                    Button hidden = Gui.Get<Button>(s.Plugin, "btnSetProtection");
                    // The button is not visible, but Gui.Click calls the handler by its name, so
                    // the test can still use it.
                    Assert.False(hidden.Visible);
                    Gui.Click(s.Plugin, "btnSetProtection_Click");
                    Assert.Empty(s.Host.Errors);
                    // The lock is the last request sent, checked by its leading bytes only.
                    Assert.Contains("510F0A", line.Requests().Last());
                    // shown after the next read: write protection set, locked values disabled
                    Gui.Click(s.Plugin, "btnReadParameters_Click");
                    Assert.True(Gui.Checked(s.Plugin, "pcbWriteProtection"));
                    Assert.False(Gui.Get<Control>(s.Plugin, "txtMeterIndex").Enabled);
                    Assert.False(Gui.Get<Control>(s.Plugin, "dtpNextDueDay").Enabled);
                    Assert.False(Gui.Get<Control>(s.Plugin, "btnParametrizeSystemtime").Enabled);
                    // a locked meter still takes its primary address; the reading is not sent
                    Gui.Get<Control>(s.Plugin, "txtMbusPrimary").Text = "22";
                    Gui.Get<Control>(s.Plugin, "txtMeterIndex").Text = "1";
                    Gui.Click(s.Plugin, "btnWriteParameters_Click");
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal("22", s.Text("txtMbusPrimary"));
                    // The reading typed as "1" was not kept; the read-back still shows the
                    // original 101,234.
                    Assert.Equal("101,234", s.Text("txtMeterIndex"));
                    // DIF 04 with VIF 13 is the M-Bus volume record in 0.001 m3 units, so no
                    // reading was written to the locked meter.
                    Assert.DoesNotContain(line.Requests(), r => r.Contains("510413"));
                }
            });
        }

        [Fact]
        public void SecondaryAddressing_WriteNewSecondaryAddress_MeterSelectedUnderItAfterwards()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (Started s = new Started(line, 2))
                {
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal("71234567", s.Text("txtFabricationNumber"));
                    Gui.Get<Control>(s.Plugin, "txtMbusSecondary").Text = "30000099";
                    Gui.Click(s.Plugin, "btnWriteParameters_Click");
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal(new[] { "20,30000020,AMT,E8 -> 20,30000099,AMT,E8" }, s.Host.Changes);
                    Assert.Equal("30000099", s.Text("txtMbusSecondary"));
                    // every session selects (CI 52 at 253) and ends with SND_NKE to 253
                    string[] sent = line.Requests();
                    // After CI 52 comes the secondary address 30000099 as BCD, lowest byte first
                    // (99 00 00 30). Then come FFFF FF FF, the wildcard manufacturer, version and
                    // medium. The selection is the sixth request from the end.
                    Assert.Contains("5299000030FFFFFFFF", sent[sent.Length - 6]);
                    // C field 40 is SND_NKE and FD is address 253, which is the closing frame of
                    // the session.
                    Assert.StartsWith("1040FD", sent.Last());
                }
            });
        }

        [Fact]
        public void NoMeterAtTheAddress_LoadReportsReadError()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (Started s = new Started(line, 1, 99))
                {
                    Assert.Single(s.Host.Errors);
                    Assert.StartsWith("1: System.Exception: Lesefehler", s.Host.Errors[0]);
                    Assert.Equal("", s.Text("txtFabricationNumber"));
                    // After the failed load the read button stays enabled, so the user can try
                    // again.
                    Assert.True(Gui.Get<Button>(s.Plugin, "btnReadParameters").Enabled);
                }
            });
        }

        [Fact]
        public void Host_PickingTheMeter_LoadsThePluginFromItsFolder_AndReadsIt()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (TALRILIAWinII.TALRILIAWinII host = Installed.StartHost(line))
                {
                    Device.DeviceManager devices = Gui.Get<Device.DeviceManager>(host, "_dvmDeviceManager");
                    Device.DeviceList list = Gui.Get<Device.DeviceList>(host, "devDeviceList");
                    // The host's connection settings are filled by hand, and the meter entry is
                    // added to the device list directly instead of found by a search.
                    devices.SearchConditions.ConnectionType = 1;
                    devices.ConnectionSettings.ComPort = line.ComPort;
                    list.Devices.Add(new Device.DeviceData { ManufacturerCode = "AMT", Version = "E8", PrimaryAddress = 20, SecondaryAddress = 30000020 });
                    devices.AvailableDeviceDrivers = Gui.Get<DeviceDriver.DeviceDriverManager>(host, "_ddmDeviceDriverManager").AvilableDeviceDrivers;
                    list.Refresh();
                    ListView meters = Gui.Get<ListView>(list, "lsvDevices");
                    Assert.Equal("aquadata", meters.Items[0].Text);
                    // Selecting the row and pumping messages triggers the host's own plug-in
                    // loading. The next lines check which plug-in type became active and that the
                    // driver state is CONNECTED.
                    meters.Items[0].Selected = true;
                    Gui.Pump();
                    PluginInterface.IPlugin plugin = Gui.Get<PluginInterface.IPlugin>(host, "_ipiActivePlugin");
                    Assert.Equal("aquadataPlugin.aquadata", plugin.GetType().FullName);
                    Assert.Equal(DeviceDriver.DeviceDriverInfoState.CONNECTED, Gui.Get<DeviceDriver.DeviceDriverInfo>(host, "ddiDeviceDriverInfo").State);
                    Assert.Equal("71234567", Gui.Get<Control>(plugin, "txtFabricationNumber").Text);
                    // Before the language change the label is in English, although the test class
                    // set de-DE through Gui.Culture.
                    Assert.Equal("Serial number:", Gui.Get<Control>(plugin, "lblSerialNumber").Text);
                    // a language change as the host makes it: the German texts come from the plug-in's folder
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de");
                    // The host's way is to change the thread's UI culture and then call
                    // cultureChanged. After that the label shows the German text.
                    plugin.cultureChanged();
                    Assert.Equal("Seriennummer:", Gui.Get<Control>(plugin, "lblSerialNumber").Text);
                }
            });
        }
    }
}
