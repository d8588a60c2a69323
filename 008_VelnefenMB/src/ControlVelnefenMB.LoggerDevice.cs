/*
 * Fills two tabs of the device control, the recording tab and the device parameter tab, with
 * values read from the connected meter. Each method sets the captions through T, builds a list of
 * attribute descriptors while noting each one's position, reads them all in a single GetAttributes
 * call behind a progress window, and then copies the results into the controls by the stored
 * positions. Both methods share m_Device, m_Progress, m_ActualPage and LastError. Errors are
 * written to LastError and are not passed on, and the progress window is always closed in the
 * finally block. At the end, each editable control's Tag is reset to false and the write button is
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Communication;
using PluginInterface;
using Progress;

namespace VelnefenMB
{
    public partial class ControlVelnefenMB : PluginControl
    {
        /// <summary>
        /// Füllt das Tab für die Aufzeichnung der Messwerte aus
        /// </summary>
        private void DisplayTabAufzeichnung()
        {
            // Sets the current page before the try block, so it is recorded even when loading
            // below fails.
            m_ActualPage = EnumTabPage.Aufzeichnung;

            try
            {
                m_LblStichtag1.Text = T("Stichtag") + " 1";
                m_LblStichtag2.Text = T("Stichtag") + " 2";
                m_LblLoggerPeriode.Text = T("LoggerPeriode");
                m_LblIntegrationszeit.Text = T("Integrationszeit");
                m_GBxNeuesDatum.Text = T("NeuesDatum");
                m_RBnWindowsDatum.Text = T("WindowsDatum");
                m_RBnBenutzerDatum.Text = T("BenutzerDatum");
                m_CBxResetLoggerData.Text = T("ResetLoggerData");
                m_TxtDatumMB.Text = T("DatumMB");
                // The column order matches the order in which the logger loop below adds subitems:
                // date, energy, volume, time of peak power, power, time of peak flow.
                m_LVwLogger.Columns[0].Text = T("Datum");
                m_LVwLogger.Columns[1].Text = T("Energie");
                m_LVwLogger.Columns[2].Text = T("Volumen");
                m_LVwLogger.Columns[3].Text = T("ZeitpunktPmax");
                m_LVwLogger.Columns[4].Text = T("Leistung");
                m_LVwLogger.Columns[5].Text = T("ZeitpunktQmax");
                m_LVwLogger.Columns[6].Text = T("");

                m_BtnWrite.Text = T("Parametrieren");

                //------------------------------------------------------------------
                ListViewItem item = null;
                // Aufzeichnungsintervall
                m_LVwPeriode.Items.Clear();
                // Each entry shows the text from PeriodeAufzeichnung and keeps the raw period
                // number in Tag. The selection loop further down compares that Tag with the value
                // read from the device, so only 0, 1, 2, 3, 7, 15 and 30 can ever be preselected.
                item = new ListViewItem(PeriodeAufzeichnung(0));
                item.Tag = 0;
                m_LVwPeriode.Items.Add(item);
                item = new ListViewItem(PeriodeAufzeichnung(1));
                item.Tag = 1;
                m_LVwPeriode.Items.Add(item);
                item = new ListViewItem(PeriodeAufzeichnung(2));
                item.Tag = 2;
                m_LVwPeriode.Items.Add(item);
                item = new ListViewItem(PeriodeAufzeichnung(3));
                item.Tag = 3;
                m_LVwPeriode.Items.Add(item);
                item = new ListViewItem(PeriodeAufzeichnung(7));
                item.Tag = 7;
                m_LVwPeriode.Items.Add(item);
                item = new ListViewItem(PeriodeAufzeichnung(15));
                item.Tag = 15;
                m_LVwPeriode.Items.Add(item);
                item = new ListViewItem(PeriodeAufzeichnung(30));
                item.Tag = 30;
                m_LVwPeriode.Items.Add(item);

                // Integrationszeit
                m_LVwIntegrationszeit.Items.Clear();
                // Same scheme as the period list: Tag holds the raw number, so only 15, 30, 60 or
                // 120 from the device can be preselected.
                item = new ListViewItem(IntegrationsZeit(15));
                item.Tag = 15;
                m_LVwIntegrationszeit.Items.Add(item);
                item = new ListViewItem(IntegrationsZeit(30));
                item.Tag = 30;
                m_LVwIntegrationszeit.Items.Add(item);
                item = new ListViewItem(IntegrationsZeit(60));
                item.Tag = 60;
                m_LVwIntegrationszeit.Items.Add(item);
                item = new ListViewItem(IntegrationsZeit(120));
                item.Tag = 120;
                m_LVwIntegrationszeit.Items.Add(item);

                //------------------------------------------------------------------
                // Lesen der Parameter
                int index = 0;
                List<VelnefenMB.Attribute> attributeItems = new List<VelnefenMB.Attribute>();
                // Each i variable captures the position the next attribute takes in the list, and
                // every read after GetAttributes goes through these positions. iLoggerData is 5,
                // the first of the fifteen Aufzeichnung entries at positions 5 to 19.
                // Leistung1Format closes the list at position 20, giving 21 entries.
                int iDatumMB = index++;
                attributeItems.Add(VelnefenMB.DatumZeit);
                int iStichtag1 = index++;
                attributeItems.Add(VelnefenMB.Stichtag1);
                int iStichtag2 = index++;
                attributeItems.Add(VelnefenMB.Stichtag2);
                int iLoggerPeriode = index++;
                attributeItems.Add(VelnefenMB.LoggerPeriode);
                int iIntegrationszeit = index++;
                attributeItems.Add(VelnefenMB.Integrationszeit);
                int iLoggerData = index;
                attributeItems.Add(VelnefenMB.Aufzeichnung1);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung2);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung3);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung4);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung5);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung6);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung7);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung8);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung9);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung10);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung11);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung12);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung13);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung14);
                index++;
                attributeItems.Add(VelnefenMB.Aufzeichnung15);
                index++;
                attributeItems.Add(VelnefenMB.Leistung1Format);

                m_LVwLogger.Items.Clear();

                // The progress range equals the attribute count, here 21. GetAttributes advances
                // it through ProgressTick, and the logger loop below steps it again for each line
                // it shows.
                m_Progress = GetProgressBar();
                m_Progress.SubProgressStartValue = 0;
                m_Progress.SubProgressEndValue = attributeItems.Count;
                m_Progress.Show();

                // The list is passed by ref, and the Value and DataList of its attributes are read
                // afterwards at the recorded positions.
                m_Device.GetAttributes(ref attributeItems, ProgressTick);
                UpdateAddresses();

                //------------------------------------------------------------------
                // Anzeige der Parameter
                m_EBxDatumMB.Text = attributeItems[iDatumMB].Value;

                // The key dates arrive as text split on '.', with the day first and the month
                // second, and the year is always the current one. For example, "15.06" gives 15
                // June of this year. With fewer than two parts the picker keeps its value. A
                // non-numeric part or an impossible date throws, and the outer catch then skips
                // the rest of the tab.
                string[] splitDatum = attributeItems[iStichtag1].Value.Split('.');
                if (1 < splitDatum.Length)
                {
                    m_DTP_Stichtag1.Value =
                        new DateTime(DateTime.Today.Year, int.Parse(splitDatum[1]), int.Parse(splitDatum[0]));
                }

                splitDatum = attributeItems[iStichtag2].Value.Split('.');
                if (1 < splitDatum.Length)
                {
                    m_DTP_Stichtag2.Value =
                        new DateTime(DateTime.Today.Year, int.Parse(splitDatum[1]), int.Parse(splitDatum[0]));
                }

                // The device value is parsed again on every pass. If that parse fails, it fails
                // for every item: LastError keeps the last message, the loop runs on, and nothing
                // is selected. The first item whose Tag matches is selected and the search stops.
                foreach (ListViewItem periodeItem in m_LVwPeriode.Items)
                {
                    try
                    {
                        if ((int)periodeItem.Tag == int.Parse(attributeItems[iLoggerPeriode].Value))
                        {
                            periodeItem.Selected = true;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        LastError = "DisplayTabAufzeichnung - LoggerPeriode\t" + ex.ToString();
                    }
                }
                // The integration time is matched with the same per-item parse and first-match
                // rule as the period.
                foreach (ListViewItem zeitItem in m_LVwIntegrationszeit.Items)
                {
                    try
                    {
                        if ((int)zeitItem.Tag == int.Parse(attributeItems[iIntegrationszeit].Value))
                        {
                            zeitItem.Selected = true;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        LastError = "DisplayTabAufzeichnung - Integrationszeit\t" + ex.ToString();
                    }
                }
                m_TxtFabNr.Text = m_Device.Serialnumber.ToString();
                m_TxtAdrNr.Text = m_Device.PrimaryAddress.ToString();

                //Anzeige der gespeicherten historischen Werte
                int iCounter = 0;
                string digits = "";
                string separator = "";
                // The bound is worked out from the list: 21 entries minus iStichtag1 (1) gives 20,
                // so i runs from 5 to 19. That covers exactly the fifteen Aufzeichnung entries and
                // leaves out Leistung1Format at position 20. lineCount only numbers the rows for
                // error messages.
                for (int i = iLoggerData, lineCount = 0; i < (attributeItems.Count - iStichtag1); i++)
                {
                    try
                    {
                        VelnefenMB.Attribute line = attributeItems[i];
                        // iCounter walks the line's DataList in a fixed order: 0 date, 1 energy, 2
                        // volume, 3 time of peak power, 4 power, 5 time of peak flow, 6 flow. A
                        // position is consumed even when its column is skipped, so the later
                        // positions stay aligned.
                        ListViewItem loggerItem = m_LVwLogger.Items.Add(line.DataList[iCounter++].Value);
                        Boolean okay = true;

                        string value = "";
                        // Energy is shown only if entry 1 exists. GetDigits reports through okay
                        // whether the raw value fits its description; if so, ChangeUnit converts
                        // it to kWh, otherwise the cell shows VelnefenMB.LastStaticError. If a
                        // line ends after the date, the volume read below throws and the generic
                        // catch records it, so the row keeps only its date.
                        if (iCounter < line.DataList.Count)
                        {
                            VelnefenMB.GetDigits(line.DataList[iCounter].Value, line.DataList[iCounter].Description, ref digits, ref separator, ref okay);
                            if (okay)
                            {
                                value = VelnefenMB.ChangeUnit(line.DataList[iCounter].Value, line.DataList[iCounter].Description, "kWh");
                            }
                            else
                            {
                                value = VelnefenMB.LastStaticError;
                            }
                            loggerItem.SubItems.Add(value);
                        }
                        iCounter++;
                        // The volume is read without a length check and always takes the
                        // description of DataList[2]. Since iCounter is 2 here, that is the same
                        // entry. The target unit is m3.
                        loggerItem.SubItems.Add(VelnefenMB.ChangeUnit(line.DataList[iCounter++].Value, line.DataList[2].Description, "m3"));
                        // The time of peak power at position 3 goes through DecodeTimeOfDay, also
                        // without a length check, so a line with only three entries throws here.
                        loggerItem.SubItems.Add(DecodeTimeOfDay(line.DataList[iCounter++].Value));
                        // Power at position 4 is shown in kW when present. When it is absent, no
                        // subitem is added, so the empty peak-flow time added next falls under the
                        // power column.
                        if (iCounter < line.DataList.Count)
                        {
                            VelnefenMB.GetDigits(line.DataList[iCounter].Value, line.DataList[iCounter].Description, ref digits, ref separator, ref okay);
                            if (okay)
                            {
                                value = VelnefenMB.ChangeUnit(line.DataList[iCounter].Value, line.DataList[iCounter].Description, "kW");
                            }
                            else
                            {
                                value = VelnefenMB.LastStaticError;
                            }
                            loggerItem.SubItems.Add(value);
                        }
                        iCounter++;

                        // The time of peak flow is optional. An empty string is added for lines
                        // with fewer than six entries, which keeps the following column in place.
                        loggerItem.SubItems.Add(iCounter < line.DataList.Count ? DecodeTimeOfDay(line.DataList[iCounter++].Value) : "");

                        // Flow at position 6 is converted to m3/h under the same okay rule as
                        // energy and power.
                        if (iCounter < line.DataList.Count)
                        {
                            VelnefenMB.GetDigits(line.DataList[iCounter].Value, line.DataList[iCounter].Description, ref digits, ref separator, ref okay);
                            if (okay)
                            {
                                value = VelnefenMB.ChangeUnit(line.DataList[iCounter].Value, line.DataList[iCounter].Description, "m3/h");
                            }
                            else
                            {
                                value = VelnefenMB.LastStaticError;
                            }
                            loggerItem.SubItems.Add(value);
                        }

                       
                        // The progress advances only for lines that were shown without an
                        // exception.
                        m_Progress.SubProgressNextStep();
                    }
                    catch (FormatException ex)
                    {
                        // Format errors are appended, so several bad lines stay in LastError
                        // together. Any other exception replaces the whole text.
                        LastError += $"Zeile {i}: Format-Fehler bei Eintrag Nr. {lineCount}\n{ex.ToString()}";
                    }
                    catch (Exception ex)
                    {
                        LastError = "DisplayTabAufzeichnung - Zeile " + lineCount.ToString() + " \t" + ex.ToString();
                    }
                    // This runs after both catches, so failed lines are numbered and reset too.
                    // Without resetting iCounter, the next line would start reading in the middle
                    // of its DataList.
                    lineCount++;
                    iCounter = 0;
                }
                // The new-date choice always starts on the Windows date, with the user picker at
                // the current time, whatever the device holds.
                m_RBnWindowsDatum.Checked = true;
                m_DTP_BenutzerDatum.Value = DateTime.Now;

                // This is done last, after all values are assigned, so whatever the assignments
                // above did to these Tags is overwritten with false. The write button also starts
                // disabled.
                m_DTP_Stichtag1.Tag = false;
                m_DTP_Stichtag2.Tag = false;
                m_LVwPeriode.Tag = false;
                m_LVwIntegrationszeit.Tag = false;
                m_RBnWindowsDatum.Tag = false;
                m_RBnBenutzerDatum.Tag = false;
                m_DTP_BenutzerDatum.Tag = false;

                m_BtnWrite.Enabled = false;
                return;
            }
            catch (Exception ex)
            {
                // Any exception not caught per line ends here. Only its text is kept in LastError,
                // and the controls not yet filled keep their previous content.
                LastError = "DisplayTabAufzeichnung\t" + ex.ToString();
            }
            finally
            {
                // Closes the progress window after a normal return and after a failure alike.
                if (null != m_Progress)
                {
                    m_Progress.Close();
                }
            }
        }

        /// <summary>
        /// Füllt das Tab für die Geräteparameter aus.
        /// </summary>
        private void DisplayTabGeraet()
        {
            // Sets the current page before the try block, so it is recorded even when loading
            // fails.
            m_ActualPage = EnumTabPage.Geraet;

            try
            {
                // Texte setzen
                m_LblAdresse.Text = T("MBusAdresse");
                m_LblBaudrate.Text = T("Baudrate");
                m_LblDeviceType.Text = T("DeviceType");
                m_LblTextFeld.Text = T("TextFeld");
                m_LblGeberTyp.Text = T("GeberTyp");
                m_LblFluid.Text = T("Fluid");
                m_LblAccessTag.Text = T("AccessTag");
                m_LblEnergie1.Text = T("Energie");
                m_LblVolumen1.Text = T("Volumen");
                m_LblEnergie2.Text = T("Energie");
                m_LblVolumen2.Text = T("Volumen");
                m_GBxEinbauseite.Text = T("Einbauseite");
                m_RBtKaltseite.Text = T("Kaltseite");
                m_RBtWarmseite.Text = T("Warmseite");
                m_CBxEntprellFilter1.Text = T("EntprellFilter1");
                m_CBxEntprellFilter2.Text = T("EntprellFilter2");
                m_LblImpulswert1.Text = T("Impulswert");
                m_LblImpulswert2.Text = T("Impulswert");
                m_TxtEingang1.Text = T("Eingang") + " 1";
                m_TxtEingang2.Text = T("Eingang") + " 2";
                m_GBxLockLevel.Text = T("LockLevel");
                m_RBnLevel0.Text = T("Level0");
                m_RBnLevel1.Text = T("Level1");
                m_RBnLevel2.Text = T("Level2");
                m_CBxBlinken.Text = T("Blinken");
                m_LblTemporaer.Text = T("Temporaer");
                m_BtnErhoehen.Text = T("Erhoehen");
                m_BtnWrite.Text = T("Parametrieren");
                m_LblSchleichmenge.Text = T("Schleichmenge");
                m_LblKaltBereich.Text = T("Kaltseite") + " " + T("Temperaturbereich") + " [°C]";
                m_LblKaltVon.Text = T("Von");
                m_LblKaltBis.Text = T("Bis");
                m_LblWarmBereich.Text = T("Warmseite") + " " + T("Temperaturbereich") + " [°C]";
                m_LblWarmVon.Text = T("Von");
                m_LblWarmBis.Text = T("Bis");
                m_LblFluidNr.Text = T("Wärmeträger");
                // The languages are added in the order DE, EN, FR, IT. The device's language is
                // later selected by using its numeric value as an index into this list.
                m_CBxSprache.Items.Clear();
                m_CBxSprache.Items.Add(T("DE"));
                m_CBxSprache.Items.Add(T("EN"));
                m_CBxSprache.Items.Add(T("FR"));
                m_CBxSprache.Items.Add(T("IT"));
                m_GBxInput1.Text = T("Eingang") + " 1";
                m_GBxInput2.Text = T("Eingang") + " 2";
                //--------------------------------------------------------
                //
                int count = 0;
                // This uses the same indexed attribute list as the recording tab: sixteen
                // attributes at positions 0 to 15, each index captured just before its Add.
                List<VelnefenMB.Attribute> items = new List<VelnefenMB.Attribute>();
                int iImpulswert1 = count++;
                items.Add(VelnefenMB.Impulswert1);
                int iImpulswert2 = count++;
                items.Add(VelnefenMB.Impulswert2);
                int iTextFeld = count++;
                items.Add(VelnefenMB.TextFeld);
                int iGeberTyp = count++;
                items.Add(VelnefenMB.GeberTyp);
                int iEnergie1Format = count++;
                items.Add(VelnefenMB.Energie1Format);
                int iEnergie2Format = count++;
                items.Add(VelnefenMB.Energie2Format);
                int iVolumen1Format = count++;
                items.Add(VelnefenMB.Volumen1Format);
                int iVolumen2Format = count++;
                items.Add(VelnefenMB.Volumen2Format);
                int iNamurFilter = count++;
                items.Add(VelnefenMB.NamurFilter);
                int iAccessTag = count++;
                items.Add(VelnefenMB.AccessTag);
                int iLockLevel = count++;
                items.Add(VelnefenMB.LockLevel);
                int iLockLevelTemp = count++;
                items.Add(VelnefenMB.LockLevelTemp);
                int iFluidName = count++;
                items.Add(VelnefenMB.FluidName);
                int iWaermetraegerNr = count++;
                items.Add(VelnefenMB.WaermetraegerNr);
                int iSchleich_Q = count++;
                items.Add(VelnefenMB.SchleichmengeQ);
                int iSchleich_T = count++;
                items.Add(VelnefenMB.SchleichmengeT);

                m_Progress = GetProgressBar();
                m_Progress.SubProgressStartValue = 0;
                // With 16 attributes the range is 17. GetAttributes supplies 16 ticks, and the
                // manual step after GetInputOutputSettings supplies the seventeenth.
                m_Progress.SubProgressEndValue = items.Count + 1;  // Achtung: SubProgress wird erhöht von GetAttributes() und nach GetInputOutputSettings()
                m_Progress.Show();
                VelnefenMB.InfoInOut info = null;
                // If the connection fails, nothing is read and info stays null, so the language
                // and input section below is skipped. The remaining steps still read each
                // attribute's Value as it stood before.
                if (ConnectToDevice(true))
                {
                    info = m_Device.GetInputOutputSettings();
                    m_Progress.SubProgressNextStep();

                    m_Device.GetAttributes(ref items, ProgressTick);
                    UpdateAddresses();
                }


                //--------------------------------------------------------
                // Sperrstufe 
                byte level = 99;
                bool blinken = false;
                m_Device.GetLocklevel(items[iLockLevel], ref level, ref blinken);
                switch (level)
                {
                    case 0:
                        {
                            m_RBnLevel0.Checked = true;
                            break;
                        }
                    case 1:
                        {
                            m_RBnLevel1.Checked = true;
                            break;
                        }
                    case 2:
                        {
                            m_RBnLevel2.Checked = true;
                            break;
                        }
                    default:
                        break;
                }
                m_CBxBlinken.Checked = blinken;

                // The second call reuses level and blinken. From here on, level holds the value
                // read from LockLevelTemp, and every later 0 == level check uses that value.
                m_Device.GetLocklevel(items[iLockLevelTemp], ref level, ref blinken);
                m_TBxLockTemp.Text = level.ToString();


                //--------------------------------------------------------
                VelnefenMB.EnumGeraeteTyp geraeteTyp = m_Device.GetTyp();
                // maxChannels decides which controls may be enabled: 1 allows only the channel-1
                // controls, and 2 adds the channel-2 ones. An unknown type leaves it at 0, which
                // disables every channel-dependent control and leaves the type text unchanged.
                byte maxChannels = 0;


                switch (geraeteTyp)
                {
                    case VelnefenMB.EnumGeraeteTyp.Standard:
                        m_EBxDeviceType.Text = "Standard";
                        maxChannels = 1;
                        break;

                    case VelnefenMB.EnumGeraeteTyp.FLU:
                        m_EBxDeviceType.Text = "FLU";
                        maxChannels = 1;
                        break;

                    case VelnefenMB.EnumGeraeteTyp.Twin_V:
                        m_EBxDeviceType.Text = "Twin-V";
                        maxChannels = 2;
                        break;

                    case VelnefenMB.EnumGeraeteTyp.BDE:
                        m_EBxDeviceType.Text = "BDE dT";
                        maxChannels = 2;
                        break;

                    case VelnefenMB.EnumGeraeteTyp.BDV:
                        m_EBxDeviceType.Text = "BDV-Q";
                        maxChannels = 2;
                        break;

                    case VelnefenMB.EnumGeraeteTyp.Twin_E:
                        m_EBxDeviceType.Text = "Twin-E";
                        maxChannels = 2;
                        break;

                    case VelnefenMB.EnumGeraeteTyp.ISPC:
                        m_EBxDeviceType.Text = "ISPC";
                        maxChannels = 2;
                        break;

                    case VelnefenMB.EnumGeraeteTyp.DTF:
                        m_EBxDeviceType.Text = "DTF";
                        maxChannels = 2;
                        break;

                    case VelnefenMB.EnumGeraeteTyp.Light:
                        m_EBxDeviceType.Text = "Light";
                        maxChannels = 1;
                        break;

                    default:
                        break;


                }
                //-----------------------------------------------------------
                m_CBxEnergie1Komma.Items.Clear();
                // The position in each decimals list equals the number of decimal places, 0 to 3,
                // and this is how the GetDigits result becomes a selection below. count only
                // receives the return value of Add here. The Enabled value set here is replaced
                // further down by one that also checks the channel count.
                count = m_CBxEnergie1Komma.Items.Add("0");
                count = m_CBxEnergie1Komma.Items.Add("0.0");
                count = m_CBxEnergie1Komma.Items.Add("0.00");
                count = m_CBxEnergie1Komma.Items.Add("0.000");
                m_CBxEnergie1Komma.SelectedIndex = 0;
                m_CBxEnergie1Komma.Enabled = (0 == level);

                m_CBxEnergie2Komma.Items.Clear();
                count = m_CBxEnergie2Komma.Items.Add("0");
                count = m_CBxEnergie2Komma.Items.Add("0.0");
                count = m_CBxEnergie2Komma.Items.Add("0.00");
                count = m_CBxEnergie2Komma.Items.Add("0.000");
                m_CBxEnergie2Komma.SelectedIndex = 0;
                m_CBxEnergie2Komma.Enabled = (0 == level);

                m_CBxVolumen1Komma.Items.Clear();
                count = m_CBxVolumen1Komma.Items.Add("0");
                count = m_CBxVolumen1Komma.Items.Add("0.0");
                count = m_CBxVolumen1Komma.Items.Add("0.00");
                count = m_CBxVolumen1Komma.Items.Add("0.000");
                m_CBxVolumen1Komma.SelectedIndex = 0;
                m_CBxVolumen1Komma.Enabled = (0 == level);

                m_CBxVolumen2Komma.Items.Clear();
                count = m_CBxVolumen2Komma.Items.Add("0");
                count = m_CBxVolumen2Komma.Items.Add("0.0");
                count = m_CBxVolumen2Komma.Items.Add("0.00");
                count = m_CBxVolumen2Komma.Items.Add("0.000");
                m_CBxVolumen2Komma.SelectedIndex = 0;
                m_CBxVolumen2Komma.Enabled = (0 == level);



                // The unit list comes from GetEinheit for the attribute. Each entry wraps the enum
                // value in a DataItem, and the entry equal to the unit in the format attribute is
                // selected. If none matches, nothing is selected, because the list was just
                // cleared.
                VelnefenMB.EnumEinheit einheit = VelnefenMB.GetUnit(items[iEnergie1Format]);
                List<VelnefenMB.EnumEinheit> einheitenEnergie1 = VelnefenMB.GetEinheit(VelnefenMB.AttributeId.Energie1);
                m_CBxEnergie1Einheit.Items.Clear();

                if (0 < einheitenEnergie1.Count)
                {
                    foreach (VelnefenMB.EnumEinheit item in einheitenEnergie1)
                    {
                        DataItem comboItem = new DataItem(item.ToString(), item);
                        count = m_CBxEnergie1Einheit.Items.Add(comboItem);
                        if (item == einheit)
                        {
                            m_CBxEnergie1Einheit.SelectedIndex = count;
                        }
                    }
                }
                m_CBxEnergie1Einheit.Enabled = ((1 <= maxChannels) && (0 == level));

                // Only the indices 0 to 3 exist. For example, 2 selects "0.00", while 4 or more
                // keeps the default "0".
                count = VelnefenMB.GetDigits(items[iEnergie1Format]);
                if (count < m_CBxEnergie1Komma.Items.Count)
                {
                    m_CBxEnergie1Komma.SelectedIndex = count;
                }
                m_CBxEnergie1Komma.Enabled = ((1 <= maxChannels) && (0 == level));


                // Channel 2 follows the same scheme, but its controls are enabled only when
                // maxChannels is 2 and level is 0.
                einheit = VelnefenMB.GetUnit(items[iEnergie2Format]);
                List<VelnefenMB.EnumEinheit> einheitenEnergie2 = VelnefenMB.GetEinheit(VelnefenMB.AttributeId.Energie2);
                m_CBxEnergie2Einheit.Items.Clear();
                if (0 < einheitenEnergie2.Count)
                {
                    foreach (VelnefenMB.EnumEinheit item in einheitenEnergie2)
                    {
                        DataItem comboItem = new DataItem(item.ToString(), item);
                        count = m_CBxEnergie2Einheit.Items.Add(comboItem);
                        if (item == einheit)
                        {
                            m_CBxEnergie2Einheit.SelectedIndex = count;
                        }
                    }
                }
                m_CBxEnergie2Einheit.Enabled = ((2 <= maxChannels) && (0 == level));
                count = VelnefenMB.GetDigits(items[iEnergie2Format]);
                if (count < m_CBxEnergie2Komma.Items.Count)
                {
                    m_CBxEnergie2Komma.SelectedIndex = count;
                }
                m_CBxEnergie2Komma.Enabled = ((2 <= maxChannels) && (0 == level));

                // The channel-1 volume uses the same unit and decimals scheme and the channel-1
                // enable rule.
                einheit = VelnefenMB.GetUnit(items[iVolumen1Format]);
                List<VelnefenMB.EnumEinheit> einheitenVolumen1 = VelnefenMB.GetEinheit(VelnefenMB.AttributeId.Volumen1);
                m_CBxVolumen1Einheit.Items.Clear();
                if (0 < einheitenVolumen1.Count)
                {
                    foreach (VelnefenMB.EnumEinheit item in einheitenVolumen1)
                    {
                        DataItem comboItem = new DataItem(item.ToString(), item);
                        count = m_CBxVolumen1Einheit.Items.Add(comboItem);
                        if (item == einheit)
                        {
                            m_CBxVolumen1Einheit.SelectedIndex = count;
                        }
                    }
                }
                m_CBxVolumen1Einheit.Enabled = ((1 <= maxChannels) && (0 == level));
                count = VelnefenMB.GetDigits(items[iVolumen1Format]);
                if (count < m_CBxVolumen1Komma.Items.Count)
                {
                    m_CBxVolumen1Komma.SelectedIndex = count;
                }
                m_CBxVolumen1Komma.Enabled = ((1 <= maxChannels) && (0 == level));

                // The channel-2 volume uses the same unit and decimals scheme and the channel-2
                // enable rule.
                einheit = VelnefenMB.GetUnit(items[iVolumen2Format]);
                List<VelnefenMB.EnumEinheit> einheitenVolumen2 = VelnefenMB.GetEinheit(VelnefenMB.AttributeId.Volumen2);
                m_CBxVolumen2Einheit.Items.Clear();
                if (0 < einheitenVolumen2.Count)
                {
                    foreach (VelnefenMB.EnumEinheit item in einheitenVolumen2)
                    {
                        DataItem comboItem = new DataItem(item.ToString(), item);
                        count = m_CBxVolumen2Einheit.Items.Add(comboItem);
                        if (item == einheit)
                        {
                            m_CBxVolumen2Einheit.SelectedIndex = count;
                        }
                    }
                }
                m_CBxVolumen2Einheit.Enabled = ((2 <= maxChannels) && (0 == level));
                count = VelnefenMB.GetDigits(items[iVolumen2Format]);
                if (count < m_CBxVolumen2Komma.Items.Count)
                {
                    m_CBxVolumen2Komma.SelectedIndex = count;
                }
                m_CBxVolumen2Komma.Enabled = ((2 <= maxChannels) && (0 == level));


                // Any other mounting side selects neither radio button. The group box is editable
                // only at level 0.
                switch (m_Device.GetEinbauseite())
                {
                    case VelnefenMB.EnumEinbauseite.Kalt:
                        {
                            this.m_RBtKaltseite.Select();
                            break;
                        }
                    case VelnefenMB.EnumEinbauseite.Warm:
                        {
                            this.m_RBtWarmseite.Select();
                            break;
                        }
                    default:
                        break;
                }
                this.m_GBxEinbauseite.Enabled = (0 == level);

                // An empty value resets the box to its minimum and marks it light salmon. A value
                // that fails Decimal.Parse, or that lies outside the box's range, throws instead,
                // and the empty catch leaves the previous value and colour unchanged.
                if (0 < items[iImpulswert1].Value.Length)
                {
                    try
                    {
                        m_NUD_Impulswert1.Value = Decimal.Parse(items[iImpulswert1].Value);
                        m_NUD_Impulswert1.BackColor = Color.White;
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    m_NUD_Impulswert1.Value = m_NUD_Impulswert1.Minimum;
                    m_NUD_Impulswert1.BackColor = Color.LightSalmon;
                }

                m_NUD_Impulswert1.Enabled = ((1 <= maxChannels) && (0 == level));

                // The second pulse value uses the same rules, and is enabled only for two
                // channels.
                if (0 < items[iImpulswert2].Value.Length)
                {
                    try
                    {
                        m_NUD_Impulswert2.Value = Decimal.Parse(items[iImpulswert2].Value);
                        m_NUD_Impulswert2.BackColor = Color.White;
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    m_NUD_Impulswert2.Value = m_NUD_Impulswert2.Minimum;
                    m_NUD_Impulswert2.BackColor = Color.LightSalmon;
                }
                m_NUD_Impulswert2.Enabled = ((2 <= maxChannels) && (0 == level));

                //--------------------------------------------------------------
                // Schleichmenge
                Boolean valid = false;
                if (0 < items[iSchleich_Q].Value.Length)
                {
                    try
                    {
                        m_NUD_SchleichQ.Value = Decimal.Parse(items[iSchleich_Q].Value);
                        m_NUD_SchleichQ.BackColor = Color.White;
                        valid = true;
                    }
                    catch (Exception ex)
                    {
                        LastError = ex.ToString();
                    }
                }
                if (!valid)
                {
                    m_NUD_SchleichQ.Value = m_NUD_SchleichQ.Minimum;
                    m_NUD_SchleichQ.BackColor = Color.LightSalmon;
                }
                m_NUD_SchleichQ.Enabled = (0 == level);

                // The T value reuses valid, so it must be reset to false before the second check.
                valid = false;
                if (0 < items[iSchleich_T].Value.Length)
                {
                    try
                    {
                        m_NUD_SchleichT.Value = Decimal.Parse(items[iSchleich_T].Value);
                        m_NUD_SchleichT.BackColor = Color.White;
                        valid = true;
                    }
                    catch (Exception ex)
                    {
                        LastError = ex.ToString();
                    }
                }
                if (!valid)
                {
                    m_NUD_SchleichT.Value = m_NUD_SchleichT.Minimum;
                    m_NUD_SchleichT.BackColor = Color.LightSalmon;
                }
                m_NUD_SchleichT.Enabled = (0 == level);
                //--------------------------------------------------------------
                // prim. M-Bus Adresse
                this.m_NUD_Primary.Value = (Decimal)m_Device.PrimaryAddress;

                //-------------------------------------------------------

                string textfeld = items[iTextFeld].Value;
                // The text attribute is split into two 20-character lines. With 40 or more
                // characters both fields are filled and anything beyond 40 is dropped. With 20 to
                // 39, for example 30, only the first field gets the first 20 characters and the
                // second keeps its previous text. Under 20, neither field changes.
                if (20 <= textfeld.Length)
                {
                    m_EBxTextFeld1.Text = textfeld.Substring(0, 20);
                }
                m_EBxTextFeld1.Enabled = true;
                if (40 <= textfeld.Length)
                {
                    m_EBxTextFeld2.Text = textfeld.Substring(20, 20);
                }
                m_EBxTextFeld2.Enabled = true;

                //-------------------------------------------------------
                // Nr. des Wärmeträgers
                this.m_NUD_FluidNr.Value = (Decimal)(Byte.Parse(items[iWaermetraegerNr].Value, System.Globalization.NumberStyles.AllowHexSpecifier));

                // Bezeichnung des Wärmeträgers
                this.m_EBxFluid.Text = items[iFluidName].Value;

                // Geber-Typ
                this.m_EBxGeberTyp.Text = items[iGeberTyp].Value;

                // Access-Tag
                this.m_EBxAccessTag.Text = items[iAccessTag].Value;


                // Baudrate
                m_CBxBaudrate.Items.Clear();
                // Only 300, 2400 and 9600 are mapped. Any other speed leaves the freshly cleared
                // list without a selection.
                m_CBxBaudrate.Items.Add("300");
                m_CBxBaudrate.Items.Add("2400");
                m_CBxBaudrate.Items.Add("9600");
                switch (m_Device.COMSpeed)
                {
                    case 300: m_CBxBaudrate.SelectedIndex = 0; break;
                    case 2400: m_CBxBaudrate.SelectedIndex = 1; break;
                    case 9600: m_CBxBaudrate.SelectedIndex = 2; break;
                }

                //--------------------------------------------------------
                Boolean valueInput1 = false;
                Boolean valueInput2 = false;
                // The filters are updated only when GetNamurFilter returns true. The checked state
                // also needs the channel to exist: !(2 > maxChannels) means maxChannels >= 2, so
                // on a single-channel device filter 2 shows unchecked whatever the device reports.
                if (m_Device.GetNamurFilter(items[iNamurFilter], ref valueInput1, ref valueInput2))
                {
                    m_CBxEntprellFilter1.Enabled = ((1 <= maxChannels) && (0 == level));
                    m_CBxEntprellFilter1.Checked = (valueInput1 && (!(1 > maxChannels)));
                    m_CBxEntprellFilter2.Enabled = ((2 <= maxChannels) && (0 == level));
                    m_CBxEntprellFilter2.Checked = (valueInput2 && (!(2 > maxChannels)));
                }
                //--------------------------------------------------------
                if (null != info)
                {
                    // The language is selected only when its value falls within the four entries;
                    // otherwise the box keeps its state. DisplayEingang then uses the first two
                    // entries of info.Eingang, which must therefore hold at least two.
                    if ((int)(info.Sprache) < m_CBxSprache.Items.Count)
                    {
                        m_CBxSprache.SelectedIndex = (int)info.Sprache;
                        m_CBxSprache.Enabled = (0 == level);
                    }

                    DisplayEingang(ref m_TBxEingang1, info.Eingang[0]);
                    DisplayEingang(ref m_TBxEingang2, info.Eingang[1]);

                }
                //--------------------------------------------------------
                this.m_RBtKaltseite.Tag = false;
                this.m_RBtWarmseite.Tag = false;
                this.m_NUD_Impulswert1.Tag = false;
                this.m_NUD_Impulswert2.Tag = false;
                this.m_NUD_Primary.Tag = false;
                this.m_EBxTextFeld1.Tag = false;
                this.m_EBxTextFeld2.Tag = false;
                this.m_EBxGeberTyp.Tag = false;
                this.m_CBxEnergie1Komma.Tag = false;
                this.m_CBxEnergie1Einheit.Tag = false;
                this.m_CBxVolumen1Komma.Tag = false;
                this.m_CBxVolumen1Einheit.Tag = false;
                this.m_CBxEnergie2Komma.Tag = false;
                this.m_CBxEnergie2Einheit.Tag = false;
                this.m_CBxVolumen2Komma.Tag = false;
                this.m_CBxVolumen2Einheit.Tag = false;
                this.m_CBxEntprellFilter1.Tag = false;
                this.m_CBxEntprellFilter2.Tag = false;
                this.m_CBxBaudrate.Tag = false;
                this.m_RBtShort.Tag = false;
                this.m_RBtLong.Tag = false;
                this.m_NUD_KaltVon.Tag = false;
                this.m_NUD_KaltBis.Tag = false;
                this.m_NUD_WarmVon.Tag = false;
                this.m_NUD_WarmBis.Tag = false;
                this.m_RBnPt100.Tag = false;
                this.m_RBnPt500.Tag = false;
                this.m_CBxBeleuchtung.Tag = false;
                this.m_NUD_FluidNr.Tag = false;
                this.m_RBnLevel0.Tag = false;
                this.m_RBnLevel1.Tag = false;
                this.m_RBnLevel2.Tag = false;
                this.m_CBxBlinken.Tag = false;
                this.m_BtnErhoehen.Tag = false;
                this.m_CBxSetLockTemporaer.Tag = false;
                this.m_CBxSprache.Tag = false;
                this.m_NUD_SchleichQ.Tag = false;
                this.m_NUD_SchleichT.Tag = false;

                this.m_BtnWrite.Enabled = false;
                return;
            }
            catch (Exception ex)
            {
                // Any exception ends here, and only its text is kept in LastError. Controls not
                // yet filled keep their previous content, and the Tags are not reset.
                LastError = "DisplayTabGeraet\t" + ex.ToString();
            }
            finally
            {
                // Closes the progress window after a normal return and after a failure alike.
                if (null != m_Progress)
                {
                    m_Progress.Close();
                }
            }
        }
        //--------------------------------------------------
    }
}
