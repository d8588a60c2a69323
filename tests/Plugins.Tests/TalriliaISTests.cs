/*
 * Exercises the TalriliaIS plug-in over a MeterLine. The tests cover the first read, an explicit
 * read, writes of changed fields, a locked meter, refused and failed communication, export and
 * relabeling after a language change. Each test opens a Started<TIS> with addressing mode, primary
 * address, secondary address and version byte. Form controls are read and set through the small
 * helpers, and buttons are pressed through Gui.Click by handler name. Before acting, a test notes
 * line.Requests().Length as a mark, so Since and Payloads look only at later frames; a read
 * afterwards confirms what the meter kept.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TestShared;
using Xunit;
using TIS = TalriliaIS.TalriliaIS;

namespace Plugins.Tests
{
    public class TalriliaISTests
    {
        /// <summary>
        /// Thin accessors over named controls: the text of any control, typing into a text box, a
        /// check box's state and the medium combo box's selected index.
        /// </summary>
        static string Text(TIS p, string field) { return Gui.Get<Control>(p, field).Text; }
        static void Type(TIS p, string field, string text) { Gui.Get<TextBox>(p, field).Text = text; }
        static bool Checked(TIS p, string field) { return Gui.Get<CheckBox>(p, field).Checked; }
        static int Medium(TIS p) { return Gui.Get<ComboBox>(p, "cmbMedium").SelectedIndex; }

        /// <summary>Requests of the meters since the mark (frame hex).</summary>
        static string[] Since(MeterLine line, int mark) { return line.Requests().Skip(mark).ToArray(); }

        /// <summary>The user data of the SND_UDs since the mark, behind CI 51 and the address header if there is one.</summary>
        static string[] Payloads(MeterLine line, int mark, string id)
        {
            // Keeps only long frames (those starting 68) and cuts off the first 12 and the last 4
            // hex characters. Where the data opens with CI 51, the id and eight FF bytes, those 26
            // characters (2 + 8 + 16) are dropped as well.
            return Since(line, mark).Where(r => r.StartsWith("68")).Select(r => r.Substring(12, r.Length - 16))
                .Select(d => d.StartsWith("51" + id + "FFFFFFFFFFFFFFFF") ? d.Substring(26) : d).ToArray();
        }

        /// <summary>
        /// Presses the write button through its click handler.
        /// </summary>
        static void Write(TIS p) { Gui.Click(p, "btnParameterisation_Click"); }

        [Fact]
        public void Initialize_ShowsTheMetersValues()
        {
            Gui.Run(() =>
            {
                // Meter 21000010 at primary address 10 with version byte 68, read by primary
                // address.
                using (MeterLine line = new MeterLine())
                using (var s = new Started<TIS>(line, 1, 10, 21000010, "68"))
                {
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal("21000010", Text(s.Plugin, "tbxSerialNumber"));
                    // The name comes back padded with spaces, hence TrimEnd.
                    Assert.Equal("Keller Haus 3", Text(s.Plugin, "tbxName").TrimEnd());
                    Assert.Equal("10", Text(s.Plugin, "tbxBusAddress"));
                    Assert.True(Checked(s.Plugin, "ckbBaud2400"));
                    // Index 2 in cmbMedium; the language test shows this entry as Electricity.
                    Assert.Equal(2, Medium(s.Plugin));
                    Assert.True(Checked(s.Plugin, "ckbUnitKWH"));
                    Assert.True(Checked(s.Plugin, "ckbDebounceNo"));
                    Assert.Equal("2.5", Text(s.Plugin, "tbxPulseValue"));
                    Assert.Equal("4711", Text(s.Plugin, "tbxMeterReading"));
                    Assert.Equal("4000", Text(s.Plugin, "tbxMeterReadingBillingDate"));
                    Assert.Equal("20", Text(s.Plugin, "tbxFirmwareVersion"));
                    Assert.True(Checked(s.Plugin, "ckbLocNotSet"));
                    DateTime clock = DateTime.ParseExact(Text(s.Plugin, "tbxDateTime"), "dd.MM.yyyy HH:mm", null);
                    // The meter's clock may be up to one minute ahead of or two minutes behind the
                    // PC time, since the format has only minutes.
                    Assert.InRange((DateTime.Now - clock).TotalMinutes, -1, 2);
                    DateTime billing = Gui.Get<DateTimePicker>(s.Plugin, "dtpBillingDate").Value;
                    // For the billing date only day and month are checked: 31.12.
                    Assert.Equal(new[] { 31, 12 }, new[] { billing.Day, billing.Month });
                }
            });
        }

        [Fact]
        public void Read_ReadsHeaderAndNineValues_AndShowsThem()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (var s = new Started<TIS>(line, 1, 10, 21000010, "68"))
                {
                    // Two fields are edited first to show that the read overwrites them with the
                    // meter's values.
                    Type(s.Plugin, "tbxName", "edited");
                    Type(s.Plugin, "tbxMeterReading", "1");
                    // Marks how many requests were sent so far; only later ones are inspected.
                    int mark = line.Requests().Length;
                    Gui.Click(s.Plugin, "btnReadOut_Click");
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal("Keller Haus 3", Text(s.Plugin, "tbxName").TrimEnd());
                    Assert.Equal("4711", Text(s.Plugin, "tbxMeterReading"));
                    string[] sent = Since(line, mark);
                    // REQ_UD2, the nine reads (readout selection + REQ_UD2, or a memory read), then CI 50
                    string[] reads = { "486D", "0F02020001", "086C", "088628", "0F02000A01", "0F02001E20", "0F02000E01", "0803", "4800" };
                    // 16 requests: one REQ_UD2, then 14 for the nine reads (five pairs and four
                    // single memory reads), then CI 50.
                    Assert.Equal(16, sent.Length);
                    Assert.StartsWith("10", sent[0]);
                    int at = 1;
                    foreach (string r in reads)
                    {
                        // After 12 header characters, each read's data starts with CI 51, then the
                        // serial number 21000010 with byte pairs reversed as 10000021, then eight
                        // FF bytes.
                        Assert.StartsWith("5110000021FFFFFFFFFFFFFFFF" + r, sent[at].Substring(12));
                        // The index advances by one for 0F records and by two for the others,
                        // ending at 15, where CI 50 must sit.
                        at += r.StartsWith("0F") ? 1 : 2;
                    }
                    Assert.StartsWith("50", sent[at].Substring(12));
                }
            });
        }

        [Fact]
        public void Write_SendsOnlyChangedFields_TellsHost_ReadShowsNewValues()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (var s = new Started<TIS>(line, 1, 10, 21000010, "68"))
                {
                    // Five fields change: name, medium, pulse value, reading and bus address. All
                    // other fields keep their read values and must not be written.
                    Type(s.Plugin, "tbxName", "Pumpe 7");
                    Gui.Get<ComboBox>(s.Plugin, "cmbMedium").SelectedIndex = 7;
                    Type(s.Plugin, "tbxPulseValue", "5");
                    Type(s.Plugin, "tbxMeterReading", "5000");
                    Type(s.Plugin, "tbxBusAddress", "12");
                    int mark = line.Requests().Length;
                    Write(s.Plugin);
                    Assert.Empty(s.Host.Errors);
                    // The host hears only of the address change; the version byte stays 68.
                    Assert.Equal(new[] { "10,21000010,AMT,68 -> 12,21000010,AMT,68" }, s.Host.Changes);
                    string[] sent = Payloads(line, mark, "10000021");
                    // One record per changed field in a fixed order, with the name spread over
                    // several records. The address record 017A0C carries 12 (hex 0C), and 0F06,
                    // 0F0D and CI 50 come at the end.
                    Assert.Equal(new[] { "0F03000A07", "0F0300140000A040", "0F03003288130000",
                        "0F03001E2065706D7550", "0F03061E202020202037",
                        "0F030C1E202020202020", "0F03121E202020202020", "0F03181E202020202020", "0F031E1E2020",
                        "017A0C", "0F06", "0F0D", "50" }, sent);

                    // Reading back shows the meter now holds all five new values.
                    Gui.Click(s.Plugin, "btnReadOut_Click");
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal("Pumpe 7", Text(s.Plugin, "tbxName").TrimEnd());
                    Assert.Equal(7, Medium(s.Plugin));
                    Assert.Equal("5", Text(s.Plugin, "tbxPulseValue"));
                    Assert.Equal("5000", Text(s.Plugin, "tbxMeterReading"));
                    Assert.Equal("12", Text(s.Plugin, "tbxBusAddress"));
                }
            });
        }

        [Fact]
        public void Write_UnitDebounceBillingDateLockClockBaud_ReadShowsThem()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (var s = new Started<TIS>(line, 1, 10, 21000010, "68"))
                {
                    Gui.Get<CheckBox>(s.Plugin, "ckbUnitM3").Checked = true;
                    Gui.Get<CheckBox>(s.Plugin, "ckbDebounceYes").Checked = true;
                    // Next year's 30 June, so the date lies ahead on whatever day the test runs.
                    DateTime billing = new DateTime(DateTime.Today.Year + 1, 6, 30);
                    Gui.Get<DateTimePicker>(s.Plugin, "dtpBillingDate").Value = billing;
                    Gui.Get<CheckBox>(s.Plugin, "ckbLocSet").Checked = true;
                    // ckbSetPCSystemTime adds a clock write to the sequence checked below.
                    Gui.Get<CheckBox>(s.Plugin, "ckbSetPCSystemTime").Checked = true;
                    Gui.Get<CheckBox>(s.Plugin, "ckbBaud300").Checked = true;
                    int mark = line.Requests().Length;
                    Write(s.Plugin);
                    Assert.Empty(s.Host.Errors);
                    // Setting the lock changes the version byte the host is told from 68 to 62,
                    // the value sent in the 0F03000C record.
                    Assert.Equal(new[] { "10,21000010,AMT,68 -> 10,21000010,AMT,62" }, s.Host.Changes);
                    string[] sent = Payloads(line, mark, "10000021");
                    // Records longer than ten characters are cut to their first four, because
                    // billing and clock data depend on the day the test runs.
                    Assert.Equal(new[] { "446D", "0F03000C62", "0F0A", "046D", "B8", "0F06", "0F0D", "50" }, sent.Select(p => p.Length > 10 ? p.Substring(0, 4) : p));

                    Gui.Click(s.Plugin, "btnReadOut_Click");
                    Assert.Empty(s.Host.Errors);
                    Assert.True(Checked(s.Plugin, "ckbUnitM3"));
                    Assert.True(Checked(s.Plugin, "ckbDebounceYes"));
                    // The billing date is compared by day only.
                    Assert.Equal(billing.Date, Gui.Get<DateTimePicker>(s.Plugin, "dtpBillingDate").Value.Date);
                    Assert.True(Checked(s.Plugin, "ckbLocSet"));
                    Assert.True(Checked(s.Plugin, "ckbBaud300"));
                    DateTime clock = DateTime.ParseExact(Text(s.Plugin, "tbxDateTime"), "dd.MM.yyyy HH:mm", null);
                    Assert.InRange((DateTime.Now - clock).TotalMinutes, -1, 2);
                }
            });
        }

        [Fact]
        public void Write_LockedMeter_KeepsMediumReadingAndLock_WritesLabel()
        {
            Gui.Run(() =>
            {
                // Meter 21000011 at address 11 with version 62 is already locked.
                using (MeterLine line = new MeterLine())
                using (var s = new Started<TIS>(line, 1, 11, 21000011, "62"))
                {
                    Assert.True(Checked(s.Plugin, "ckbLocSet"));
                    // The locked meter has the medium and reading fields disabled; the test
                    // changes them anyway to check that they are not written.
                    Assert.False(Gui.Get<ComboBox>(s.Plugin, "cmbMedium").Enabled);
                    Assert.False(Gui.Get<TextBox>(s.Plugin, "tbxMeterReading").Enabled);
                    Assert.Equal("1234", Text(s.Plugin, "tbxMeterReading"));
                    Gui.Get<ComboBox>(s.Plugin, "cmbMedium").SelectedIndex = 3;
                    Type(s.Plugin, "tbxMeterReading", "77");
                    Type(s.Plugin, "tbxName", "Neu");
                    int mark = line.Requests().Length;
                    Write(s.Plugin);
                    Assert.Empty(s.Host.Errors);
                    // The host still receives exactly one change notice.
                    Assert.Single(s.Host.Changes);
                    string[] sent = Payloads(line, mark, "11000021");
                    // None of these prefixes may appear among the written records, while the name
                    // is still written, as the readback shows.
                    Assert.DoesNotContain(sent, p => p.StartsWith("0F03000A") || p.StartsWith("0F030034") || p.StartsWith("0F0A") || p.StartsWith("446D"));

                    Gui.Click(s.Plugin, "btnReadOut_Click");
                    Assert.Equal("Neu", Text(s.Plugin, "tbxName").TrimEnd());
                    // The meter kept its medium 7 and its reading 1234; only the new name arrived.
                    Assert.Equal(7, Medium(s.Plugin));
                    Assert.Equal("1234", Text(s.Plugin, "tbxMeterReading"));
                }
            });
        }

        [Fact]
        public void Write_AddressTheMeterRefuses_ReportsWriteErrorOfThatField()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (var s = new Started<TIS>(line, 1, 10, 21000010, "68"))
                {
                    // 251 is one above the 0 to 250 range the default plug-in offers for primary
                    // addresses.
                    Type(s.Plugin, "tbxBusAddress", "251");
                    Write(s.Plugin);
                    Assert.Single(s.Host.Errors);
                    // Error 2's text names the M-Bus address field, and no change is reported to
                    // the host.
                    Assert.StartsWith("2: System.Exception: Write errorM-Bus address", s.Host.Errors[0]);
                    Assert.Empty(s.Host.Changes);
                }
            });
        }

        [Fact]
        public void Initialize_BySecondaryAddress_ReadsSelectedMeter_NoMeterReportsReadError()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                {
                    // Mode 2 reads meter 21000011 through a secondary selection. The last request
                    // is the same short frame to FD that ends a secondary read in the default
                    // plug-in tests.
                    using (var s = new Started<TIS>(line, 2, 11, 21000011, "62"))
                    {
                        Assert.Empty(s.Host.Errors);
                        Assert.Equal("Zaehler Sued", Text(s.Plugin, "tbxName").TrimEnd());
                        Assert.True(Checked(s.Plugin, "ckbUnitM3"));
                        Assert.Equal("10", Text(s.Plugin, "tbxPulseValue"));
                        Assert.Equal("1000", Text(s.Plugin, "tbxMeterReadingBillingDate"));
                        Assert.Equal("1040FD3D16", line.Requests().Last());
                    }
                    // No meter answers at primary address 40, so the read fails with error 1.
                    using (var s = new Started<TIS>(line, 1, 40, 21000040, "68"))
                    {
                        Assert.StartsWith("1: System.Exception: Read error\n\nCommunication failed", Assert.Single(s.Host.Errors));
                        // a language change still relabels the plug-in that has read nothing
                        s.Plugin.cultureChanged();
                        Assert.Equal("Serial number", Text(s.Plugin, "lblSerialNumber"));
                    }
                }
            });
        }

        [Fact]
        public void Export_WritesTalriliaISFileOfTheSerialNumber()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (var s = new Started<TIS>(line, 1, 10, 21000010, "68"))
                {
                    // The export goes into the line's folder; the suggested name joins TALRILIA IS
                    // and the serial number.
                    string file = Path.Combine(line.Dir, "talrilia.txt"), suggested = null;
                    Gui.Modal(() => Gui.Click(s.Plugin, "tsbExport_Click"), f =>
                    {
                        suggested = Gui.All(f).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown).Text;
                        Gui.SaveAs(f, file);
                    });
                    Assert.Equal("TALRILIA IS 21000010.txt", suggested);
                    string[] lines = File.ReadAllLines(file);
                    // Four header lines, a blank line and the column header come first, then the
                    // records; the billing date shows as 31.12 --.
                    Assert.Equal(new[] { "Serial number\t21000010", "M-Bus address\t10", "Manufacturer\tAMT", "Version date\t68", "",
                        "Description\tValue\tUnit", "Baud rate\t2400", "Billing date\t31.12 --" }, lines.Take(8));
                    // The meter reading line carries kWh, the unit the read showed checked.
                    Assert.Contains("Meter reading\t4711\t[kWh]", lines);
                }
            });
        }

        [Fact]
        public void LanguageChange_RelabelsThePlugin()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (var s = new Started<TIS>(line, 1, 10, 21000010, "68"))
                {
                    Assert.Equal("Serial number", Text(s.Plugin, "lblSerialNumber"));
                    foreach (string lang in new[] { "de", "en" })
                    {
                        // Both the culture and the UI culture change before cultureChanged. The
                        // loop ends on English, so the thread is left in it.
                        Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(lang);
                        Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(lang);
                        s.Plugin.cultureChanged();
                        bool de = lang == "de";
                        Assert.Equal(de ? "Seriennummer" : "Serial number", Text(s.Plugin, "lblSerialNumber"));
                        Assert.Equal(de ? "Auslesen" : "Read", Text(s.Plugin, "btnReadOut"));
                        // The selected medium, index 2, is relabeled in the combo box.
                        Assert.Equal(de ? "Elektrizitaet" : "Electricity", Gui.Get<ComboBox>(s.Plugin, "cmbMedium").Text);
                        // The pulse value keeps its dot under German culture too, so the language
                        // change does not re-format it.
                        Assert.Equal("2.5", Text(s.Plugin, "tbxPulseValue"));
                    }
                }
            });
        }
    }
}
