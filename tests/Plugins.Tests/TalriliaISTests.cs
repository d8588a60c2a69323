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
        static string Text(TIS p, string field) { return Gui.Get<Control>(p, field).Text; }
        static void Type(TIS p, string field, string text) { Gui.Get<TextBox>(p, field).Text = text; }
        static bool Checked(TIS p, string field) { return Gui.Get<CheckBox>(p, field).Checked; }
        static int Medium(TIS p) { return Gui.Get<ComboBox>(p, "cmbMedium").SelectedIndex; }

        /// <summary>Requests of the meters since the mark (frame hex).</summary>
        static string[] Since(MeterLine line, int mark) { return Meters.Requests(line).Skip(mark).ToArray(); }

        [Fact]
        public void Initialize_ShowsTheMetersValues()
        {
            Gui.Run(() =>
            {
                using (MeterLine line = new MeterLine())
                using (var s = new Started<TIS>(line, 1, 10, 21000010, "68"))
                {
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal("21000010", Text(s.Plugin, "tbxSerialNumber"));
                    Assert.Equal("Keller Haus 3", Text(s.Plugin, "tbxName").TrimEnd());
                    Assert.Equal("10", Text(s.Plugin, "tbxBusAddress"));
                    Assert.True(Checked(s.Plugin, "ckbBaud2400"));
                    Assert.Equal(2, Medium(s.Plugin));
                    Assert.True(Checked(s.Plugin, "ckbUnitKWH"));
                    Assert.True(Checked(s.Plugin, "ckbDebounceNo"));
                    Assert.Equal("2.5", Text(s.Plugin, "tbxPulseValue"));
                    Assert.Equal("4711", Text(s.Plugin, "tbxMeterReading"));
                    Assert.Equal("4000", Text(s.Plugin, "tbxMeterReadingBillingDate"));
                    Assert.Equal("20", Text(s.Plugin, "tbxFirmwareVersion"));
                    Assert.True(Checked(s.Plugin, "ckbLocNotSet"));
                    DateTime clock = DateTime.ParseExact(Text(s.Plugin, "tbxDateTime"), "dd.MM.yyyy HH:mm", null);
                    Assert.InRange((DateTime.Now - clock).TotalMinutes, -1, 2);
                    DateTime billing = Gui.Get<DateTimePicker>(s.Plugin, "dtpBillingDate").Value;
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
                    Type(s.Plugin, "tbxName", "edited");
                    Type(s.Plugin, "tbxMeterReading", "1");
                    int mark = Meters.Requests(line).Count;
                    Gui.Click(s.Plugin, "btnReadOut_Click");
                    Assert.Empty(s.Host.Errors);
                    Assert.Equal("Keller Haus 3", Text(s.Plugin, "tbxName").TrimEnd());
                    Assert.Equal("4711", Text(s.Plugin, "tbxMeterReading"));
                    string[] sent = Since(line, mark);
                    // REQ_UD2, the nine reads (readout selection + REQ_UD2, or a memory read), then CI 50
                    string[] reads = { "486D", "0F02020001", "086C", "088628", "0F02000A01", "0F02001E20", "0F02000E01", "0803", "4800" };
                    Assert.Equal(16, sent.Length);
                    Assert.StartsWith("10", sent[0]);
                    int at = 1;
                    foreach (string r in reads)
                    {
                        Assert.StartsWith("5110000021FFFFFFFFFFFFFFFF" + r, sent[at].Substring(12));
                        at += r.StartsWith("0F") ? 1 : 2;
                    }
                    Assert.StartsWith("50", sent[at].Substring(12));
                }
            });
        }
    }
}
