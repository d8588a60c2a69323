/*
 * Checks the meter plug-in's tabs one job at a time against the meter the harness opens on COM7.
 * Each test runs its body through Plugin.Run, which builds the plug-in on its own STA thread with
 * primary address 5 by default and connects it. Run also rethrows any failure together with the
 * plug-in's last error and the line log. Controls are reached by private field name and handlers
 * are invoked by name, so a renamed member fails only at run time. Tests that need other meter
 * contents write a changed copy of the meters file with Meters and delete it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using VelnefenMB;
using Xunit;
using Page = VelnefenMB.ControlVelnefenMB.EnumTabPage;

namespace Velnefen.Tests
{
    /// <summary>One test per job of the plug-in's tabs, against the VELNEFEN MB of the meter stand-in.</summary>
    public class JobTests
    {
        /// <summary>
        /// Column 0 is the item's own text; later columns are its subitems.
        /// </summary>
        private static string Cell(ListView v, int row, int col)
        {
            return v.Items[row].SubItems[col].Text;
        }

        /// <summary>A copy of stubs/MeterSim/meters.xml whose VELNEFEN MB has more records (before its own) and memory sets (xml).</summary>
        private static string Meters(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(TestShared.MeterLine.RepoRoot, "stubs/MeterSim/meters.xml"));
            XmlElement meter = (XmlElement)doc.SelectSingleNode("//meter[@kind='Velnefen']");
            XmlDocumentFragment more = doc.CreateDocumentFragment();
            more.InnerXml = xml;
            // Set elements go into the meter's memory element, and every other element is
            // prepended so it comes before the meter's own records. ToList copies the children
            // first, because moving a node out of the fragment changes ChildNodes during the loop.
            foreach (XmlElement e in more.ChildNodes.OfType<XmlElement>().ToList()) if (e.Name == "set") meter["memory"].AppendChild(e); else meter.PrependChild(e);
            // The Guid in the name keeps runs from sharing a file; the caller deletes it.
            string file = Path.Combine(Path.GetTempPath(), "velnefen-meters-" + Guid.NewGuid().ToString("N") + ".xml");
            doc.Save(file);
            return file;
        }

        /// <summary>
        /// The device tab is shown first after connect. Address and fabrication number match the
        /// primary 5 and secondary 20250001 that the harness passes to Initialize. Text fields come
        /// back padded, hence TrimEnd.
        /// </summary>
        [Fact]
        public void DeviceTabReadAfterConnect()
        {
            Plugin.Run(p =>
            {
                Assert.Equal((int)Page.Geraet, p.Get<TabControl>("m_TabCtrlMain").SelectedIndex);
                Assert.Equal("5", p.Get<Label>("m_TxtAdrNr").Text);
                Assert.Equal("20250001", p.Get<Label>("m_TxtFabNr").Text);
                Assert.Equal(5m, p.Get<NumericUpDown>("m_NUD_Primary").Value);
                Assert.Equal("Heizung Haus A", p.Get<TextBox>("m_EBxTextFeld1").Text.TrimEnd());
                Assert.Equal("Standard", p.Get<TextBox>("m_EBxDeviceType").Text);
                Assert.Equal("Wasser", p.Get<TextBox>("m_EBxFluid").Text.Trim());
                Assert.True(p.Get<RadioButton>("m_RBnLevel2").Checked);
            });
        }

        [Fact]
        public void SecondaryAddressingSelectsTheMeter()
        {
            // With address type 1 and primary 0, the meter can only be reached by secondary
            // address, so the log must contain both exact selection frames.
            Plugin.Run(p =>
            {
                Assert.Equal("Heizung Haus A", p.Get<TextBox>("m_EBxTextFeld1").Text.TrimEnd());
                Assert.Equal("20250001", p.Get<Label>("m_TxtFabNr").Text);
                Assert.Contains("FD5201002520B405FFFFFFFF", p.Line.Log);
                Assert.Contains("FD5101002520B405FFFFFFFFFFFF0F02", p.Line.Log);
            }, type: 1, primary: 0);
        }

        [Fact]
        public void AbsentMeterTriesEachBaudRateAndReadsNoFurther()
        {
            // Primary 9 has no meter in the data, so every attempt goes unanswered. The log must
            // show at least 8 sends matching the pattern and no send starting with 68, and the
            // silence must not be reported to the host.
            Plugin.Run(p =>
            {
                // connect: the host's baud rate, then 9600, 300 and 2400; the device tab tries again
                Assert.True(System.Text.RegularExpressions.Regex.Matches(p.Line.Log, "com <- 10[57]B09").Count >= 8);
                // without an answer the device tab reads nothing more
                Assert.DoesNotContain("com <- 68", p.Line.Log);
                Assert.Empty(p.Host.Errors);
            }, primary: 9);
        }

        [Fact]
        public void OverviewReadsMeter()
        {
            Plugin.Run(p =>
            {
                p.Tab(Page.Parameter);
                Assert.Equal("VELNEFEN MB", p.Get<TextBox>("m_TBxTyp").Text);
                Assert.Equal("Heizung Haus A", p.Get<TextBox>("m_TBxKommentar").Text.TrimEnd());
                Assert.Equal("Kaltseite", p.Get<TextBox>("m_TBxEinbauseite").Text);
                // Replace makes the check independent of the culture's decimal separator.
                Assert.Equal("70.5 °C", p.Get<TextBox>("m_TBxTempWarmseite").Text.Replace(',', '.'));
                Assert.Equal("4321 h", p.Get<TextBox>("m_TBxLaufzeit").Text);
                // records 0406 (kWh), 0415 (0.1 m3), 052E (kW)
                Assert.Equal("12345 kWh", p.Get<TextBox>("m_TBxEnergie").Text);
                Assert.Equal("678.9 m3", p.Get<TextBox>("m_TBxVolumen").Text);
                Assert.Equal("12.5 kW", p.Get<TextBox>("m_TBxLeistung").Text);
                Assert.Equal("23", p.Get<TextBox>("m_TBxFW").Text);
            });
        }

        [Fact]
        public void DeviceWriteIsReadBack()
        {
            Plugin.Run(p =>
            {
                // locked (level 2): raising the temporary lock level twice opens the parameters
                Assert.False(p.Get<NumericUpDown>("m_NUD_Impulswert1").Enabled);
                p.Call("m_BtnErhoehen_Click", null, EventArgs.Empty);
                p.Call("m_BtnErhoehen_Click", null, EventArgs.Empty);
                Assert.Equal("0", p.Get<TextBox>("m_TBxLockTemp").Text);
                Assert.True(p.Get<NumericUpDown>("m_NUD_Impulswert1").Enabled);
                p.Get<TextBox>("m_EBxTextFeld1").Text = "Kesselhaus Nord".PadRight(20);
                p.Get<NumericUpDown>("m_NUD_Primary").Value = 7;
                p.Get<ComboBox>("m_CBxBaudrate").SelectedIndex = 2;
                p.Get<NumericUpDown>("m_NUD_Impulswert1").Value = 12.5m;
                p.Call("m_NUD_Impulswert_KeyPress", null, new KeyPressEventArgs('5'));
                p.Write();
                // Write_Geraet reads the tab again from the meter, now at address 7
                Assert.Equal("Kesselhaus Nord", p.Get<TextBox>("m_EBxTextFeld1").Text.TrimEnd());
                Assert.Equal("7", p.Get<Label>("m_TxtAdrNr").Text);
                // Changes stores the old and new primary address for each MeterChanged call, so
                // Single with { 5, 7 } means exactly one change, from 5 to 7.
                Assert.Equal(new[] { 5, 7 }, p.Host.Changes.Single());
                // Replace maps both logged forms to the same string, so the assertion passes
                // whichever one was sent.
                Assert.Contains("107B07", p.Line.Log.Replace("105B07", "107B07"));
                // baud switch (CI BD) to 9600, the port reopened at 9600
                Assert.Contains("07BDFFFFFFFFB405FFFFFFFFFFFF", p.Line.Log);
                Assert.Equal("9600", p.Get<ComboBox>("m_CBxBaudrate").Text);
                Assert.Equal(12.5m, p.Get<NumericUpDown>("m_NUD_Impulswert1").Value);
            });
        }

        [Fact]
        public void OutputsReadAndWrittenThroughOutputFunctionDialog()
        {
            Plugin.Run(p =>
            {
                p.Tab(Page.Karten);
                ListView outputs = p.Get<ListView>("m_LVwKarten");
                Assert.Equal(10, outputs.Items.Count);
                ListViewItem limit = outputs.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "Grenzwert");
                Assert.Equal("50 kW", limit.SubItems[4].Text);
                Assert.Equal("Relais", p.Get<TextBox>("m_TBxAusgang1").Text);

                limit.Selected = true;
                // OnForm must be set up before Write, because the output dialog is modal. Its
                // timer polls every 200 ms for the visible dialog, then sets the parameter to 75
                // and presses write.
                Plugin.OnForm<OutputFunction>(d =>
                {
                    Assert.True(d.Controls.Find("m_RBtnFunktionGrenzwert", true).Cast<RadioButton>().Single().Checked);
                    d.Controls.Find("m_EBxParameter1", true)[0].Text = "75";
                    ((Button)d.Controls.Find("m_BtnSchreiben", true)[0]).PerformClick();
                });
                p.Write();
                // Write_Karten reads the outputs again
                limit = outputs.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "Grenzwert");
                Assert.Equal("75 kW", limit.SubItems[4].Text);
            });
        }

        [Fact]
        public void OutputMirroringInput2Read()
        {
            // output 0 mirrors input 2: its function byte (2400) 58, as SetAusgang writes it
            string data = Meters("<set at=\"2400\" hex=\"58\"/>");
            try
            {
                Plugin.Run(p =>
                {
                    p.Tab(Page.Karten);
                    object output = p.Get<ListView>("m_LVwKarten").Items[0].Tag;
                    Assert.Equal(VelnefenMB.VelnefenMB.EnumFunktionAusgang.Eingang2, ((VelnefenMB.VelnefenMB.FunktionAusgang)output).Funktion);
                }, data: data);
            }
            finally { File.Delete(data); }
        }

        [Fact]
        public void LoggerReadAndSettingsWritten()
        {
            Plugin.Run(p =>
            {
                p.Tab(Page.Aufzeichnung);
                ListView logger = p.Get<ListView>("m_LVwLogger");
                Assert.Equal("30.11.2025", Cell(logger, 0, 0));
                Assert.Equal("10000 kWh", Cell(logger, 0, 1));
                Assert.Equal("20.5 kW", Cell(logger, 0, 4));
                Assert.Equal("31.10.2025", Cell(logger, 1, 0));
                ListView periods = p.Get<ListView>("m_LVwPeriode"), times = p.Get<ListView>("m_LVwIntegrationszeit");
                // Each Tag holds the numeric period or integration time: 1 and 60 as read, then
                // changed to 7 and 15.
                Assert.Equal(1, (int)periods.SelectedItems[0].Tag);
                Assert.Equal(60, (int)times.SelectedItems[0].Tag);

                periods.Items.Cast<ListViewItem>().Single(i => (int)i.Tag == 7).Selected = true;
                times.Items.Cast<ListViewItem>().Single(i => (int)i.Tag == 15).Selected = true;
                p.Get<DateTimePicker>("m_DTP_Stichtag1").Value = new DateTime(DateTime.Today.Year, 9, 30);
                p.Get<RadioButton>("m_RBnBenutzerDatum").Checked = true;
                p.Get<DateTimePicker>("m_DTP_BenutzerDatum").Value = new DateTime(2027, 1, 2, 3, 4, 0);
                p.Get<CheckBox>("m_CBxResetLoggerData").Checked = true;
                p.Write();

                // Write_Aufzeichnung shows the tab again from the meter
                Assert.Equal(7, (int)periods.SelectedItems[0].Tag);
                Assert.Equal(15, (int)times.SelectedItems[0].Tag);
                Assert.Equal(new DateTime(DateTime.Today.Year, 9, 30), p.Get<DateTimePicker>("m_DTP_Stichtag1").Value.Date);
                // Only the tens digit of the minutes is checked, so the meter clock may run up to
                // five minutes past 03:04.
                Assert.StartsWith("02.01.2027 03:0", p.Get<TextBox>("m_EBxDatumMB").Text);
                // With the reset box checked, no logger row may keep any text.
                Assert.DoesNotContain(logger.Items.Cast<ListViewItem>(), i => i.Text.Length > 0);
            });
        }

        [Fact]
        public void ServiceEventsListed()
        {
            Plugin.Run(p =>
            {
                p.Tab(Page.Service);
                ListView events = p.Get<ListView>("m_LVwService");
                Assert.Equal(2, events.Items.Count);
                Assert.Equal("02.03.25 10:15", Cell(events, 0, 0));
                Assert.Equal("Überlauf Energie 1", Cell(events, 0, 1));
                Assert.Equal("Einschalten", Cell(events, 1, 1));
                // shown again: listed once
                p.Tab(Page.Service);
                Assert.Equal(2, events.Items.Count);
            });
        }

        [Fact]
        public void ReqUd2ReadoutSelections()
        {
            Plugin.Run(p =>
            {
                p.Tab(Page.ReqUD2);
                ListView list = p.Get<ListView>("m_LVwStandard");
                Assert.Contains(list.Items.Cast<ListViewItem>(), i => i.SubItems[2].Text == "12345");
                int all = list.Items.Count;

                p.Get<RadioButton>("m_RBnRQUD2Stichtag1").Checked = true;
                // DoEvents lets the radio button's change run before the list is checked. The
                // reference-date view must be smaller than the full readout, contain 31.12.2025
                // and show "1" in column 1 of every row.
                Application.DoEvents();
                Assert.True(list.Items.Count < all);
                Assert.Contains(list.Items.Cast<ListViewItem>(), i => i.SubItems[2].Text == "31.12.2025");
                Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.Equal("1", i.SubItems[1].Text));
                Assert.Contains("0F03006A0", p.Line.Log);
            });
        }

        /// <summary>Exports the first node of the Export tab to a file (the meter's data: data, or stubs/MeterSim/meters.xml) and returns the file's text.</summary>
        private static string Export(string data = null)
        {
            // The file dialog answer is registered before Write opens the dialog. The file is read
            // only after Run returns, when the plug-in thread has ended and the plug-in is
            // disposed.
            string file = Path.Combine(Path.GetTempPath(), "velnefen-export-" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                Plugin.Run(p =>
                {
                    p.Tab(Page.Export);
                    p.Get<TreeView>("m_TVwExport").Nodes[0].Checked = true;
                    Plugin.AnswerFileDialog(file);
                    p.Write();
                }, data: data);
                return File.ReadAllText(file);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void ExportToFile()
        {
            // Fields are tab-separated, and commas are replaced so decimals compare the same under
            // any culture.
            string text = Export();
            Assert.Contains("Energie Eingang 1\t12345 kWh", text.Replace(',', '.'));
            Assert.Contains("Temperatur Vorlauf\t70.5 C", text.Replace(',', '.'));
            Assert.Contains("Aufzeichnung 1\t30.11.2025\t10000 kWh", text.Replace(',', '.'));
        }

        [Fact]
        public void ExportOfPowerInKilowattsAndNegativeEnergyAtTheReferenceDates()
        {
            // the power register in W with decimals; negative energy (VIF 86 3C) at reference date 1 (storage 1) and 2 (storage 2)
            string data = Meters("<record head=\"052B\" value=\"1234.5\"/><record head=\"44863C\" value=\"2222\"/><record head=\"8401863C\" value=\"3333\"/>");
            try
            {
                string text = Export(data);
                // The register holds 1234.5 W; divided by 1000 this gives 1.2345 kW.
                Assert.Contains("Leistung Eingang 1\t1.2345 kW", text.Replace(',', '.'));
                Assert.Contains("Stichtag 1 Energie Neg.\t2222", text);
                Assert.Contains("Stichtag 2 Energie Neg.\t3333", text);
            }
            finally { File.Delete(data); }
        }

        [Fact]
        public void CommandsFrontPanelDisplayAndCounterReset()
        {
            Plugin.Run(p =>
            {
                p.Tab(Page.Cmd);
                p.Call("m_BtnCmd_Up_Click", null, EventArgs.Empty);
                p.Call("m_BtnCmd_LichtAn_Click", null, EventArgs.Empty);
                Assert.Contains("0F19", p.Line.Log);
                // the display light as the plug-in reads it (VelnefenMB.GetAttribute / GetHintergrund)
                object device = p.Get<object>("m_Device");
                Type t = device.GetType();
                const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
                // The static field's value is passed as the attribute argument. For
                // GetHintergrund, Invoke copies the second, by-reference argument back into light,
                // so light[1] holds the light state after the call.
                object[] args = { t.GetField("Hintergrund", all).GetValue(null) };
                Assert.True((bool)t.GetMethod("GetAttribute", all).Invoke(device, args));
                object[] light = { args[0], false };
                Assert.True((bool)t.GetMethod("GetHintergrund", all).Invoke(device, light));
                Assert.True((bool)light[1]);

                // After the counter reset, the energy shown on the overview must start with 0.
                p.Call("m_BtnCmd_Zaehler_Click", null, EventArgs.Empty);
                p.Tab(Page.Parameter);
                Assert.StartsWith("0", p.Get<TextBox>("m_TBxEnergie").Text);
            });
        }

        [Fact]
        public void BackupToFileAndRestore()
        {
            // Two files are used: the first backup, and a second one saved after the restore,
            // which must match the first line for line.
            string file = Path.Combine(Path.GetTempPath(), "velnefen-backup-" + Guid.NewGuid().ToString("N") + ".txt"), again = file + ".2.txt";
            try
            {
                Plugin.Run(p =>
                {
                    p.Tab(Page.Backup);
                    Plugin.AnswerFileDialog(file);
                    p.Call("m_BtnSichern_Click", null, EventArgs.Empty);
                    Assert.Contains("52\t3C\tIntegrationszeit", File.ReadAllLines(file));

                    p.Tab(Page.Aufzeichnung);
                    p.Get<ListView>("m_LVwPeriode").Items.Cast<ListViewItem>().Single(i => (int)i.Tag == 30).Selected = true;
                    p.Get<ListView>("m_LVwIntegrationszeit").Items.Cast<ListViewItem>().Single(i => (int)i.Tag == 120).Selected = true;
                    // The write stores 30 and 120 on the meter. Loading the backup must bring back
                    // 1 and 60, which proves the restore reached the meter.
                    p.Write();
                    Assert.Equal(30, (int)p.Get<ListView>("m_LVwPeriode").SelectedItems[0].Tag);

                    p.Tab(Page.Backup);
                    Plugin.AnswerFileDialog(file);
                    p.Call("m_BtnLaden_Click", null, EventArgs.Empty);
                    p.Tab(Page.Aufzeichnung);
                    Assert.Equal(1, (int)p.Get<ListView>("m_LVwPeriode").SelectedItems[0].Tag);
                    Assert.Equal(60, (int)p.Get<ListView>("m_LVwIntegrationszeit").SelectedItems[0].Tag);

                    // saved again: the same file
                    p.Tab(Page.Backup);
                    Plugin.AnswerFileDialog(again);
                    p.Call("m_BtnSichern_Click", null, EventArgs.Empty);
                    Assert.Equal(File.ReadAllLines(file), File.ReadAllLines(again));
                });
            }
            finally { File.Delete(file); File.Delete(again); }
        }

        [Fact]
        public void LastErrorsShown()
        {
            Plugin.Run(p =>
            {
                // LastError is set directly, and the error tab must show it with the control's
                // name in front.
                p.Control.LastError = "Write_Karten - Ausgänge\tTestfehler";
                p.Tab(Page.Fehler);
                string text = p.Get<TextBox>("m_EBxLastError").Text;
                Assert.Contains("ControlVelnefenMB :", text);
                Assert.Contains("Testfehler", text);
            });
        }

        [Fact]
        public void DebugTabOnlyForDevelopmentAccountsAndItsConversion()
        {
            Plugin.Run(p =>
            {
                // The debug tab exists only when the account name contains "dev". DisplayTabDebug
                // is called directly so the rest of the test works either way.
                bool dev = System.Security.Principal.WindowsIdentity.GetCurrent().Name.Contains("dev");
                Assert.Equal(dev, p.Get<TabControl>("m_TabCtrlMain").TabPages.ContainsKey("m_TabDebug"));
                p.Call("DisplayTabDebug");
                p.Get<ListBox>("m_LBxDataTypes").SelectedIndex = 1;
                // Data type 1 must turn the input bytes into 31 December 2025, compared in the
                // current short date format.
                p.Get<TextBox>("m_EBxDebugInput").Text = "3F 3C";
                p.Write();
                Assert.Equal(new DateTime(2025, 12, 31).ToShortDateString(), p.Get<TextBox>("m_EBxDebugOutput").Text);

                // memory dump of block 24 (the outputs)
                string file = Path.Combine(Path.GetTempPath(), "velnefen-dump-" + Guid.NewGuid().ToString("N") + ".csv");
                try
                {
                    p.Get<TextBox>("m_EBxDumpFrom").Text = "24";
                    p.Get<TextBox>("m_EBxDumpTo").Text = "24";
                    Plugin.AnswerFileDialog(file);
                    p.Call("m_BtnDump_Click", null, EventArgs.Empty);
                    string[] lines = File.ReadAllLines(file).Where(l => l.Length > 0).ToArray();
                    // One block must give 16 non-empty rows.
                    Assert.Equal(16, lines.Length);
                    // 16 bytes a row, highest address left: output 1 (80 = limit, 42480000 = 50.0) and output 0
                    Assert.Equal("00\t24\t00 00 00 00 48 42 80 00 00 00 00 00 00 80 3F 20", lines[0].TrimEnd());
                }
                finally { File.Delete(file); }
            });
        }

        /// <summary>
        /// Block FF is the last one. The 60 s timeout makes a dump that never stops fail, and all
        /// 16 rows must carry FF as their block.
        /// </summary>
        [Fact]
        public void DumpOfTheLastBlockEnds()
        {
            string file = Path.Combine(Path.GetTempPath(), "velnefen-dump-" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                // a dump that does not end fails after a minute
                Plugin.Run(p =>
                {
                    p.Call("DisplayTabDebug");
                    p.Get<TextBox>("m_EBxDumpFrom").Text = "FF";
                    p.Get<TextBox>("m_EBxDumpTo").Text = "FF";
                    Plugin.AnswerFileDialog(file);
                    p.Call("m_BtnDump_Click", null, EventArgs.Empty);
                }, 60000);
                string[] lines = File.ReadAllLines(file).Where(l => l.Length > 0).ToArray();
                Assert.Equal(16, lines.Length);
                Assert.All(lines, l => Assert.Contains("\tFF\t", l));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void DumpButtonEnabledAgainWhenTheFileCannotBeOpened()
        {
            Plugin.Run(p =>
            {
                p.Call("DisplayTabDebug");
                p.Get<TextBox>("m_EBxDumpFrom").Text = "24";
                p.Get<TextBox>("m_EBxDumpTo").Text = "24";
                // a file that can't be created: Cancel on the retry prompt
                Plugin.AnswerFileDialog("/proc/velnefen-dump.csv");
                // Creating a file under /proc fails on Linux, so a message box appears; the timer
                // finds it by type name and sets Cancel, which closes it. The timer is stopped
                // after the call in case no box appeared, and the dump button must be enabled
                // again.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                    if (box != null) { timer.Stop(); box.DialogResult = DialogResult.Cancel; }
                };
                timer.Start();
                p.Call("m_BtnDump_Click", null, EventArgs.Empty);
                timer.Stop();
                Assert.True(p.Get<Button>("m_BtnDump").Enabled);
            });
        }
    }
}
