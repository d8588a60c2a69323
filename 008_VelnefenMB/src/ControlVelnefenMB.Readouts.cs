/*
 * Reads a meter device and fills three tab pages of the plugin control, and also provides helpers
 * that connect to the device and turn raw values into display text. The parameter and service
 * pages follow the same steps: record the active page, set translated labels, build a list of
 * attribute requests while noting each request's position, size a progress bar to that count, read
 * everything with one GetAttributes call, then copy the results into controls by the noted
 * positions. The standard-telegram page fetches a ready list of decoded rows for the current
 * selection and adds one list row per entry. All three store any exception in LastError and close
 * the progress bar in a finally block. Undefining DEBUG here makes any #if DEBUG block and any
 * [Conditional("DEBUG")] call in this file behave as in a release build.
 */
#undef DEBUG

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Progress;
using PluginInterface;
using Communication;

namespace VelnefenMB
{
    public partial class ControlVelnefenMB : PluginControl
    {
        #region Private Methoden

        /// <summary>
        /// Tries to connect with the connection type and port settings as they stand. Only if that
        /// fails and bDetectSpeed is true does it reinitialise the port at 9600, then 300, then
        /// 2400 baud, stopping at the first rate where both InitCommunication and Connect succeed.
        /// Example: the first attempt fails, 9600 initialises but will not connect, and 300
        /// connects, so COMSpeed becomes 300 and the method returns true.
        /// </summary>
        private bool ConnectToDevice(bool bDetectSpeed)
        {
            // Stays false unless one attempt succeeds. It is also the result when an exception is
            // caught.
            bool ret = false;
            try
            {
                ret = m_Device.Connect(m_Device.Connection.Type);
                if (!ret & bDetectSpeed)
                {
                    // Versuche automatische Erkennung der Baudrate:   9600 / 300 / 2400
                    if (m_Device.InitCommunication(m_Device.COMPort, 9600) && m_Device.Connect(m_Device.Connection.Type))
                    {
                        // Stores the rate that worked, which is the value the parameter page later
                        // shows in its baud-rate box.
                        m_Device.COMSpeed = 9600;
                        ret = true;
                    }
                    else if (m_Device.InitCommunication(m_Device.COMPort, 300) && m_Device.Connect(m_Device.Connection.Type))
                    {
                        m_Device.COMSpeed = 300;
                        ret = true;
                    }
                    else if (m_Device.InitCommunication(m_Device.COMPort, 2400) && m_Device.Connect(m_Device.Connection.Type))
                    {
                        m_Device.COMSpeed = 2400;
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Connection errors are shown in a modal message box, while the display methods
                // below write theirs to LastError.
                MessageBox.Show(ex.ToString(), "ConnectToDevice() - Exception");
            }
            return ret;
        }

        /// <summary>
        /// Shows the parameter page: fixed labels first, then the device type, then 17 attributes
        /// read in one call and spread over the text boxes, some with units or unit conversion
        /// applied.
        /// </summary>
        void DisplayTabParameter()
        {
            // Set before the try block, so the page counts as current even if reading the device
            // fails.
            m_ActualPage = EnumTabPage.Parameter;
            try
            {
                // Parameter
                m_TxtTyp.Text = T("DeviceType");
                m_TxtTextfeld.Text = T("TextFeld");
                m_TxtGeber.Text = T("GeberTyp");
                m_TxtEinbauseite.Text = T("Einbauseite");
                m_TxtWaermetraeger.Text = T("Fluid");
                m_TxtImpulswert1.Text = T("Impulswert1");
                m_TxtEntprellFiler1.Text = T("EntprellFilter1");
                m_TxtPrimAdresse.Text = T("PrimAdresse");
                m_TxtLockLevel.Text = T("LockLevel");
                m_TxtBaud.Text = T("Baudrate");
                m_TxtFW.Text = T("Firmware");

                // Status
                m_TxtStatus.Text = T("Status");
                m_TxtDatum.Text = T("Datum");
                m_TxtEnergie.Text = T("Energie");
                m_TxtVolumen.Text = T("Volumen");
                m_TxtTempWarmseite.Text = T("TemperaturWarmseite");
                m_TxtTempKaltseite.Text = T("TemperaturKaltseite");
                m_TxtTempDifferenz.Text = T("TempDifferenz");
                m_TxtDurchfluss.Text = T("");
                m_TxtLeistung.Text = T("Leistung");
                m_TxtLaufzeit.Text = T("Laufzeit");
                m_BtnWrite.Text = T("Parametrieren");

                // Daten
                switch (m_Device.GetTyp())
                {
                    // Device type comes from GetTyp, not from the attribute list, so it is filled
                    // before any attribute is read. The product names are fixed strings and are
                    // not translated. Types without a case show "???".
                    case VelnefenMB.EnumGeraeteTyp.Standard: m_TBxTyp.Text = "VELNEFEN MB"; break;                
                    case VelnefenMB.EnumGeraeteTyp.Light: m_TBxTyp.Text = "VELNEFEN MB light"; break;                
                    case VelnefenMB.EnumGeraeteTyp.FLU: m_TBxTyp.Text = "VELNEFEN MB FLU"; break;                
                    case VelnefenMB.EnumGeraeteTyp.Twin_V: m_TBxTyp.Text = "VELNEFEN MB Twin V"; break;                
                    case VelnefenMB.EnumGeraeteTyp.BDE: m_TBxTyp.Text = "VELNEFEN MB BDE"; break;                
                    case VelnefenMB.EnumGeraeteTyp.BDV: m_TBxTyp.Text = "VELNEFEN MB BDV"; break;                
                    case VelnefenMB.EnumGeraeteTyp.Twin_E: m_TBxTyp.Text = "VELNEFEN MB Twin E"; break;                
                    case VelnefenMB.EnumGeraeteTyp.ISPC: m_TBxTyp.Text = "VELNEFEN MB ISPC"; break;                
                    case VelnefenMB.EnumGeraeteTyp.DTF: m_TBxTyp.Text = "VELNEFEN MB DTF"; break;                
                    default: m_TBxTyp.Text = "???"; break;
                }
                // Attributes
                List<VelnefenMB.Attribute> read;
                // Each i_ variable captures the next position just before its attribute is added,
                // so the results can be found by name afterwards. Example: i_Kommentar = 0,
                // i_GeberTyp = 1, and so on up to i_Runtime = 16, which gives read.Count = 17.
                // Keeping capture and Add as a pair is what keeps every index right when entries
                // are inserted or reordered.
                int index = 0;
                read = new List<VelnefenMB.Attribute>();
                int i_Kommentar = index++; read.Add(VelnefenMB.TextFeld);
                int i_GeberTyp = index++; read.Add(VelnefenMB.GeberTyp);
                int i_Imp1 = index++; read.Add(VelnefenMB.Impulswert1);
                int i_Namur = index++; read.Add(VelnefenMB.NamurFilter);
                int i_Lock = index++; read.Add(VelnefenMB.LockLevel);
                int i_FW = index++;   read.Add(VelnefenMB.VersionFW);
                int i_Datetime = index++; read.Add(VelnefenMB.DatumZeit);
                int i_Energie = index++; read.Add(VelnefenMB.Energie1);
                int i_EnergieFormat = index++; read.Add(VelnefenMB.Energie1Format);
                int i_Volume = index++; read.Add(VelnefenMB.Volumen1);
                int i_VolumeFormat = index++; read.Add(VelnefenMB.Volumen1Format);
                int i_TempWarm = index++; read.Add(VelnefenMB.TemperaturVorlauf);
                int i_TempKalt = index++; read.Add(VelnefenMB.TemperaturRuecklauf);
                int i_TempDiff = index++; read.Add(VelnefenMB.TemperaturDifferenz);
                int i_Flow = index++;     read.Add(VelnefenMB.Durchfluss);
                int i_Power = index++;    read.Add(VelnefenMB.Leistung);
                int i_Runtime = index++;  read.Add(VelnefenMB.Betriebsstunden);

                // The bar runs from 0 to read.Count, here 17, so one ProgressTick per attribute
                // fills it.
                m_Progress = GetProgressBar();
                m_Progress.SubProgressStartValue = 0;
                m_Progress.SubProgressEndValue = read.Count;
                m_Progress.Show();

                // Read data from Device 
                m_Device.GetAttributes(ref read, new ProgressTickEvent(ProgressTick));

                UpdateAddresses();

                // Fetch data
                m_TBxKommentar.Text = read[i_Kommentar].Value;
                m_TBxGeber.Text = read[i_GeberTyp].Value;
                #region Einbauseite
                // Mounting side and heat-transfer fluid come from device accessors, not from the
                // read list. Any value other than the two known cases shows "???".
                switch (m_Device.GetEinbauseite())
                {
                    case VelnefenMB.EnumEinbauseite.Kalt: m_TBxEinbauseite.Text = T("Kaltseite"); break;
                    case VelnefenMB.EnumEinbauseite.Warm: m_TBxEinbauseite.Text = T("Warmseite"); break;
                    default: m_TBxEinbauseite.Text = "???"; break;
                }
                switch (m_Device.GetWaermetraeger())
                {
                    case VelnefenMB.EnumWaermetraeger.Wasser: m_TBxWaermetraeger.Text = T("Wasser"); break;
                    case VelnefenMB.EnumWaermetraeger.Glykol: m_TBxWaermetraeger.Text = T("Glykol"); break;
                    default: m_TBxWaermetraeger.Text = "???"; break;
                }
                #endregion
                // GetLocklevel fills both values through ref from the lock-level attribute. If it
                // leaves locklevel unassigned, the box shows the starting value 99. Only locklevel
                // is displayed.
                bool bLock = false;
                byte locklevel = 99;
                m_Device.GetLocklevel(read[i_Lock], ref locklevel, ref bLock);

                // Pulse value, temperatures, flow and runtime are shown as returned, with a fixed
                // unit suffix appended.
                m_TBxImpulswert1.Text = read[i_Imp1].Value + " l/Imp";
                m_TBxPrimAdresse.Text = m_Device.PrimaryAddress.ToString();
                m_TBxLockLevel.Text = locklevel.ToString();
                m_TBxBaud.Text = m_Device.COMSpeed.ToString();
                m_TBxFW.Text = read[i_FW].Value;

                m_TBxDatum.Text = read[i_Datetime].Value;
                // Energy and volume are each passed together with their matching format attribute,
                // so ChangeUnit can turn the raw counter into displayed text. The value/format
                // index pairs must stay matched.
                m_TBxEnergie.Text = VelnefenMB.ChangeUnit(read[i_Energie], read[i_EnergieFormat]);
                m_TBxVolumen.Text = VelnefenMB.ChangeUnit(read[i_Volume], read[i_VolumeFormat]);
                m_TBxTempWarmseite.Text = read[i_TempWarm].Value + " °C";
                m_TBxTempKaltseite.Text = read[i_TempKalt].Value + " °C";
                m_TBxTempDifferenz.Text = read[i_TempDiff].Value + " K";
                m_TBxDurchfluss.Text = read[i_Flow].Value + " m3/h";
                // Power uses a different ChangeUnit overload: it takes the data value, its
                // description and the target unit "kW" instead of a format attribute.
                m_TBxLeistung.Text = VelnefenMB.ChangeUnit(read[i_Power].Data.Value, read[i_Power].Data.Description, "kW");
                m_TBxLaufzeit.Text = read[i_Runtime].Value + " h";

                bool bNamur = false;
                bool bNamur2 = false;
                // The filter box is only written when GetNamurFilter returns true. Otherwise it
                // keeps whatever text it had. Only the first of the two returned flags is shown.
                if (m_Device.GetNamurFilter(read[i_Namur], ref bNamur, ref bNamur2))
                {
                    m_TBxEntprellFilter1.Text = bNamur ? T("Ja") : T("Nein");
                }
                // The write button is left disabled on this page.
                m_BtnWrite.Enabled = false;
            }
            catch (Exception ex)
            {
                // Errors are not shown to the user. The method name and a tab go before the
                // exception text, and any boxes filled before the failure keep their new values.
                LastError = "DisplayTabParameter\t" + ex.ToString();
            }
            finally
            {
                // Runs on success and on failure, so the progress window is closed on every path.
                // It is skipped when m_Progress is null.
                if (m_Progress != null)
                {
                    m_Progress.Close();
                }
            }
        }

        /// <summary>
        /// Shows the service page: reads 36 service-event attributes in one call and adds a row for
        /// each attribute whose value is not empty. Each row holds that value and the translated
        /// name of the event.
        /// </summary>
        void DisplayTabService()
        {
            m_ActualPage = EnumTabPage.Service;
            try
            {
                m_LVwService.Columns[0].Text = T("Datum");
                m_LVwService.Columns[1].Text = T("Ereignis");
                m_BtnWrite.Text = T("Abfragen");

                // Attributes
                List<VelnefenMB.Attribute> read;
                // Same position-capture scheme as the parameter page: i_ServiceE1RollOver = 0
                // through i_ServiceErrorAI = 35, so read.Count = 36 and the progress bar gets 36
                // steps.
                int index = 0;
                read = new List<VelnefenMB.Attribute>();
                int i_ServiceE1RollOver = index++; read.Add(VelnefenMB.ServiceE1RollOver);
                int i_ServiceV1RollOver = index++; read.Add(VelnefenMB.ServiceV1RollOver);
                int i_ServiceE2RollOver = index++; read.Add(VelnefenMB.ServiceE2RollOver);
                int i_ServiceV2RollOver = index++; read.Add(VelnefenMB.ServiceV2RollOver);
                int i_ServiceSetMBusNr = index++; read.Add(VelnefenMB.ServiceSetMBusNr);
                int i_ServiceSetDateMBus = index++; read.Add(VelnefenMB.ServiceSetDateMBus);
                int i_ServiceSetDateDisplay = index++; read.Add(VelnefenMB.ServiceSetDateDisplay);
                int i_ServiceWatchdogError = index++; read.Add(VelnefenMB.ServiceWatchdogError);
                int i_ServiceChkSumErrorMainCounter = index++; read.Add(VelnefenMB.ServiceChkSumErrorMainCounter);
                int i_ServiceFactoryDefault = index++; read.Add(VelnefenMB.ServiceFactoryDefault);
                int i_ServiceImpulsSoftware = index++; read.Add(VelnefenMB.ServiceImpulsSoftware);
                int i_ServicePowerOnDate = index++; read.Add(VelnefenMB.ServicePowerOnDate);
                int i_ServiceResetLockbit = index++; read.Add(VelnefenMB.ServiceResetLockbit);
                int i_ServiceSetLockbit = index++; read.Add(VelnefenMB.ServiceSetLockbit);
                int i_ServiceRelaisOverflow = index++; read.Add(VelnefenMB.ServiceRelaisOverflow);
                int i_ServiceTemperaturAlarmHW = index++; read.Add(VelnefenMB.ServiceTemperaturAlarmHW);
                int i_ServiceTemperaturAlarmSW = index++; read.Add(VelnefenMB.ServiceTemperaturAlarmSW);
                int i_ServiceOverflowMainCounter = index++; read.Add(VelnefenMB.ServiceOverflowMainCounter);
                int i_ServiceOverflowHW = index++; read.Add(VelnefenMB.ServiceOverflowHW);
                int i_ServiceAlarmRAM = index++; read.Add(VelnefenMB.ServiceAlarmRAM);
                int i_ServiceChkSumErrorROM = index++; read.Add(VelnefenMB.ServiceChkSumErrorROM);
                int i_ServiceAlarmBackup = index++; read.Add(VelnefenMB.ServiceAlarmBackup);
                int i_ServiceAlarmOption = index++; read.Add(VelnefenMB.ServiceAlarmOption);
                int i_ServiceAlarmOvervoltage = index++; read.Add(VelnefenMB.ServiceAlarmOvervoltage);
                int i_ServiceSetTestMode = index++; read.Add(VelnefenMB.ServiceSetTestMode);
                int i_ServiceResetTestMode = index++; read.Add(VelnefenMB.ServiceResetTestMode);
                int i_ServiceStichdatumChanged = index++; read.Add(VelnefenMB.ServiceStichdatumChanged);
                int i_ServiceLoggerChanged = index++; read.Add(VelnefenMB.ServiceLoggerChanged);
                int i_ServiceResetMaxima = index++; read.Add(VelnefenMB.ServiceResetMaxima);
                int i_ServiceOverflowMBus = index++; read.Add(VelnefenMB.ServiceOverflowMBus);
                int i_ServiceRewriteFirmware = index++; read.Add(VelnefenMB.ServiceRewriteFirmware);
                int i_ServiceSetAccessTag = index++; read.Add(VelnefenMB.ServiceSetAccessTag);
                int i_ServiceSetScratchpad = index++; read.Add(VelnefenMB.ServiceSetScratchpad);
                int i_ServiceSetCounter = index++; read.Add(VelnefenMB.ServiceSetCounter);
                int i_ServiceErrorRTC = index++; read.Add(VelnefenMB.ServiceErrorRTC);
                int i_ServiceErrorAI = index++; read.Add(VelnefenMB.ServiceErrorAI);

                m_Progress = GetProgressBar();
                m_Progress.SubProgressStartValue = 0;
                m_Progress.SubProgressEndValue = read.Count;
                m_Progress.Show();

                // Read data from Device 
                m_Device.GetAttributes(ref read, new ProgressTickEvent(ProgressTick));

                UpdateAddresses();

                // The list is emptied first, so showing the page again replaces its rows instead
                // of adding to them.
                m_LVwService.Items.Clear();
                // Each attribute is paired with translation key "ServiceN", numbered in request
                // order: position 0 goes with Service1 and position 35 with Service36. Reordering
                // the requests without renumbering would attach the wrong event names. Events with
                // an empty value produce no row.
                NewListViewItem(m_LVwService, read, i_ServiceE1RollOver, "Service1");
                NewListViewItem(m_LVwService, read, i_ServiceV1RollOver, "Service2");
                NewListViewItem(m_LVwService, read, i_ServiceE2RollOver, "Service3");
                NewListViewItem(m_LVwService, read, i_ServiceV2RollOver, "Service4");
                NewListViewItem(m_LVwService, read, i_ServiceSetMBusNr, "Service5");
                NewListViewItem(m_LVwService, read, i_ServiceSetDateMBus, "Service6");
                NewListViewItem(m_LVwService, read, i_ServiceSetDateDisplay, "Service7");
                NewListViewItem(m_LVwService, read, i_ServiceWatchdogError, "Service8");
                NewListViewItem(m_LVwService, read, i_ServiceChkSumErrorMainCounter, "Service9");
                NewListViewItem(m_LVwService, read, i_ServiceFactoryDefault, "Service10");
                NewListViewItem(m_LVwService, read, i_ServiceImpulsSoftware, "Service11");
                NewListViewItem(m_LVwService, read, i_ServicePowerOnDate, "Service12");
                NewListViewItem(m_LVwService, read, i_ServiceResetLockbit, "Service13");
                NewListViewItem(m_LVwService, read, i_ServiceSetLockbit, "Service14");
                NewListViewItem(m_LVwService, read, i_ServiceRelaisOverflow, "Service15");
                NewListViewItem(m_LVwService, read, i_ServiceTemperaturAlarmHW, "Service16");
                NewListViewItem(m_LVwService, read, i_ServiceTemperaturAlarmSW, "Service17");
                NewListViewItem(m_LVwService, read, i_ServiceOverflowMainCounter, "Service18");
                NewListViewItem(m_LVwService, read, i_ServiceOverflowHW, "Service19");
                NewListViewItem(m_LVwService, read, i_ServiceAlarmRAM, "Service20");
                NewListViewItem(m_LVwService, read, i_ServiceChkSumErrorROM, "Service21");
                NewListViewItem(m_LVwService, read, i_ServiceAlarmBackup, "Service22");
                NewListViewItem(m_LVwService, read, i_ServiceAlarmOption, "Service23");
                NewListViewItem(m_LVwService, read, i_ServiceAlarmOvervoltage, "Service24");
                NewListViewItem(m_LVwService, read, i_ServiceSetTestMode, "Service25");
                NewListViewItem(m_LVwService, read, i_ServiceResetTestMode, "Service26");
                NewListViewItem(m_LVwService, read, i_ServiceStichdatumChanged, "Service27");
                NewListViewItem(m_LVwService, read, i_ServiceLoggerChanged, "Service28");
                NewListViewItem(m_LVwService, read, i_ServiceResetMaxima, "Service29");
                NewListViewItem(m_LVwService, read, i_ServiceOverflowMBus, "Service30");
                NewListViewItem(m_LVwService, read, i_ServiceRewriteFirmware, "Service31");
                NewListViewItem(m_LVwService, read, i_ServiceSetAccessTag, "Service32");
                NewListViewItem(m_LVwService, read, i_ServiceSetScratchpad, "Service33");
                NewListViewItem(m_LVwService, read, i_ServiceSetCounter, "Service34");
                NewListViewItem(m_LVwService, read, i_ServiceErrorRTC, "Service35");
                NewListViewItem(m_LVwService, read, i_ServiceErrorAI, "Service36");

                m_BtnWrite.Text = T("Abfragen");
                // The query button stays disabled on this page.
                m_BtnWrite.Enabled = false;
            }
            catch (Exception ex)
            {
                LastError = "DisplayTabService\t" + ex.ToString();
            }
            finally
            {
                if (m_Progress != null)
                {
                    m_Progress.Close();
                }
            }
        }

        /// <summary>
        /// Adds a two-column row (value, translated event text) only when index lies within read
        /// and the value is neither null nor empty. It returns the created item, or null when the
        /// row was skipped. Any exception is swallowed, so one bad entry cannot stop the service
        /// list from filling. Example: index 36 on a 36-entry list fails the range check and
        /// returns null.
        /// </summary>
        ListViewItem NewListViewItem(ListView view, List<VelnefenMB.Attribute> read, int index, string eventID)
        {
            ListViewItem lvwItem = null;
            try
            {
                // The range check keeps a shorter-than-requested result list from throwing.
                if (0 <= index && index < read.Count)
                {
                    string data = read[index].Value;
                    if (data != null)
                    {
                        if (0 < data.Length)
                        {
                            lvwItem = new ListViewItem(data);
                            lvwItem.SubItems.Add(T(eventID));
                            view.Items.Add(lvwItem);
                        }
                    }
                }
            }
            catch (Exception) { }
            return lvwItem;
        }

        /// <summary>
        /// Shows the standard-telegram page: sets labels, checks the radio button that matches the
        /// current m_Selektion, fetches the decoded telegram in short or long format, and adds one
        /// list row per returned entry.
        /// </summary>
        void DisplayTabStandardTelegram()
        {
            m_ActualPage = EnumTabPage.ReqUD2;
            try
            {
                m_GBxReqUD2.Text = T("ReqUD2");
                // The two format-related options combine two translations, for example "<standard
                // text> (<short format text>)".
                m_RBnRQUD2Standard.Text = string.Format("{0} ({1})", T("RQUD2Standard"), T("KurzesFormat"));
                m_RBnRQUD2AnyVIF.Text = string.Format("{0} ({1})", T("RQUD2AnyVIF"), T("LangesFormat"));
                m_RBnRQUD2Stichtag1.Text = T("Stichtag") + " 1";
                m_RBnRQUD2Stichtag2.Text = T("Stichtag") + " 2";
                m_RBnRQUD2Logger1.Text = T("RQUD2Logger1");
                m_RBnRQUD2Logger2.Text = T("RQUD2Logger2");
                m_RBnRQUD2Textfeld.Text = T("TextFeld");
                m_RBnRQUD2Impulswerte.Text = T("Impulswerte");
                m_RBnRQUD2FabNr.Text = T("MBusAdresse");
                m_RBnRQUD2Alarm.Text = T("Alarm");
                m_RBnRQUD2HiRes.Text = T("RQUD2HiRes");

                // Kurzes / Langes Format
                m_GBxHeader.Text = T("Telegramm");
                m_RBtShort.Text = T("KurzesFormat");
                m_RBtLong.Text = T("LangesFormat");

                // Ausgabe Standardtelegr.
                m_LVwStandard.Columns[0].Text = T("Index");
                m_LVwStandard.Columns[1].Text = T("Index");
                m_LVwStandard.Columns[2].Text = T("Wert");
                m_LVwStandard.Columns[3].Text = T("Einheit");
                m_LVwStandard.Columns[4].Text = T("Art");
                m_LVwStandard.Columns[5].Text = T("Beschreibung");
                m_BtnWrite.Text = T("Abfragen");

                // Checking a radio button from code raises CheckedChanged, so this flag is cleared
                // before the switch sets one. It is not set back to true in this method.
                ReqUD2_RadioButtonAction = false;
                // Selection ids without a case here leave every radio button as it was.
                switch (m_Selektion.Id)
                {
                    case VelnefenMB.MBusDataId.SelektionAlarm:         m_RBnRQUD2Alarm.Checked = true;       break;
                    case VelnefenMB.MBusDataId.SelektionAnyVIF:        m_RBnRQUD2AnyVIF.Checked = true;      break;
                    case VelnefenMB.MBusDataId.SelektionFabNr:         m_RBnRQUD2FabNr.Checked = true;       break;
                    case VelnefenMB.MBusDataId.SelektionHiRes:         m_RBnRQUD2HiRes.Checked = true;       break;
                    case VelnefenMB.MBusDataId.SelektionImpulswerte:   m_RBnRQUD2Impulswerte.Checked = true; break;
                    case VelnefenMB.MBusDataId.SelektionLogger1:       m_RBnRQUD2Logger1.Checked = true;     break;
                    case VelnefenMB.MBusDataId.SelektionLogger2:       m_RBnRQUD2Logger2.Checked = true;     break;
                    case VelnefenMB.MBusDataId.SelektionStandard:      m_RBnRQUD2Standard.Checked = true;    break;
                    case VelnefenMB.MBusDataId.SelektionStichtag1:     m_RBnRQUD2Stichtag1.Checked = true;   break;
                    case VelnefenMB.MBusDataId.SelektionStichtag2:     m_RBnRQUD2Stichtag2.Checked = true;   break;
                    case VelnefenMB.MBusDataId.SelektionTextfeld:      m_RBnRQUD2Textfeld.Checked = true;    break;
                }

                m_LVwStandard.Items.Clear();

                List<VelnefenMB.CookedData> list;
                list = new List<VelnefenMB.CookedData>();
                // The format follows the short/long radio button. The telegram is fully fetched
                // before the progress bar appears, so the bar only tracks filling the list, not
                // the device exchange.
                m_Device.GetStandardTelegram(m_Selektion, m_RBtShort.Checked, ref list);
 
                m_Progress = GetProgressBar();
                m_Progress.SubProgressStartValue = 0;
                // One step per decoded row. Example: 12 entries give an end value of 12, and each
                // loop pass advances it by one.
                m_Progress.SubProgressEndValue = list.Count;
                m_Progress.Show();

                // Display data 
                UpdateAddresses();
                foreach (var data in list)
                {
                    // Sub-items are added in the column order set above: IndexA, IndexB, value,
                    // unit, kind, description.
                    ListViewItem item = m_LVwStandard.Items.Add(data.IndexA.ToString());
                    item.SubItems.Add(data.IndexB.ToString());
                    item.SubItems.Add(data.Value);
                    item.SubItems.Add(data.Unit);
                    item.SubItems.Add(data.Style);
                    item.SubItems.Add(data.Description);
                    // Pauses 50 ms per row on the calling thread. For example, 20 rows add about
                    // one second before the page is complete.
                    System.Threading.Thread.Sleep(50);
                    m_Progress.SubProgressNextStep();
                }
                m_BtnWrite.Text = T("Abfragen");
                // The query button is enabled here, while the parameter and service pages leave it
                // disabled.
                m_BtnWrite.Enabled = true;
            }
            catch (Exception ex)
            {
                LastError = "DisplayTabStandardTelegram\t" + ex.ToString();
            }
            finally
            {
                if (m_Progress != null)
                {
                    m_Progress.Close();
                }
            }
        }

        #endregion

        #region Velnefen specific decoding

        /// <summary>
        /// Returns the input unchanged if DateTime can parse it. Otherwise an integer is formatted
        /// as uppercase hex, padded to at least two digits, and decoded with
        /// MBus.HexCodeToDateTime, and only its time-of-day part is returned. Example: "255"
        /// becomes "FF" before decoding. Input that is neither a date nor an integer returns "---",
        /// and a decoding exception returns a text with the input and the exception.
        /// </summary>
        string DecodeTimeOfDay(string dataMBus)
        {
            // Default result for input that is neither a parseable date nor an integer.
            string sTime = "---";
            DateTime time;
            time = new DateTime();
            if (DateTime.TryParse(dataMBus, out time))
            {
                sTime = dataMBus;
            }
            else
            {
                try
                {
                    int data = 0;
                    if (int.TryParse(dataMBus, out data))
                    {
                        // X02 is a minimum width, not a limit. For example, 4660 becomes "1234",
                        // so larger values pass more hex digits to the decoder.
                        string sData = string.Format("{0:X02}", data);
                        sTime = MBus.HexCodeToDateTime(sData).TimeOfDay.ToString();
                    }
                }
                catch (Exception ex)
                {
                    sTime = string.Format("DecodeTimeOfDay: {0} -> {1}", dataMBus, ex.ToString());
                }
            }
            return sTime;
        }

        /// <summary>
        /// Same path as DecodeTimeOfDay, but the hex is padded to at least four digits and the
        /// result is the full date and time in dd.MM.yy HH:mm form. Example: "4660" becomes "1234"
        /// before decoding. A value of zero or less gives "???", although it is still passed to
        /// HexCodeToDateTime first, so an exception there returns the error text instead.
        /// </summary>
        string DecodeTimeAndDay(string dataMBus)
        {
            string sTime = "---";
            DateTime time;
            time = new DateTime();
            if (DateTime.TryParse(dataMBus, out time))
            {
                sTime = dataMBus;
            }
            else
            {
                try
                {
                    int data = 0;
                    if (int.TryParse(dataMBus, out data))
                    {
                        string sData = string.Format("{0:X04}", data);
                        // Formatting and decoding happen before the zero test, so input such as
                        // "0" still reaches HexCodeToDateTime.
                        DateTime date = MBus.HexCodeToDateTime(sData);
                        // Wenn Wert = 0 ist das Datum nicht gueltig
                        sTime = (0 < data) ? date.ToString("dd.MM.yy HH:mm") : "???";
                    }
                }
                catch (Exception ex)
                {
                    sTime = string.Format("DecodeTimeOfDay: {0} -> {1}", dataMBus, ex.ToString());
                }
            }
            return sTime;
        }

        /// <summary>
        /// Logger 1/2 period of storage
        /// </summary>
        string PeriodeAufzeichnung(uint index)
        {
            // Maps a logger storage-period code, counted in days, to text: 0 means none; 1, 2 and
            // 3 give that number of days; 7 gives one week; 15 gives half a month; 30 gives one
            // month. Any other code returns an empty string. Example: 7 returns "1 " followed by
            // the translation of "Woche".
            string sTime = "";
            try
            {
                switch (index)
                {
                    case (0): sTime = T("keine"); break;
                    case (1): sTime = "1 " + T("Tag"); break;
                    case (2): sTime = "2 " + T("Tage"); break;
                    case (3): sTime = "3 " + T("Tage"); break;
                    case (7): sTime = "1 " + T("Woche"); break;
                    case (15): sTime = "1/2 " + T("Monat"); break;
                    case (30): sTime = "1 " + T("Monat"); break;
                    default: sTime = ""; break;
                }
            }
            catch (Exception ex)
            {
                sTime = ex.ToString();
            }
            return sTime;
        }

        /// <summary>
        /// Logger 1/2 integration period of storage
        /// </summary>
        string IntegrationsZeit(uint index)
        {
            // Maps a logger integration time in minutes to text. Only 15, 30, 60 and 120 are
            // recognised, each shown as the number plus the translated word for minutes. Any other
            // value, including 0, returns an empty string, and an exception returns its text.
            string sTime = "";
            try
            {
                switch (index)
                {
                    case (15): sTime = "15 " + T("Minuten"); break;
                    case (30): sTime = "30 " + T("Minuten"); break;
                    case (60): sTime = "60 " + T("Minuten"); break;
                    case (120): sTime = "120 " + T("Minuten"); break;
                    default: sTime = ""; break;
                }
            }
            catch (Exception ex)
            {
                sTime = ex.ToString();
            }
            return sTime;
        }

        #endregion
    }
}
