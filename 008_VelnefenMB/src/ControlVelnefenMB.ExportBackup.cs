/*
 * Moves meter settings and readings between the form, the device and files. Write_Geraet sends
 * each edited control of the device tab to m_Device, then redraws the tab and reports a changed
 * primary address to the host. ExportData walks the checked nodes of the export tree into a list
 * of attributes, reads them from the device in one batch and writes one tab-separated entry per
 * attribute to a chosen file, with a shared column header for multi-record values. BackupData
 * reads a fixed set of configuration attributes and stores their raw payloads, which RestoreData
 * later parses and writes back through the device's hex setters. GetOutputFile and GetInputFile
 * supply the streams and let the user retry when a file cannot be opened.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using static Communication.MBus;
using static VelnefenMB.VelnefenMB;
using Attribute = VelnefenMB.VelnefenMB.Attribute;

namespace VelnefenMB
{
    public partial class ControlVelnefenMB : PluginInterface.PluginControl
    {
        /// <summary>
        /// Writes only the settings whose control Tag is true, one device call per setting, in the
        /// fixed order below. Every Tag is unboxed as bool, so a Tag that is not a boxed bool
        /// throws. Like any device failure, this skips all later settings and ends in the catch,
        /// which shows the exception text and stores it in LastError.
        /// </summary>
        private void Write_Geraet()
        {
            // Set only from SetPrimaerAdresse's result. It decides whether the host is told about
            // an address change after the writes.
            bool AdressenAenderung = false;
            // Captured before any write, so it still holds the old primary address when
            // MeterChanged runs.
            int ursprAdresse = m_Device.PrimaryAddress;
            try
            {
                // Each side button has its own flag. If both are flagged, the warm side is written
                // last and wins.
                if ((bool)m_RBtKaltseite.Tag)
                {
                    m_Device.SetEinbauseite(EnumEinbauseite.Kalt);
                }
                if ((bool)m_RBtWarmseite.Tag)
                {
                    m_Device.SetEinbauseite(EnumEinbauseite.Warm);
                }
                if ((bool)m_NUD_Impulswert1.Tag)
                {
                    m_Device.SetImpulswert1((float)m_NUD_Impulswert1.Value);
                }
                if ((bool)m_NUD_Impulswert2.Tag)
                {
                    m_Device.SetImpulswert2((float)m_NUD_Impulswert2.Value);
                }
                if ((bool)m_NUD_SchleichQ.Tag)
                {
                    m_Device.SetSchleichmengeQ((float)m_NUD_SchleichQ.Value);
                }
                if ((bool)m_NUD_SchleichT.Tag)
                {
                    m_Device.SetSchleichmengeT((float)m_NUD_SchleichT.Value);
                }
                if ((bool)m_NUD_Primary.Tag)
                {
                    // The device's answer marks the address as changed, not the flag alone.
                    AdressenAenderung = m_Device.SetPrimaerAdresse((byte)m_NUD_Primary.Value);
                }
                if ((bool)m_CBxBaudrate.Tag)
                {
                    // Index 0 maps to 300, 1 to 2400 and 2 to 9600 baud. Any other index,
                    // including -1 for no selection, keeps the 2400 default.
                    EnumBaudRate baud = EnumBaudRate.Baud2400;
                    switch (m_CBxBaudrate.SelectedIndex)
                    {
                        case 0: baud = EnumBaudRate.Baud300; break;
                        case 1: baud = EnumBaudRate.Baud2400; break;
                        case 2: baud = EnumBaudRate.Baud9600; break;
                    }
                    m_Device.SetBaudRate(baud);
                }
                // Both text boxes go to the device as one string, so a change in either one
                // rewrites both halves.
                if ((bool)m_EBxTextFeld1.Tag  ||  (bool)m_EBxTextFeld2.Tag)
                {
                    // PadRight only lengthens the text: 'ABC' becomes 'ABC' plus 17 spaces, while
                    // a text of more than 20 characters stays as it is. The padded text is also
                    // written back into the box.
                    m_EBxTextFeld1.Text = m_EBxTextFeld1.Text.PadRight(20, ' ');
                    m_EBxTextFeld2.Text = m_EBxTextFeld2.Text.PadRight(20, ' ');
                    m_Device.SetTextFeld(m_EBxTextFeld1.Text + m_EBxTextFeld2.Text);
                }
                if ((bool)m_EBxGeberTyp.Tag)
                {
                    // Padded to 20 characters like the text fields, and the box keeps the padded
                    // text.
                    m_EBxGeberTyp.Text = m_EBxGeberTyp.Text.PadRight(20, ' ');
                    m_Device.SetGeberTyp(m_EBxGeberTyp.Text);
                }
                if ((bool)m_CBxEnergie1Komma.Tag  ||  (bool)m_CBxEnergie1Einheit.Tag)
                {
                    // The unit comes from the DataItem stored at the selected entry of the unit
                    // box, and the decimal places come from the selected index of the comma box. A
                    // change in either box resends both. A SelectedIndex of -1 makes the Items
                    // lookup throw.
                    m_Device.SetEinheit(VelnefenMB.Energie1Format,
                        (EnumEinheit)((DataItem)m_CBxEnergie1Einheit.Items[m_CBxEnergie1Einheit.SelectedIndex]).Data,
                        (byte)m_CBxEnergie1Komma.SelectedIndex);
                }
                if ((bool)m_CBxVolumen1Komma.Tag  ||  (bool)m_CBxVolumen1Einheit.Tag)
                {
                    m_Device.SetEinheit(VelnefenMB.Volumen1Format,
                        (EnumEinheit)((DataItem)m_CBxVolumen1Einheit.Items[m_CBxVolumen1Einheit.SelectedIndex]).Data,
                        (byte)m_CBxVolumen1Komma.SelectedIndex);
                }
                // The same pattern applies to the second energy and volume registers.
                if ((bool)m_CBxEnergie2Komma.Tag  ||  (bool)m_CBxEnergie2Einheit.Tag)
                {
                    m_Device.SetEinheit(VelnefenMB.Energie2Format,
                        (EnumEinheit)((DataItem)m_CBxEnergie2Einheit.Items[m_CBxEnergie2Einheit.SelectedIndex]).Data,
                        (byte)m_CBxEnergie2Komma.SelectedIndex);
                }
                if ((bool)m_CBxVolumen2Komma.Tag  ||  (bool)m_CBxVolumen2Einheit.Tag)
                {
                    m_Device.SetEinheit(VelnefenMB.Volumen2Format,
                        (EnumEinheit)((DataItem)m_CBxVolumen2Einheit.Items[m_CBxVolumen2Einheit.SelectedIndex]).Data,
                        (byte)m_CBxVolumen2Komma.SelectedIndex);
                }
                if ((bool)m_RBtShort.Tag  ||  (bool)m_RBtLong.Tag)
                {
                    // Passes true when the short telegram button is checked. A flag on either
                    // button triggers the write.
                    m_Device.ConfigureTelegram(m_RBtShort.Checked);
                }
                if ((bool)m_CBxEntprellFilter1.Tag  ||  (bool)m_CBxEntprellFilter2.Tag)
                {
                    // The checkboxes are inverted before the call, so a checked box passes false.
                    // RestoreData inverts the decoded flags in the same way.
                    m_Device.SetNamurFilter(!m_CBxEntprellFilter1.Checked, !m_CBxEntprellFilter2.Checked);
                }
                if ((bool)m_NUD_KaltVon.Tag)
                {
                    // Each temperature bound is sent with its own attribute and with the control's
                    // decimal value unchanged.
                    m_Device.SetTempBereich(VelnefenMB.TempKaltseiteVon, m_NUD_KaltVon.Value);
                }
                if ((bool)m_NUD_KaltBis.Tag)
                {
                    m_Device.SetTempBereich(VelnefenMB.TempKaltseiteBis, m_NUD_KaltBis.Value);
                }
                if ((bool)m_NUD_WarmVon.Tag)
                {
                    m_Device.SetTempBereich(VelnefenMB.TempWarmseiteVon, m_NUD_WarmVon.Value);
                }
                if ((bool)m_NUD_WarmBis.Tag)
                {
                    m_Device.SetTempBereich(VelnefenMB.TempWarmseiteBis, m_NUD_WarmBis.Value);
                }
                if ((bool)m_RBnPt100.Tag  ||  (bool)m_RBnPt500.Tag)
                {
                    // Passes true when the Pt100 button is checked. A flag on either button sends
                    // the current choice.
                    m_Device.SetTempFuehler(m_RBnPt100.Checked);
                }
                if ((bool)m_CBxBeleuchtung.Tag)
                {
                    m_Device.SetHintergrund(m_CBxBeleuchtung.Checked ? EnumHintergrund.LichtEin : EnumHintergrund.LichtAus);
                }
                if ((bool)m_NUD_FluidNr.Tag)
                {
                    m_Device.SetWaermetraeger((byte)m_NUD_FluidNr.Value);
                }
                // Any of the five flags resends the whole lock setting. The checked level button
                // picks the level, and the blink and temporary boxes are sent with it. If no level
                // button is checked, nothing is sent.
                if ((bool)m_RBnLevel0.Tag  ||  (bool)m_RBnLevel1.Tag  ||  (bool)m_RBnLevel2.Tag  ||  (bool)m_CBxBlinken.Tag  ||  (bool)m_CBxSetLockTemporaer.Tag)
                {
                    if (m_RBnLevel0.Checked)
                        m_Device.SetLockLevel(EnumLockLevel.LockLevel0, m_CBxBlinken.Checked, m_CBxSetLockTemporaer.Checked);
                    if (m_RBnLevel1.Checked)
                        m_Device.SetLockLevel(EnumLockLevel.LockLevel1, m_CBxBlinken.Checked, m_CBxSetLockTemporaer.Checked);
                    if (m_RBnLevel2.Checked)
                        m_Device.SetLockLevel(EnumLockLevel.LockLevel2, m_CBxBlinken.Checked, m_CBxSetLockTemporaer.Checked);
                }
                if ((bool)m_CBxSprache.Tag)
                {
                    // The language is sent as the raw selected index of the box.
                    m_Device.SetSprache(m_CBxSprache.SelectedIndex);
                }
            }
            catch (Exception err)
            {
                // err.ToString() includes the stack trace, which is shown in the debug box and
                // kept in LastError.
                m_EBxDebugOutput.Text = err.ToString();
                LastError = "Write_Geraet - Geräte-Parameter\t" + err.ToString();
            }
            // Runs after success and after failure alike.
            DisplayTabGeraet();
            if (AdressenAenderung)
            {
                // The old and new identities differ only in the primary address, because all other
                // arguments are read from m_Device after the write for both sides. This runs even
                // if a later write failed, as long as the address change itself reported success.
                Host.MeterChanged(ursprAdresse, m_Device.SecondaryAddress, m_Device.Manufacturer, m_Device.Variant, m_Device.PrimaryAddress, m_Device.SecondaryAddress, m_Device.Manufacturer, m_Device.Variant);
            }
        }

        /// <summary>
        /// Collects the attributes of the checked nodes in this subtree into read, parent before
        /// children. A node with a null Tag, or an unchecked node, is skipped itself, but its
        /// children are still visited. For an energy or volume value, the matching format attribute
        /// is added first, and only once, so the batch read fetches it and the writer can find it
        /// later with IndexOf. An exception is stored in LastError and ends only the current
        /// subtree; the caller's loop goes on with the siblings.
        /// </summary>
        private void ExportData(ref List<Attribute> read, TreeNode node)
        {
            try
            {
                if (node != null  &&  node.Tag != null  &&  node.Checked)
                {
                    bool setAttr = false;
                    // Tag is cast to Attribute, so a non-null Tag of any other type throws into
                    // the catch below.
                    switch (((Attribute)node.Tag).Id)
                    {
                        case AttributeId.Energie1:
                        case AttributeId.EnergiePos:
                        case AttributeId.Energie1HR:
                        case AttributeId.Energie1PosHR:
                            // Example: checking Energie1 and then Energie1HR gives read =
                            // [Energie1Format, Energie1, Energie1HR], because the second Contains
                            // test finds the format already present.
                            if (false == read.Contains(VelnefenMB.Energie1Format)) { read.Add(VelnefenMB.Energie1Format); }
                            setAttr = true;
                            break;
                        case AttributeId.Energie2:
                        case AttributeId.EnergieNeg:
                        case AttributeId.Energie2_DTF:
                        case AttributeId.Energie2HR:
                        case AttributeId.Energie2NegHR:
                        case AttributeId.Energie2HR_DTF:
                            if (false == read.Contains(VelnefenMB.Energie2Format)) { read.Add(VelnefenMB.Energie2Format); }
                            setAttr = true;
                            break;
                        case AttributeId.Volumen1:
                        case AttributeId.VolumenPos:
                        case AttributeId.Volumen1HR:
                        case AttributeId.Volumen1PosHR:
                            if (false == read.Contains(VelnefenMB.Volumen1Format)) { read.Add(VelnefenMB.Volumen1Format); }
                            setAttr = true;
                            break;
                        case AttributeId.Volumen2:
                        case AttributeId.VolumenNeg:
                        case AttributeId.Volumen2_DTF:
                        case AttributeId.Volumen2HR:
                        case AttributeId.Volumen2NegHR:
                        case AttributeId.Volumen2HR_DTF:
                            if (false == read.Contains(VelnefenMB.Volumen2Format)) { read.Add(VelnefenMB.Volumen2Format); }
                            setAttr = true;
                            break;
                        default:
                            // The four version attributes are left out of the export even when
                            // their nodes are checked. Every other id is exported as it is.
                            if (((Attribute)node.Tag).Id != AttributeId.HardwareVersionNr
                            &&  ((Attribute)node.Tag).Id != AttributeId.SoftwareVersionNr
                            &&  ((Attribute)node.Tag).Id != AttributeId.FirmwareVersionMin
                            &&  ((Attribute)node.Tag).Id != AttributeId.FirmwareVersionMaj)
                            {
                                setAttr = true;
                            }
                            break;
                    }
                    if (setAttr)
                    {
                        read.Add((Attribute)node.Tag);
                    }

                }
                // Recursion visits the children of every node it reaches, whether or not that node
                // is checked.
                foreach (TreeNode subnode in node.Nodes)
                {
                    ExportData(ref read, subnode);
                }
            }
            catch (Exception err)
            {
                LastError = err.ToString();
            }
        }

        /// <summary>
        /// Exports the checked tree items to a text file chosen by the user. The steps are: pick
        /// the file, gather the attributes, read them all from the device behind a progress bar,
        /// then format and write one entry per attribute. Formatting runs even when the device read
        /// fell short, using whatever the attributes then hold. A failure on one attribute is
        /// stored in LastError, and the loop goes on with the next.
        /// </summary>
        private void ExportData()
        {
            StreamWriter s = null;
            List<Attribute> read;
            int i = -1;

            string msgBlockiert = T("DateiBlockiert");
            string msgFehler = T("Dateifehler");

            // The proposed name includes the secondary address; for example, 12345678 gives
            // VelnefenMB_12345678.csv. A null stream means the user gave up, and the method ends
            // before any device traffic.
            if ( null == (s = GetOutputFile(string.Format("VelnefenMB_{0}.csv", m_Device.SecondaryAddress),
                "csv files (*.csv)|*.csv|txt files (*.txt)|*.txt|All files (*.*)|*.*")))
                return;
            read = new List<Attribute>();
            try
            {
                // Top-level nodes are walked in tree order, so the file follows the order of the
                // tree.
                foreach (TreeNode node in m_TVwExport.Nodes)
                {
                    ExportData(ref read, node);
                }
                m_Progress = GetProgressBar();
                m_Progress.SubProgressStartValue = 0;
                // The progress range is the number of attributes to read, with the added format
                // attributes included.
                m_Progress.SubProgressEndValue = read.Count;
                m_Progress.Show();
                // The result of GetAttributes is compared with the list length. A smaller value
                // means part of the batch was not read, and the bus state text is then shown in a
                // message box. Both sides are widened to ulong for the comparison.
                if ((ulong)m_Device.GetAttributes(ref read, new ProgressTickEvent(ProgressTick)) < (ulong)read.Count)
                {
                    string errOutput = "";
                    m_Device.GetMBusState(ref errOutput);
                    System.Windows.Forms.MessageBox.Show(errOutput, "MBus");
                }
            }
            catch (Exception err)
            {
                LastError = "ExportData - Get Attributes\t" + err.ToString();
            }
            finally
            {
                // The progress window is closed even when reading threw.
                if (null != m_Progress && null != m_Progress)
                    m_Progress.Close();
            }

            // Called after the read, whatever its outcome, and before any entry is formatted.
            UpdateAddresses();
            string line = "";
            string header = "";
            foreach (Attribute attr in read)
            {
                try
                {
                    // With the MBus box checked, each entry starts with an extra line break
                    // followed by the numeric id and a tab. For example, id 7 gives '\n7\t' before
                    // the description.
                    line = m_CBxMBus.Checked ? '\n' + ((int)attr.Id).ToString() + '\t' : "";
                    line += Attribute.Bezeichnung(attr);
                    line += '\t';
                    switch (attr.Id)
                    {
                        case AttributeId.Einbauseite:
                            // Einbauseite and Waermetraeger are written from the device object's
                            // getters, not from attr. Any value outside the two known cases prints
                            // '???'.
                            switch (m_Device.GetEinbauseite())
                            {
                                case EnumEinbauseite.Kalt: line += T("Kaltseite"); break;
                                case EnumEinbauseite.Warm: line += T("Warmseite"); break;
                                default: line += "???"; break;
                            }
                            break;
                        case AttributeId.Waermetraeger:
                            switch (m_Device.GetWaermetraeger())
                            {
                                case EnumWaermetraeger.Wasser: line += T("Wasser"); break;
                                case EnumWaermetraeger.Glykol: line += T("Glykol"); break;
                                default: line += "???"; break;
                            }
                            break;
                        case AttributeId.NamurFilter:
                            bool ent1 = false, ent2 = false;
                            // Nothing follows the tab if GetNamurFilter returns false. On success
                            // the text reads, for example, 'Eingang 1: Ja, Eingang 2: Nein' in
                            // translated words.
                            if (m_Device.GetNamurFilter(attr, ref ent1, ref ent2))
                            {
                                line += T("Eingang");
                                line += " 1: ";
                                line += ent1 ? T("Ja") : T("Nein");
                                line += ", ";
                                line += T("Eingang");
                                line += " 2: ";
                                line += ent2 ? T("Ja") : T("Nein");
                            }
                            break;

                        case AttributeId.AlarmMaske:
                            {
                                short asm = 0;

                                // The raw data goes two tabs after the description. The decoded
                                // bits follow, each on its own indented line.
                                line += "\t\t" + attr.Data.RawData;
                                if (attr.Data != null  &&  attr.Data.Value != null  &&  0 < attr.Data.Value.Length)
                                {
                                    // Value is parsed as a decimal short. The loop reads bit 0 to
                                    // bit 15 by testing the low bit and shifting right, so bit i
                                    // is named by AlarmBezeichnung(i). A cleared bit writes the
                                    // EinTab text and a set bit the AusTab text, with any literal
                                    // '\t' in the translation turned into a real tab. Example: 5
                                    // (binary 101) marks alarms 0 and 2 with AusTab and all the
                                    // rest with EinTab.
                                    asm = short.Parse(attr.Data.Value);
                                    for (i = 0; i < 16; i++)
                                    {
                                        line += "\n\t";
                                        line += ((1 != (asm & 0x0001)) ? T("EinTab") : T("AusTab")).Replace("\\t", "\t");
                                        line += VelnefenMB.AlarmBezeichnung(i);
                                        asm >>= 1;
                                    }
                                }
                            }
                            break;
                        case AttributeId.AlarmBytes:
                            {
                                short almsg = 0;

                                line += "\t\t" + attr.Data.RawData;
                                if (attr.Data != null  &&  attr.Data.Value != null  &&  0 < attr.Data.Value.Length)
                                {
                                    // Uses the same bit walk as the alarm mask, but here a set bit
                                    // writes the AlarmTab text and a cleared bit writes '---' and
                                    // a tab. For example, 2 flags only alarm 1.
                                    almsg = short.Parse(attr.Data.Value);
                                    for (i = 0; i < 16; i++)
                                    {
                                        line += "\n\t";
                                        line += ((almsg & 0x0001) != 0) ? T("AlarmTab") : "---" + '\t';
                                        line += VelnefenMB.AlarmBezeichnung(i);
                                        almsg >>= 1;
                                    }
                                }
                            }
                            break;
                        case AttributeId.Energie1:
                        case AttributeId.EnergiePos:
                            // The tree walk added the format attribute to read, so IndexOf finds
                            // its result from the same batch and ChangeUnit scales the value with
                            // it. If the format is missing, only the description and the tab are
                            // written.
                            i = read.IndexOf(VelnefenMB.Energie1Format);
                            if (0 <= i)
                            {
                                line += VelnefenMB.ChangeUnit(attr, read[i]);
                            }
                            break;

                        case AttributeId.Energie2:
                        case AttributeId.EnergieNeg:
                        case AttributeId.Energie2_DTF:
                            i = read.IndexOf(VelnefenMB.Energie2Format);
                            if (0 <= i)
                            {
                                line += VelnefenMB.ChangeUnit(attr, read[i]);
                            }
                            break;

                        case AttributeId.Volumen1:
                        case AttributeId.VolumenPos:
                            i = read.IndexOf(VelnefenMB.Volumen1Format);
                            if (0 <= i)
                            {
                                line += VelnefenMB.ChangeUnit(attr, read[i]);
                            }
                            break;

                        case AttributeId.Volumen2:
                        case AttributeId.VolumenNeg:
                        case AttributeId.Volumen2_DTF:
                            i = read.IndexOf(VelnefenMB.Volumen2Format);
                            if (0 <= i)
                            {
                                line += VelnefenMB.ChangeUnit(attr, read[i]);
                            }
                            break;

                        case AttributeId.Leistung:
                        case AttributeId.Leistung2:
                            // ChangeUnit gets the first record's value and description together
                            // with the target unit, which is kW here and m3/h for flow.
                            line += VelnefenMB.ChangeUnit(attr.DataList[0].Value, attr.DataList[0].Description, "kW");
                            break;
                        case AttributeId.Durchfluss:
                        case AttributeId.Durchfluss2:
                            line += VelnefenMB.ChangeUnit(attr.DataList[0].Value, attr.DataList[0].Description, "m3/h");
                            break;

                        case AttributeId.TemperaturVorlauf:
                        case AttributeId.TemperaturVorlaufSpitze:
                        case AttributeId.TemperaturRuecklauf:
                        case AttributeId.TemperaturRuecklaufSpitze:
                        case AttributeId.TemperaturDifferenz:
                        case AttributeId.TemperaturDifferenzSpitze:
                        case AttributeId.Energie1HR:
                        case AttributeId.Energie1PosHR:
                        case AttributeId.Volumen1HR:
                        case AttributeId.Volumen1PosHR:
                        case AttributeId.Energie2HR:
                        case AttributeId.Energie2NegHR:
                        case AttributeId.Energie2HR_DTF:
                        case AttributeId.Volumen2HR:
                        case AttributeId.Volumen2NegHR:
                        case AttributeId.Volumen2HR_DTF:
                            // Temperatures and the HR counters print the attribute value, a space
                            // and the unit, with no conversion.
                            line += attr.Value + ' ' + attr.Data.Unit;
                            break;

                        case AttributeId.LoggerPeriode:
                            // The data value is parsed as an unsigned integer and turned into text
                            // by PeriodeAufzeichnung. A non-numeric value throws, and the catch
                            // below skips this attribute.
                            line += PeriodeAufzeichnung(uint.Parse(attr.Data.Value));
                            break;

                        case AttributeId.Integrationszeit:
                            line += IntegrationsZeit(uint.Parse(attr.Data.Value));
                            break;
                        case AttributeId.LockLevel:
                            {
                                byte lc = 99;
                                bool bl = false;

                                // Only the level is printed. lc starts at 99, so 99 is printed if
                                // GetLocklevel leaves it untouched.
                                m_Device.GetLocklevel(attr, ref lc, ref bl);
                                line += lc.ToString();
                            }
                            break;
                        default:
                            if (null != attr.DataList  &&  0 < attr.DataList.Count  &&  DataType.NoData != attr.DataList[0].Type)
                            {
                                line += attr.Value;
                            }
                            else
                            {
                                line = "\t???" + '\t' + '\t' + attr.DataList[0].Type.ToString() + '\t' + attr.DataList[0].Unit + '\t' + attr.DataList[0].Description;
                            }
                            break;
                    }

                    // A multi-record attribute, such as a due-date or logger entry, is spread over
                    // fixed columns in this order: energy in kWh, volume in m3, time, power in
                    // kW, a second time, then flow in m3/h.
                    if (null != attr.DataList  &&  0 < attr.DataList.Count  &&  DataType.NoData != attr.DataList[0].Type)
                    {
                        // A single-record attribute goes out as one line. When the MBus box is
                        // checked, the cooked and raw MBus data follow on their own lines.
                        if (attr.DataList.Count > 1)
                        {
                            string tmp = "";
                            string intDig = "";
                            string decDig = "";
                            bool Konvertierbar = false;
                            // The header is built only while it is still empty, so it comes from
                            // the first multi-record attribute in the list and is written once.
                            bool writeHead = 0 == header.Length;
                            i = 0;
                            if (writeHead)
                            {
                                // The first record's unit opens the header. Index 0 itself never
                                // becomes a column in either branch, and i moves to 1.
                                header = string.Format("\t{0}", attr.DataList[i++].Unit);
                            }
                            else
                            {
                                i++;
                            }
                            // Record 1 becomes the energy column in kWh if GetDigits reports that
                            // it can be converted. Otherwise the cell holds LastStaticError.
                            if (i < attr.DataList.Count)
                            {
                                VelnefenMB.GetDigits(attr.DataList[i].Value, attr.DataList[i].Description, ref intDig, ref decDig, ref Konvertierbar);
                                if (Konvertierbar)
                                {
                                    tmp = VelnefenMB.ChangeUnit(attr.DataList[i].Value, attr.DataList[i].Description, "kWh");
                                }
                                else
                                {
                                    tmp = VelnefenMB.LastStaticError;
                                }
                                line += '\t' + tmp;
                                if (writeHead)
                                {
                                    header += '\t' + attr.DataList[i].Description;
                                }
                            }

                            // Records 2 and 3 are read without a count check, so a list of two or
                            // three records throws here; the catch below stores the error and the
                            // entry is not written. Record 2 is converted to m3, and record 3 is
                            // decoded as a time of day.
                            i++;
                            tmp = VelnefenMB.ChangeUnit(attr.DataList[i].Value, attr.DataList[2].Description, "m3");
                            line += '\t' + tmp;
                            if (writeHead)
                            {
                                header += '\t' + attr.DataList[i].Description;
                            }

                            i++;
                            tmp = DecodeTimeOfDay(attr.DataList[i].Value);
                            line += '\t' + tmp;
                            if (writeHead)
                            {
                                header += '\t' + attr.DataList[i].Description;
                            }

                            // Record 4 is the power column in kW, converted the same way as the
                            // energy column. With only four records, the column is left out of
                            // both the row and the header.
                            i++;
                            if (i < attr.DataList.Count)
                            {
                                VelnefenMB.GetDigits(attr.DataList[i].Value, attr.DataList[i].Description, ref intDig, ref decDig, ref Konvertierbar);
                                if (Konvertierbar)
                                {
                                    tmp = VelnefenMB.ChangeUnit(attr.DataList[i].Value, attr.DataList[i].Description, "kW");
                                }
                                else
                                {
                                    tmp = VelnefenMB.LastStaticError;
                                }
                                line += '\t' + tmp;
                                if (writeHead)
                                {
                                    header += '\t' + attr.DataList[i].Description;
                                }
                            }
                            i++;
                            // The value and the header column are both guarded by the count check,
                            // so a short list leaves both columns empty.
                            tmp = (i < attr.DataList.Count) ? DecodeTimeOfDay(attr.DataList[i].Value) : "";
                            line += '\t' + tmp;
                            if (writeHead)
                            {
                                header += '\t' + ((i < attr.DataList.Count) ? attr.DataList[i].Description : "");
                            }

                            // Record 6 is the flow column in m3/h and is added only when it
                            // exists. No empty cell stands in for it. A full seven-record row
                            // therefore adds kWh, m3, time, kW, time and m3/h cells after the
                            // value.
                            i++;
                            if (i < attr.DataList.Count)
                            {
                                VelnefenMB.GetDigits(attr.DataList[i].Value, attr.DataList[i].Description, ref intDig, ref decDig, ref Konvertierbar);
                                if (Konvertierbar)
                                {
                                    tmp = VelnefenMB.ChangeUnit(attr.DataList[i].Value, attr.DataList[i].Description, "m3/h");
                                }
                                else
                                {
                                    tmp = VelnefenMB.LastStaticError;
                                }
                                line += '\t' + tmp;
                                if (writeHead)
                                {
                                    header += '\t' + attr.DataList[i].Description;
                                }
                            }
                            if (writeHead)
                            {
                                // Removes each bracketed part from the header. Every pass cuts
                                // from the first '[' through the first ']'. Example:
                                // '\tkWh\tEnergie [kWh]\tZeit' becomes '\tkWh\tEnergie \tZeit'.
                                i = header.IndexOf('[');
                                while (0 <= i)
                                {
                                    int j = header.IndexOf(']') + 1;
                                    if (0 < j)
                                    {
                                        header = header.Substring(0, i) + ((j < header.Length) ? header.Substring(j, header.Length - j) : "");
                                    }
                                    i = header.IndexOf('[');
                                }
                                // For the attribute that supplied the header, the header comes
                                // first, then its row, then the MBus data when the box is checked.
                                s.WriteLine(header);

                                s.WriteLine(line);
                                if (m_CBxMBus.Checked)
                                {
                                    s.WriteLine('\t' + attr.CoockedData);
                                    s.WriteLine('\t' + attr.MBusData);
                                }
                            }
                            else
                            {
                                // Rows after the header are written alone, without the MBus data
                                // lines.
                                s.WriteLine(line);
                            }
                        }
                        else
                        {
                            s.WriteLine(line);
                            if (m_CBxMBus.Checked)
                            {
                                s.WriteLine('\t' + attr.CoockedData);
                                s.WriteLine('\t' + attr.MBusData);
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    LastError = "ExportData - Write to File\t" + err.ToString();
                }
            }
            // The file is closed once every attribute has been handled.
            s.Close();
        }

        /// <summary>
        /// Reads a fixed list of 22 configuration attributes and writes their raw payloads to a
        /// text file. The file is filled only if every attribute was read. Otherwise the bus state
        /// or the error is shown, and the file is closed with nothing written to it. Each line is
        /// id, tab, payload, tab, description, which is the layout RestoreData parses.
        /// </summary>
        private void BackupData()
        {
            StreamWriter s = null;
            int i = -1;
            List<Attribute> read;
            bool readOk = false;

            // The proposed name follows the export pattern with a Backup part and the secondary
            // address. Cancelling ends the method before any device access.
            if (null == (s = GetOutputFile(string.Format("VelnefenMB_Backup_{0}.txt", m_Device.SecondaryAddress),
                "txt files (*.txt)|*.txt|All files (*.*)|*.*")))
                return;

            read = new List<Attribute>();
            try
            {
                // The list order sets the line order in the backup file, and so the order in which
                // RestoreData writes the values back.
                read.Add(VelnefenMB.Ausgang01Data);
                read.Add(VelnefenMB.Ausgang23Data);
                read.Add(VelnefenMB.Ausgang45Data);
                read.Add(VelnefenMB.Ausgang67Data);
                read.Add(VelnefenMB.Ausgang89Data);

                read.Add(VelnefenMB.PrimaerAdresse);
                read.Add(VelnefenMB.SekundaerAdresse);
                read.Add(VelnefenMB.TextFeld);

                read.Add(VelnefenMB.Medium);
                read.Add(VelnefenMB.KonfigurationByte1);

                read.Add(VelnefenMB.WaermetraegerNr);
                read.Add(VelnefenMB.FluidName);
                read.Add(VelnefenMB.Impulswert1);
                read.Add(VelnefenMB.Impulswert2);
                read.Add(VelnefenMB.SchleichmengeQ);
                read.Add(VelnefenMB.SchleichmengeT);
                read.Add(VelnefenMB.LoggerPeriode);
                read.Add(VelnefenMB.Integrationszeit);
                read.Add(VelnefenMB.NamurFilter);
                read.Add(VelnefenMB.Stichtag1);
                read.Add(VelnefenMB.Stichtag2);
                read.Add(VelnefenMB.GeberTyp);

                m_Device.GetFunktionAusgang();
                m_Progress = GetProgressBar();
                m_Progress.SubProgressStartValue = 0;
                m_Progress.SubProgressEndValue = read.Count;
                m_Progress.Show();
                // readOk becomes true only when the result reaches the list length. A short read
                // shows the bus state and leaves readOk false.
                if ((ulong)m_Device.GetAttributes(ref read, new ProgressTickEvent(ProgressTick)) < (ulong)read.Count)
                {
                    string errOutput = "";
                    m_Device.GetMBusState(ref errOutput);
                    System.Windows.Forms.MessageBox.Show(errOutput, "MBus");
                }
                else
                {
                    readOk = true;
                }
            }
            catch (Exception err)
            {
                LastError = "BackupData - Get Attributes\t" + err.ToString();
                // Unlike the export, an exception here is also shown to the user.
                System.Windows.Forms.MessageBox.Show(err.Message, "MBus");
            }
            finally
            {
                if (null != m_Progress)
                    m_Progress.Close();
            }

            // Runs before the readOk check, so it also runs after a failed read.
            UpdateAddresses();
            try
            {
                string line = "";
                string tmp = "";
                // Returning here still runs the finally block, which closes the file with nothing
                // written.
                if (!readOk)
                    return;
                foreach (Attribute attr in read)
                {
                    try
                    {
                        // The payload is the raw data after the first occurrence of the response
                        // header, or the whole raw data if the header is absent. Example: raw
                        // 'AB12CD' with header 'AB12' stores 'CD'.
                        i = attr.Data.RawData.IndexOf(attr.ResponseHeader);
                        if (-1 < i)
                        {
                            i += attr.ResponseHeader.Length;
                            tmp = attr.Data.RawData.Substring(i, attr.Data.RawData.Length - i);
                        }
                        else
                        {
                            tmp = attr.Data.RawData;
                        }
                        // Example: id 12 with payload 'CD' gives '12\tCD\t' followed by the
                        // description.
                        line = ((int)attr.Id).ToString();
                        line += '\t';
                        line += tmp;
                        line += '\t';
                        line += Attribute.Bezeichnung(attr);
                        s.WriteLine(line);
                    }
                    catch (Exception err)
                    {
                        // A failing attribute loses only its own line, and the loop goes on.
                        LastError = "BackupData - Write to File\t" + err.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                s.Close();
            }
        }

        /// <summary>
        /// Reads a backup file and writes each recognised entry back to the device. The file is
        /// read twice: a first pass counts lines to size the progress bar, and a second pass
        /// reopens the file by name and handles one line per progress step. Both passes stop at the
        /// end of the file or at the first empty line, so anything after a blank line is ignored. A
        /// line that fails to parse or write is skipped silently, while a failure outside a line
        /// goes to LastError. The import tab is redrawn afterwards unless the user cancelled the
        /// file choice, because that return skips the call.
        /// </summary>
        private void RestoreData()
        {
            StreamReader s = null;
            try
            {
                string fileName = "";
                // GetInputFile also returns the chosen path in fileName, which the second pass
                // needs to reopen the file.
                if (null == (s = GetInputFile("VelnefenMB_Backup.txt", ref fileName)))
                    return;

                int linecount = 0;
                string line = s.ReadLine();
                // Counts the lines before the first empty one. The first line is already read, and
                // each pass reads the next. For 'a', 'b', '' the count is 2, and the same holds
                // for 'a', 'b' followed by the end of the file.
                while (null != line  &&  0 < line.Length)
                {
                    line = s.ReadLine();
                    linecount++; ;
                }
                s.Close();

                s = new StreamReader(fileName);
                m_Progress = GetProgressBar();
                m_Progress.SubProgressStartValue = 0;
                m_Progress.SubProgressEndValue = linecount;
                m_Progress.Show();
                line = s.ReadLine();
                while (null != line  &&  0 < line.Length)
                {
                    // parts[0] is the numeric id and parts[1] is the hex payload. The description
                    // in parts[2] is not read.
                    string[] parts = line.Split('\t');
                    // The progress step is taken before the line is handled, so skipped lines also
                    // move the bar.
                    m_Progress.SubProgressNextStep();

                    try
                    {
                        // An id with no case in the switch is ignored. A non-numeric id, or a
                        // missing payload, throws, and the empty catch skips the line.
                        AttributeId att = (AttributeId)int.Parse(parts[0]);
                        switch (att)
                        {
                            case AttributeId.Ausgang01Data:
                                // Each output entry holds a pair of outputs in at least 36
                                // characters. Characters 18 to 35 go to the even-numbered output
                                // and characters 0 to 17 to the odd one, so for Ausgang01Data the
                                // second half sets output 0 and the first half sets output 1. A
                                // shorter payload is ignored.
                                if (36 <= parts[1].Length)
                                {
                                    m_Device.SetAusgangHex(0, parts[1].Substring(18, 18));
                                    m_Device.SetAusgangHex(1, parts[1].Substring( 0, 18));
                                }
                                break;
                            case AttributeId.Ausgang23Data:
                                if (36 <= parts[1].Length)
                                {
                                    m_Device.SetAusgangHex(2, parts[1].Substring(18, 18));
                                    m_Device.SetAusgangHex(3, parts[1].Substring( 0, 18));
                                }
                                break;
                            case AttributeId.Ausgang45Data:
                                if (36 <= parts[1].Length)
                                {
                                    m_Device.SetAusgangHex(4, parts[1].Substring(18, 18));
                                    m_Device.SetAusgangHex(5, parts[1].Substring( 0, 18));
                                }
                                break;
                            case AttributeId.Ausgang67Data:
                                if (36 <= parts[1].Length)
                                {
                                    m_Device.SetAusgangHex(6, parts[1].Substring(18, 18));
                                    m_Device.SetAusgangHex(7, parts[1].Substring( 0, 18));
                                }
                                break;
                            case AttributeId.Ausgang89Data:
                                if (36 <= parts[1].Length)
                                {
                                    m_Device.SetAusgangHex(8, parts[1].Substring(18, 18));
                                    m_Device.SetAusgangHex(9, parts[1].Substring( 0, 18));
                                }
                                break;

                            case AttributeId.PrimaerAdresse:
                                m_Device.SetPrimaerAdresseHex(parts[1]);
                                break;

                            case AttributeId.SekundaerAdresse:
                                m_Device.SetSekundaerAdresseHex(parts[1]);
                                break;

                            case AttributeId.TextFeld:
                                m_Device.SetTextFeldHex(parts[1]);
                                break;

                            case AttributeId.WaermetraegerNr:
                                // The payload is parsed as a hex byte, so '0A' sets fluid number
                                // 10.
                                m_Device.SetWaermetraeger(byte.Parse(parts[1], NumberStyles.AllowHexSpecifier));
                                break;

                            case AttributeId.FluidName:
                                m_Device.SetFluidNameHex(parts[1]);
                                break;

                            case AttributeId.Impulswert1:
                                m_Device.SetImpulswert1Hex(parts[1]);
                                break;

                            case AttributeId.Impulswert2:
                                m_Device.SetImpulswert2Hex(parts[1]);
                                break;

                            case AttributeId.SchleichmengeQ:
                                m_Device.SetSchleichmengeQHex(parts[1]);
                                break;

                            case AttributeId.SchleichmengeT:
                                m_Device.SetSchleichmengeTHex(parts[1]);
                                break;

                            case AttributeId.LoggerPeriode:
                                m_Device.SetLoggerPeriodeHex(parts[1]);
                                break;

                            case AttributeId.Integrationszeit:
                                m_Device.SetIntegrationszeitHex(parts[1]);
                                break;

                            case AttributeId.NamurFilter:
                                bool ent1 = true, ent2 = true;
                                // The shared NamurFilter attribute gets the response header plus
                                // the saved payload, so GetNamurFilter can decode it as if it had
                                // just been read. The decoded flags are then inverted for
                                // SetNamurFilter, as Write_Geraet inverts its checkbox states.
                                // This replaces the value held in that shared attribute.
                                VelnefenMB.NamurFilter.Data.Value = VelnefenMB.NamurFilter.ResponseHeader + parts[1];
                                m_Device.GetNamurFilter(VelnefenMB.NamurFilter, ref ent1, ref ent2);
                                m_Device.SetNamurFilter(!ent1, !ent2);
                                break;

                            case AttributeId.Stichtag1:
                                m_Device.SetStichtag1Hex(parts[1]);
                                break;

                            case AttributeId.Stichtag2:
                                m_Device.SetStichtag2Hex(parts[1]);
                                break;

                            case AttributeId.GeberTyp:
                                m_Device.SetGeberTypHex(parts[1]);
                                break;

                            case AttributeId.KonfigurationByte1:
                                // The configuration byte and the medium are written through
                                // WriteHex with their attribute objects.
                                m_Device.WriteHex(parts[1], VelnefenMB.KonfigurationByte1);
                                break;

                            case AttributeId.Medium:
                                m_Device.WriteHex(parts[1], VelnefenMB.Medium);
                                break;

                        }
                    }
                    catch (Exception)
                    {
                    }
                    line = s.ReadLine();
                }
                // Closed here on success; the catch closes it on failure.
                s.Close();
            }
            catch (Exception err)
            {
                if (null != s)
                    s.Close();
                LastError = "RestoreData - Read from File\t" + err.ToString();
            }
            finally
            {
                if (null != m_Progress)
                    m_Progress.Close();
            }
            DisplayTabImport();
        }

        /// <summary>
        /// Asks for a file to write and opens it with a StreamWriter, which creates the file or
        /// overwrites an existing one. If the dialog is cancelled or the file cannot be opened, a
        /// retry/cancel box follows: Retry shows the dialog again, and Cancel returns null. The
        /// caller owns the returned writer and must close it.
        /// </summary>
        private StreamWriter GetOutputFile(string proposal, string filter)
        {
            StreamWriter s = null;
            string message = T("DateiBlockiert");
            string caption = T("Dateifehler");

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            if (null != filter  &&  0 < filter.Length)
            {
                saveFileDialog1.Filter = filter;
                // FilterIndex is 1-based, so the first filter entry is preselected.
                saveFileDialog1.FilterIndex = 1;
            }
            saveFileDialog1.FileName = proposal;
            // Lets the user name a file that does not exist yet.
            saveFileDialog1.CheckFileExists = false;
            do
            {
                try
                {
                    if(DialogResult.OK == saveFileDialog1.ShowDialog())
                    {
                        // An exception here, for example from a file that is locked, is caught
                        // below and handled like a cancel.
                        s = new StreamWriter(saveFileDialog1.FileName);
                    }
                    else
                    {
                        s = null;
                    }
                }
                catch (Exception)
                {
                    s = null;
                }
            }
            // The box appears whenever no stream was opened, after a cancelled dialog as well as
            // after an error.
            while(null == s  &&  DialogResult.Retry == MessageBox.Show(message,
                                                        caption,
                                                        MessageBoxButtons.RetryCancel));

            return s;
        }

        /// <summary>
        /// Works like GetOutputFile but for reading: it uses the same retry loop, but the dialog
        /// accepts only existing files and no filter is set. fileName is written only when a stream
        /// was opened, so on a null result it keeps the caller's value.
        /// </summary>
        private StreamReader GetInputFile(string proposal, ref string fileName)
        {
            StreamReader s = null;
            string message = T("DateiBlockiert");
            string caption = T("Dateifehler");

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.FileName = proposal;
            openFileDialog1.CheckFileExists = true;
            do
            {
                try
                {
                    if (DialogResult.OK == openFileDialog1.ShowDialog())
                    {
                        s = new StreamReader(openFileDialog1.FileName);
                        fileName = openFileDialog1.FileName;
                    }
                    else
                    {
                        s = null;
                    }
                }
                catch (Exception)
                {
                    s = null;
                }
            }
            while (null == s && DialogResult.Retry == MessageBox.Show(message,
                                                        caption,
                                                        MessageBoxButtons.RetryCancel));
            return s;
        }
    }
}
