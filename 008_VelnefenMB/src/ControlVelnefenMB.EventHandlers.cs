/*
 * Handles the events of the VelnefenMB plugin control: it records edits in the configuration
 * controls as pending changes, runs immediate device commands, and fills list rows and text boxes
 * with input and output settings. Nearly every edit handler marks the edited control by setting
 * its Tag and enables m_BtnWrite, so changes reach the device later through m_BtnWrite_Click
 * rather than on each edit. Command buttons call m_Device directly (SendCommand, ResetCounter,
 * IncreaseLockLevel, DumpMemory, SetFluidNameHex), and several wrap these calls in try blocks that
 * discard exceptions. F5 re-reads the current tab through DisplayActualTab. Both counter buttons
 * walk the same fixed list of 36 registers and advance a progress dialog one step per register.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using PluginInterface;
using Communication;
using static VelnefenMB.VelnefenMB;
using static VelnefenMB.VelnefenMB.InfoInOut;

namespace VelnefenMB
{
    // Verwendung der Hotkeys
    // F5 für Aktualisieren

    public partial class ControlVelnefenMB : PluginControl
    {
        /// <summary>
        /// Appends six subitems to line for one analog output: the label, the measured quantity
        /// chosen from ausgang.Typ, the current range, the two scaling parameters with their unit,
        /// and an empty last cell. Types outside the seven listed cases show "???" as the quantity.
        /// </summary>
        private void DisplayFunktionAnalog(ref ListViewItem line, FunktionAusgang ausgang, ref System.Collections.Generic.List<uint> werte)
        {
            string str = "";
            string str2 = "";
            line.SubItems.Add(T("Analogausgang"));
            switch (ausgang.Typ)
            {
                case EnumAusgangTyp.Leistung1: str = T("Leistung") + " 1"; str2 = " kW"; break;
                case EnumAusgangTyp.Leistung2: str = T("Leistung") + " 2"; str2 = " kW"; break;
                case EnumAusgangTyp.Durchfluss1: str = T("") + " 1"; str2 = " m3/h"; break;
                case EnumAusgangTyp.Durchfluss2: str = T("") + " 2"; str2 = " m3/h"; break;
                case EnumAusgangTyp.deltaT: str = T("TempDifferenz"); str2 = " K"; break;
                case EnumAusgangTyp.TempKaltseite: str = T("TempKaltseite"); str2 = " °C"; break;
                case EnumAusgangTyp.TempWarmseite: str = T("TempWarmseite"); str2 = " °C"; break;
                default: str = "???"; break;
            }
            // Both parameter cells get the unit from ausgang.Einheit, with a leading space; this
            // assignment replaces whatever unit the switch above set.
            str2 = " " + ausgang.Einheit;
            line.SubItems.Add(str);
            // Inversion selects the range text: true gives "4..20mA", false gives "0..20mA".
            str = ausgang.Inversion ? "4..20mA" : "0..20mA";
            line.SubItems.Add(str);
            // Parameter1 and Parameter2 are held as hex codes and converted by
            // MBus.HexCodeToFloat. The float is formatted with the current culture, so a value of
            // 12.5 with Einheit "kW" shows as "12,5 kW" under a German culture.
            str = MBus.HexCodeToFloat(ausgang.Parameter1).ToString();
            line.SubItems.Add(str + str2);
            str = MBus.HexCodeToFloat(ausgang.Parameter2).ToString();
            line.SubItems.Add(str + str2);
            line.SubItems.Add("");
        }

        /// <summary>
        /// Writes a one-line summary of an input into textbox. The text is rebuilt from scratch on
        /// each call, because the first assignment in either branch replaces the old text.
        /// </summary>
        private void DisplayEingang(ref TextBox textbox, InfoInOut.Input eingang)
        {
            // This compares exact runtime types, so every input that is not exactly ImpulsIn is
            // cast to StromIn in the else branch.
            if (typeof(ImpulsIn) == eingang.GetType())
            {
                // Produces text like "Impuls, <Signal>, Mit Entprellfilter", where the last part
                // uses the translated Mit or Ohne.
                textbox.Text = "Impuls, ";
                textbox.Text += ((ImpulsIn)eingang).Signal.ToString() + ", ";
                textbox.Text += (((ImpulsIn)eingang).Entprellfilter ? T("Mit") : T("Ohne")) + " " + T("Entprellfilter");
            }
            else
            {
                // Produces text like "Strom, 4..20mA, Linear" after translation. A Signal or
                // Kodierung value that matches no case adds nothing for that part.
                textbox.Text = "Strom, ";
                switch (((StromIn)eingang).Signal)
                {
                    case EnumStrom.Typ_0_20mA: textbox.Text += "0..20mA, "; break;
                    case EnumStrom.Typ_4_20mA: textbox.Text += "4..20mA, "; break;
                    case EnumStrom.unbekannt: textbox.Text += T("SignalUnbekannt") + ", "; break;
                }
                switch (((StromIn)eingang).Kodierung)
                {
                    case EnumKodierung.linear: textbox.Text += T("Linear"); break;
                    case EnumKodierung.quadratisch: textbox.Text += T("Quadratisch"); break;
                    case EnumKodierung.unbekannt: textbox.Text += T("KodierungUnbekannt"); break;
                }
            }
        }

        /// <summary>
        /// Enum values outside the four cases leave the text box's previous text unchanged.
        /// </summary>
        private void DisplayAusgang(ref TextBox textbox, EnumAusgang ausgang)
        {
            switch (ausgang)
            {
                case EnumAusgang.Strom: textbox.Text = T("Strom"); break;
                case EnumAusgang.Relais: textbox.Text = T("Relais"); break;
                case EnumAusgang.frei: textbox.Text = T("Frei"); break;
                case EnumAusgang.anderer: textbox.Text = T("Anderer"); break;
            }
        }

        /// <summary>
        /// Write is enabled only when the selected card row has a FunktionAusgang in its Tag whose
        /// Funktion is not Keine.
        /// </summary>
        private void m_LVwKarten_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection slvic = m_LVwKarten.SelectedItems;
            // With no selected row, slvic[0] throws; a Tag of another type makes the cast throw.
            // Both cases land in the catch, which disables Write.
            try { m_BtnWrite.Enabled = (null != slvic) && (null != slvic[0].Tag) && (EnumFunktionAusgang.Keine != ((FunktionAusgang)slvic[0].Tag).Funktion); }
            catch (Exception) { m_BtnWrite.Enabled = false; }
        }

        /// <summary>
        /// A double click on a card row acts like a Write click and passes null for both sender and
        /// event args.
        /// </summary>
        private void m_LVwKarten_DoubleClick(object sender, EventArgs e)
        {
            m_BtnWrite_Click(null, null);
        }

        /// <summary>
        /// The Stichtag pickers use Tag as an edited marker. It is set to true on any change, with
        /// no check that the value really differs.
        /// </summary>
        private void m_DTP_Stichtag1_ValueChanged(object sender, EventArgs e)
        {
            m_DTP_Stichtag1.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_DTP_Stichtag2_ValueChanged(object sender, EventArgs e)
        {
            m_DTP_Stichtag2.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_LVwPeriode_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_LVwPeriode.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_LVwIntegrationszeit_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_LVwIntegrationszeit.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxSetDate_CheckedChanged(object sender, EventArgs e)
        {
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxResetLoggerData_CheckedChanged(object sender, EventArgs e)
        {
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// Unlike most handlers, this stores the Checked state in Tag. Toggling the
        /// Kaltseite/Warmseite pair raises CheckedChanged on both buttons, so the unselected one
        /// ends with Tag false.
        /// </summary>
        private void m_RBtKaltseite_CheckedChanged(object sender, EventArgs e)
        {
            m_RBtKaltseite.Tag = m_RBtKaltseite.Checked;
            m_BtnWrite.Enabled = true;
        }

        private void m_RBtWarmseite_CheckedChanged(object sender, EventArgs e)
        {
            m_RBtWarmseite.Tag = m_RBtWarmseite.Checked;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// This KeyPress handler marks m_NUD_Impulswert1. It fires only for typed characters, so a
        /// change made with the spin arrows or the mouse raises no KeyPress and sets no mark here.
        /// </summary>
        private void m_NUD_Impulswert_KeyPress(object sender, KeyPressEventArgs e)
        {
            m_NUD_Impulswert1.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_NUD_Impulswert2_KeyPress(object sender, KeyPressEventArgs e)
        {
            m_NUD_Impulswert2.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// m_NUD_Primary is marked both here on typing and in m_NUD_Primary_ValueChanged, so a
        /// change made with the spin arrows is also recorded.
        /// </summary>
        private void m_NUD_Primary_KeyPress(object sender, KeyPressEventArgs e)
        {
            m_NUD_Primary.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// The text fields and the sensor type field are marked on every TextChanged, so each typed
        /// character sets the mark again.
        /// </summary>
        private void m_EBxTextFeld1_TextChanged(object sender, EventArgs e)
        {
            m_EBxTextFeld1.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_EBxTextFeld2_TextChanged(object sender, EventArgs e)
        {
            m_EBxTextFeld2.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_EBxGeberTyp_TextChanged(object sender, EventArgs e)
        {
            m_EBxGeberTyp.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// Each decimal-place and unit combo box for energy and volume 1 and 2 has its own marker,
        /// so these settings can be tracked one by one.
        /// </summary>
        private void m_CBxEnergie1Komma_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CBxEnergie1Komma.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxEnergie1Einheit_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CBxEnergie1Einheit.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxVolumen1Komma_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CBxVolumen1Komma.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxVolumen1Einheit_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CBxVolumen1Einheit.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxEnergie2Komma_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CBxEnergie2Komma.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxEnergie2Einheit_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CBxEnergie2Einheit.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxVolumen2Komma_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CBxVolumen2Komma.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxVolumen2Einheit_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CBxVolumen2Einheit.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// The debounce filter check boxes for the two pulse inputs are tracked separately.
        /// </summary>
        private void m_CBxEntprellFilter1_CheckedChanged(object sender, EventArgs e)
        {
            m_CBxEntprellFilter1.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxEntprellFilter2_CheckedChanged(object sender, EventArgs e)
        {
            m_CBxEntprellFilter2.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxBaudrate_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CBxBaudrate.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// Short and Long each mark only themselves. Switching between them raises CheckedChanged
        /// on both, so both end up marked.
        /// </summary>
        private void m_RBtShort_CheckedChanged(object sender, EventArgs e)
        {
            m_RBtShort.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_RBtLong_CheckedChanged(object sender, EventArgs e)
        {
            m_RBtLong.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// Selecting or checking in the export list only enables Write. The list is marked as
        /// edited only in m_TVwExport_AfterCheck and m_CBxMBus_CheckedChanged.
        /// </summary>
        private void m_TVwExport_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_BtnWrite.Enabled = true;
        }

        private void m_TVwExport_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// F5 pressed while the control has focus re-reads the tab currently shown.
        /// </summary>
        private void ControlVelnefenMB_KeyUp(object sender, KeyEventArgs e)
        {
            if (Keys.F5 == e.KeyCode)
            {
                DisplayActualTab();
            }
        }

        /// <summary>
        /// Besides F5, Ctrl+A checks every top-level export node. Each assignment raises
        /// AfterCheck, which then checks that node's children.
        /// </summary>
        private void m_TVwExport_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.F5 == e.KeyCode)
            {
                DisplayActualTab();
            }
            if ((Keys.A == e.KeyCode) && e.Control)
            {
                for (int i = 0; i < m_TVwExport.Nodes.Count; i++)
                {
                    m_TVwExport.Nodes[i].Checked = true;
                }
            }
        }

        /// <summary>
        /// Sends a fixed hex string to the device's fluid name through SetFluidNameHex. Any
        /// exception is discarded, so a failed write shows nothing.
        /// </summary>
        private void m_BtnTest_Click(object sender, EventArgs e)
        {
            try
            {
                m_Device.SetFluidNameHex("4E00FDEF00253533204E206E65676F726669746E41");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Reads a byte range from two hex text boxes, asks for a target file, and has m_Device
        /// write the memory between the two addresses into it.
        /// </summary>
        private void m_BtnDump_Click(object sender, EventArgs e)
        {
            byte from = 0;
            byte to = 0;
            try
            {
                // Spaces are removed by splitting and re-joining, so input like "01 2C" becomes
                // "012C" before parsing.
                string str = m_EBxDumpFrom.Text;
                string[] strA = str.Split(' ');
                str = strA.ToString();
                str = "";
                foreach (string s in strA)
                    str += s;
                // The text is parsed as hex and masked to its low byte. For example, "012C" is
                // 300, and 300 & 0xFF gives 0x2C (44). Empty or non-hex text throws, and from
                // stays 0.
                from = (byte)(int.Parse(str, NumberStyles.AllowHexSpecifier) & 0xFF);
            }
            catch (Exception err)
            {
                // A parse failure is only recorded in m_LastError. The dump then goes ahead with
                // the default address 0.
                m_LastError = "m_BtnDump_Click - From: Parse\t" + err.ToString();
            }
            try
            {
                string str = m_EBxDumpTo.Text;
                string[] strA = str.Split(' ');
                str = strA.ToString();
                str = "";
                foreach (string s in strA)
                    str += s;
                to = (byte)(int.Parse(str, NumberStyles.AllowHexSpecifier) & 0xFF);
            }
            catch (Exception err)
            {
                m_LastError = "m_BtnDump_Click - To: Parse\t" + err.ToString();
            }
            // The dialog suggests Dump.csv. Canceling the dialog skips the whole dump.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = "Dump.csv";
            if (DialogResult.OK == sfd.ShowDialog())
            {
                StreamWriter fs = null;
                string meldung = T("DateiBlockiert");
                string titel = T("Dateifehler");
                // Tries again to open the file for as long as opening fails and the user answers
                // Retry. If the user cancels, fs stays null.
                do
                {
                    try { fs = new StreamWriter(sfd.FileName); }
                    catch (Exception) { }
                }
                while ((null == fs) && (DialogResult.Retry == MessageBox.Show(meldung, titel, MessageBoxButtons.RetryCancel)));
                // The dump button stays disabled while DumpMemory runs. The finally re-enables it
                // and closes the writer whether the dump succeeds or throws.
                try
                {
                    m_BtnDump.Enabled = false;
                    m_Device.DumpMemory(from, to, fs);
                }
                catch (Exception) { }
                finally
                {
                    m_BtnDump.Enabled = true;
                    if (null != fs) { fs.Close(); }
                }
            }
        }

        /// <summary>
        /// Both buttons stay disabled for the length of the synchronous BackupData and RestoreData
        /// calls.
        /// </summary>
        private void m_BtnSichern_Click(object sender, EventArgs e)
        {
            m_BtnSichern.Enabled = false;
            BackupData();
            m_BtnSichern.Enabled = true;
        }

        private void m_BtnLaden_Click(object sender, EventArgs e)
        {
            m_BtnLaden.Enabled = false;
            RestoreData();
            m_BtnLaden.Enabled = true;
        }

        /// <summary>
        /// Pt100 and Pt500 are marked separately, like the other paired radio buttons.
        /// </summary>
        private void m_RBnPt100_CheckedChanged(object sender, EventArgs e)
        {
            m_RBnPt100.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_RBnPt500_CheckedChanged(object sender, EventArgs e)
        {
            m_RBnPt500.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxBeleuchtung_CheckedChanged(object sender, EventArgs e)
        {
            m_CBxBeleuchtung.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// The four NUDs for the cold-side and warm-side temperature ranges each keep their own
        /// edited marker.
        /// </summary>
        private void m_NUD_KaltVon_ValueChanged(object sender, EventArgs e)
        {
            m_NUD_KaltVon.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_NUD_KaltBis_ValueChanged(object sender, EventArgs e)
        {
            m_NUD_KaltBis.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_NUD_WarmVon_ValueChanged(object sender, EventArgs e)
        {
            m_NUD_WarmVon.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_NUD_WarmBis_ValueChanged(object sender, EventArgs e)
        {
            m_NUD_WarmBis.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_NUD_FluidNr_ValueChanged(object sender, EventArgs e)
        {
            m_NUD_FluidNr.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// The date source choice (Windows date or user date) and the user date picker are marked
        /// separately.
        /// </summary>
        private void m_RBnWindowsDatum_CheckedChanged(object sender, EventArgs e)
        {
            m_RBnWindowsDatum.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_RBnBenutzerDatum_CheckedChanged(object sender, EventArgs e)
        {
            m_RBnBenutzerDatum.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_DTP_BenutzerDatum_ValueChanged(object sender, EventArgs e)
        {
            m_DTP_BenutzerDatum.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// Each of the three level radio buttons keeps its own marker.
        /// </summary>
        private void m_RBnLevel0_CheckedChanged(object sender, EventArgs e)
        {
            m_RBnLevel0.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_RBnLevel1_CheckedChanged(object sender, EventArgs e)
        {
            m_RBnLevel1.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_RBnLevel2_CheckedChanged(object sender, EventArgs e)
        {
            m_RBnLevel2.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxBlinken_CheckedChanged(object sender, EventArgs e)
        {
            m_CBxBlinken.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// Raises the lock level on the device right away, without going through Write, and then
        /// redraws the device tab.
        /// </summary>
        private void m_BtnErhoehen_Click(object sender, EventArgs e)
        {
            m_Device.IncreaseLockLevel();
            DisplayTabGeraet();
        }

        /// <summary>
        /// This handler belongs to m_CBxLockLevelTemporaer but marks m_CBxSetLockTemporaer.
        /// </summary>
        private void m_CBxLockLevelTemporaer_CheckedChanged(object sender, EventArgs e)
        {
            m_CBxSetLockTemporaer.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_NUD_Primary_ValueChanged(object sender, EventArgs e)
        {
            m_NUD_Primary.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_CBxSprache_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_CBxSprache.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_NUD_SchleichQ_ValueChanged(object sender, EventArgs e)
        {
            m_NUD_SchleichQ.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_NUD_SchleichT_ValueChanged(object sender, EventArgs e)
        {
            m_NUD_SchleichT.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        private void m_LBxDamping_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_LBxDamping.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// Sets selected on node and, by recursion, on every node below it, depth first.
        /// </summary>
        private void m_TVwExport_SetCheck(TreeNode node, bool selected)
        {
            node.Checked = selected;
            foreach (TreeNode tn in node.Nodes)
            {
                m_TVwExport_SetCheck(tn, selected);
            }
        }
        /// <summary>
        /// Marks the export tree as edited and copies the node's check state to its whole subtree.
        /// Setting Checked in code raises AfterCheck again for each child, so the cascade also runs
        /// through these nested events.
        /// </summary>
        private void m_TVwExport_AfterCheck(object sender, TreeViewEventArgs e)
        {
            m_TVwExport.Tag = true;
            m_BtnWrite.Enabled = true;
            foreach (TreeNode tn in e.Node.Nodes)
            {
                m_TVwExport_SetCheck(tn, e.Node.Checked);
            }
        }

        /// <summary>
        /// Each command button sends a single EnumCmd to the device at once, with no try block and
        /// no step through Write.
        /// </summary>
        private void m_BtnCmd_Spitzenwerte_Click(object sender, EventArgs e)
        {
            m_Device.SendCommand(EnumCmd.Spitzenwerte);
        }

        private void m_BtnCmd_Aufzeichnung_Click(object sender, EventArgs e)
        {
            m_Device.SendCommand(EnumCmd.Aufzeichnung);
        }

        private void m_BtnCmd_LichtAn_Click(object sender, EventArgs e)
        {
            m_Device.SendCommand(EnumCmd.LichtAn);
        }

        private void m_BtnCmd_LichtAus_Click(object sender, EventArgs e)
        {
            m_Device.SendCommand(EnumCmd.LichtAus);
        }

        private void m_BtnCmd_Ereignis_Click(object sender, EventArgs e)
        {
            m_Device.SendCommand(EnumCmd.Ereignis);
        }

        private void m_BtnCmd_Alarm_Click(object sender, EventArgs e)
        {
            m_Device.SendCommand(EnumCmd.Alarm);
        }

        private void m_BtnCmd_Up_Click(object sender, EventArgs e)
        {
            m_Device.SendCommand(EnumCmd.Hoch);
        }

        private void m_BtnCmd_Down_Click(object sender, EventArgs e)
        {
            m_Device.SendCommand(EnumCmd.Runter);
        }

        private void m_BtnCmd_UpDown_Click(object sender, EventArgs e)
        {
            m_Device.SendCommand(EnumCmd.HochRunter);
        }

        private void m_BtnCmd_Enter_Click(object sender, EventArgs e)
        {
            m_Device.SendCommand(EnumCmd.Eingabe);
        }

        /// <summary>
        /// Writes 0 to 36 registers in a fixed order: totals, the two Stichtag sets, power, flow,
        /// the two temperatures, and the HR totals. After each write the progress dialog advances
        /// one step, so the end value of 36 matches the number of calls.
        /// </summary>
        private void m_BtnCmd_Zaehler_Click(object sender, EventArgs e)
        {
            m_BtnCmd_Zaehler.Enabled = false;
            try
            {
                m_Progress = GetProgressBar();
                m_Progress.SubProgressStartValue = 0;
                m_Progress.SubProgressEndValue = 36;
                m_Progress.Show();

                // The writes run one after another. If one throws, the catch ends the sequence and
                // the registers after it keep their old values.
                m_Device.ResetCounter(VelnefenMB.MBusEnergie1, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergiePos, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergie2TwinE, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergieNeg, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergie2DTF, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumen1, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumenPos, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumen2, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumenNeg, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumenDTF, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag1_E1, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag1_E_pos, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag1_E2_TwinE, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag1_E_neg, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag1_E2_DTF, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag2_E1, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag2_E_pos, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag2_E2_TwinE, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag2_E_neg, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag2_E2_DTF, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusLeistung, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusLeistung2, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusDurchfluss, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusDurchfluss2, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVorlauf, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusRuecklauf, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergie1HR, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergiePosHR, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergie2HR, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergieNegHR, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergie2HR_DTF, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumen1HR, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumenPosHR, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumen2HR, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumenNegHR, 0);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumen2HR_DTF, 0);
                m_Progress.SubProgressNextStep();
            }
            catch (Exception) { }
            finally
            {
                // The dialog is closed whether or not every reset succeeded. The button is enabled
                // again after this block in both cases.
                if (null != m_Progress) { m_Progress.Close(); }
            }
            m_BtnCmd_Zaehler.Enabled = true;
        }

        /// <summary>
        /// Reinitializes the plugin with the connection data stored in m_InitializeData and the
        /// current UseFIFO setting. Any exception during this is discarded.
        /// </summary>
        private void m_BtnCBx_FIFO_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Initialize(m_InitializeData.category, m_InitializeData.type, m_InitializeData.COMPort,
                    m_InitializeData.COMSpeed, m_InitializeData.intTimeoutOffset,
                    m_InitializeData.Primary, m_InitializeData.Secondary, m_InitializeData.variant,
                    m_InitializeData.manufacturer, UseFIFO);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Fills the same 36 registers as the zero reset, in the same order, with one random test
        /// value.
        /// </summary>
        private void m_BtnCmd_TestZaehler_Click(object sender, EventArgs e)
        {
            try
            {
                // Next(255) returns 0 to 254, so Test falls in 1 to 255 and is never 0, the value
                // the zero reset writes. For example, Next returning 41 gives 42.
                byte Test = (byte)(1 + new Random().Next(255));

                m_BtnCmd_TestZaehler.Enabled = false;
                m_Progress = GetProgressBar();
                m_Progress.SubProgressStartValue = 0;
                m_Progress.SubProgressEndValue = 36;
                m_Progress.Show();

                m_Device.ResetCounter(VelnefenMB.MBusEnergie1, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergiePos, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergie2TwinE, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergieNeg, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergie2DTF, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumen1, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumenPos, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumen2, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumenNeg, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumenDTF, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag1_E1, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag1_E_pos, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag1_E2_TwinE, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag1_E_neg, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag1_E2_DTF, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag2_E1, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag2_E_pos, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag2_E2_TwinE, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag2_E_neg, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusStichtag2_E2_DTF, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusLeistung, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusLeistung2, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusDurchfluss, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusDurchfluss2, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVorlauf, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusRuecklauf, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergie1HR, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergiePosHR, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergie2HR, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergieNegHR, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusEnergie2HR_DTF, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumen1HR, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumenPosHR, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumen2HR, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumenNegHR, Test);
                m_Progress.SubProgressNextStep();
                m_Device.ResetCounter(VelnefenMB.MBusVolumen2HR_DTF, Test);
                m_Progress.SubProgressNextStep();
                // The button is re-enabled only at the end of the try block, after all 36 writes
                // are done.
                m_BtnCmd_TestZaehler.Enabled = true;
            }
            catch (Exception) { }
            finally
            {
                if (null != m_Progress) { m_Progress.Close(); }
            }
        }

        /// <summary>
        /// The MBus check box marks the export tree, not itself, as edited.
        /// </summary>
        private void m_CBxMBus_CheckedChanged(object sender, EventArgs e)
        {
            m_TVwExport.Tag = true;
            m_BtnWrite.Enabled = true;
        }

        /// <summary>
        /// When ReqUD2_RadioButtonAction is false, the first change only sets the flag and nothing
        /// is written. Each later change calls m_BtnWrite_Click at once, with this radio button as
        /// sender.
        /// </summary>
        private void m_RBnRQUD2Standard_CheckedChanged(object sender, EventArgs e)
        {
            if (ReqUD2_RadioButtonAction)
            {
                m_BtnWrite_Click(m_RBnRQUD2Standard, null);
            }
            else
            {
                ReqUD2_RadioButtonAction = true;
            }
        }
    }
}
