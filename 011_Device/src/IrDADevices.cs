/*
 * Device operations over infrared, carried out through the native IrDASearch.dll. Every public
 * method opens a session with initSearch, lists the reachable IrDA devices with
 * searchForIrDADevices, works on them and ends with tearDownSearch. The two searches run inside a
 * BackgroundWorker and pass each meter that answers to the UI as DeviceData through
 * ReportProgress. getDataPointList turns the raw reply bytes into DataPoint entries using the
 * MBusRacLib COM component. The setter methods act only when exactly one IrDA device is in range,
 * and they throw when the device rejects the command.
 */
using System;
using System.Runtime.InteropServices;
using CyteLor;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.ComponentModel;
using MBusRacLib;

namespace Device
{
	/// <summary>
	/// Zusammenfassung für IrDADevices.
	/// </summary>
	public class IrDADevices : IDevice
    {

        #region WINAPI
		
        /// <summary>
        /// Each native call reports its status through the ref intErrorCode; the callers treat 0 as
        /// success and anything else as failure.
        /// </summary>
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
		public static extern void initSearch(ref Int32 intErrorCode);
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
		public static extern void tearDownSearch(ref Int32 intErrorCode);
        /// <summary>
        /// The three byte arrays are filled by the native side; the callers in this class size them
        /// 2, 3 and 262 bytes.
        /// </summary>
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void getDevice(ref Int32 intErrorCode, Int32 intDeviceIndex, ref Int32 intPrimaryAddress, ref Int32 intSecondaryAddress, [MarshalAs(UnmanagedType.LPArray)] Byte[] chrVersionByte, [MarshalAs(UnmanagedType.LPArray)] Byte[] chrManufacturerCode, [MarshalAs(UnmanagedType.LPArray)] Byte[] chrRawTelegram);
        /// <summary>
        /// Imported from DeviceConnection.dll, not from IrDASearch.dll like the other entries.
        /// </summary>
        [DllImport("DeviceConnection.dll", CharSet = CharSet.Ansi)]
        public static extern void getLastErrorMessage([MarshalAs(UnmanagedType.LPArray)] Byte[] chrErrorDescription);
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void searchForIrDADevices(ref Int32 intErrorCode, ref Int32 intNumberOfFoundDevices);
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void selectIrDADevice(ref Int32 intErrorCode, Int32 intDeviceIndex);
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void send_REQ_UD2(ref Int32 intErrorCode, Int32 intPrimaryAddress);
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void send_UD(ref Int32 intErrorCode, [MarshalAs(UnmanagedType.LPArray)] Byte[] chrSecondaryAddress);
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void receive_UD(ref Int32 intErrorCode, ref Int32 intMBusError);
        [DllImport("IrDASearch.dll", CharSet=CharSet.Ansi)]
        public static extern void send_NKE(ref Int32 intErrorCode);

        /// <summary>
        /// Polled after send_REQ_UD2. intMBusError becomes 0 once a reply has been read into the
        /// buffers.
        /// </summary>
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void readMeter(ref Int32 intErrorCode, ref Int32 intMBusError, ref Int32 intPrimaryAddress, ref Int32 intSecondaryAddress, [MarshalAs(UnmanagedType.LPArray)] Byte[] chrVersionByte, [MarshalAs(UnmanagedType.LPArray)] Byte[] chrManufacturerCode, [MarshalAs(UnmanagedType.LPArray)] Byte[] chrRawTelegram);

        /// <summary>
        /// The year is passed as two digits; see setDate.
        /// </summary>
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void setHighLevelDate(ref Int32 intErrorCode, Int32 intPrimaryAddress, Int32 intDay, Int32 intMonth, Int32 intYear, Int32 intHour, Int32 intMin);
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void setHighLevelBillingDate(ref Int32 intErrorCode, Int32 intPrimaryAddress, Int32 intBillingdateNumber, Int32 intDay, Int32 intMonth, Int32 intYear);
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void setHighLevelBaudrate(ref Int32 intErrorCode, Int32 intPrimaryAddress, Int32 intBaudrate);
        [DllImport("IrDASearch.dll", CharSet = CharSet.Ansi)]
        public static extern void appReset(ref Int32 intErrorCode, Int32 intPrimaryAddress);

        #endregion

        /// <summary>
        /// Device list handed in by the caller at construction.
        /// </summary>
        List<DeviceData> _arlFoundDevices;

        #region Konstruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="IrDADevices"/> class.
        /// </summary>
        /// <param name="arlDeviceList">The arl device list.</param>
        public IrDADevices(List<DeviceData> arlDeviceList)
        {
            _arlFoundDevices = arlDeviceList;
        }
        #endregion

        /// <summary>
        /// Primaries the search.
        /// </summary>
        /// <param name="bgwWorker">The BGW worker.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        /// <param name="intComPort">The int COM port.</param>
        /// <param name="intBaudrate">The int baudrate.</param>
        /// <param name="intTimeoutOffset">The int timeout offset.</param>
        /// <param name="intLowerValue">The int lower value.</param>
        /// <param name="intUpperValue">The int upper value.</param>
        /// <returns></returns>
        public void PrimarySearch(BackgroundWorker bgwWorker, DoWorkEventArgs e, int intComPort, int intBaudrate, int intTimeoutOffset, int intLowerValue, int intUpperValue)
        {
            bool blnDevicesFound = false;
            Int32 intErrorCode = 0;
            Int32 intNumberOfFoundDevices = 0;
            Int32 intMaxTimeout = 1000;
            // Starts non-zero so that the wait loop below runs at least once.
            Int32 intMBusError = 1;
            Int32 intIndex = 0;
            Int32 intPrimaryAddress = intLowerValue;
            Int32 intReadPrimaryAddress = 0;
            Int32 intSecondaryAddress = 0;
            byte[] chrVersionByte = new byte[2];
            string strVersion;
            byte[] chrManufacturerByte = new byte[3];
            string strManufacturer;
            // Receives the raw reply; the unused tail stays zero, and getDataPointList strips it
            // off.
            byte[] payloadBytes = new byte[262];

            // initSearch must succeed before any other native call, and tearDownSearch is called
            // only when it did.
            initSearch(ref intErrorCode);

            if (intErrorCode == 0)
            {
                searchForIrDADevices(ref intErrorCode, ref intNumberOfFoundDevices);
                if (intErrorCode == 0)
                {
                    // blnDevicesFound becomes true as soon as any IrDA device is present, even if
                    // no address on it answers. Cancellation is checked before each device.
                    for (intIndex = 0; (intIndex < intNumberOfFoundDevices) && (!bgwWorker.CancellationPending); intIndex++)
                    {
                        blnDevicesFound = true;

                        // Directs the following requests to the device at this index.
                        selectIrDADevice(ref intErrorCode, intIndex);
                        if (intErrorCode == 0)
                        {
                            intPrimaryAddress = intLowerValue;

                            // The range is inclusive; e.g. 1..5 sends five requests per device.
                            // Cancellation is checked before each address.
                            for (intPrimaryAddress = intLowerValue; (intPrimaryAddress) <= intUpperValue && (!bgwWorker.CancellationPending); intPrimaryAddress++)
                            {
                                // A budget of 1000 ms with 100 ms steps lets the wait loop poll
                                // up to ten times until the meter replies.
                                intMaxTimeout = 1000;
                                // Reset for every address; otherwise a 0 left over from the
                                // previous reply would skip the wait loop.
                                intMBusError = 1;

                                send_REQ_UD2(ref intErrorCode, intPrimaryAddress);

                                if (intErrorCode == 0)
                                {
                                    // Each pass sleeps before it reads. An address that answers
                                    // costs at least 100 ms, and a silent one costs about 1000 ms,
                                    // so a range of 20 silent addresses takes roughly 20 s per
                                    // device.
                                    while (intMaxTimeout > 0 && intMBusError != 0)
                                    {
                                        Thread.Sleep(100);
                                        intMaxTimeout -= 100;
                                        // readMeter overwrites intErrorCode on every poll, so only
                                        // the result of the last poll counts in the check below.
                                        readMeter(ref intErrorCode, ref intMBusError, ref intReadPrimaryAddress, ref intSecondaryAddress, chrVersionByte, chrManufacturerByte, payloadBytes);
                                    }

                                    // Both codes must be 0; a reply arriving after the last poll
                                    // is not picked up.
                                    if (intErrorCode == 0 && intMBusError == 0)
                                    {
                                        strVersion = System.Text.Encoding.Default.GetString(chrVersionByte);
                                        strManufacturer = System.Text.Encoding.Default.GetString(chrManufacturerByte);

                                        DeviceData dvdDeviceData = new DeviceData();
                                        // Takes the address reported in the reply, not the loop's
                                        // intPrimaryAddress.
                                        dvdDeviceData.PrimaryAddress = intReadPrimaryAddress;
                                        dvdDeviceData.SecondaryAddress = intSecondaryAddress;
                                        dvdDeviceData.ManufacturerCode = strManufacturer;
                                        dvdDeviceData.Version = strVersion;
                                        // Decodes the raw reply into named values with units.
                                        dvdDeviceData.DataPointList = getDataPointList(payloadBytes);

                                        // The DeviceData travels as the UserState of the
                                        // ProgressChanged event. ReportProgress throws
                                        // InvalidOperationException unless the worker has
                                        // WorkerReportsProgress set.
                                        bgwWorker.ReportProgress(0, dvdDeviceData);
                                    }
                                }
                            }
                        }
                    }
                }
                // Runs whenever initSearch succeeded, whether or not the inner steps failed. It
                // overwrites intErrorCode, and nothing reads that code afterwards.
                tearDownSearch(ref intErrorCode);
            }

            // When e.Cancel is true, reading e.Result in the RunWorkerCompleted handler throws,
            // even though Result is set below.
            if (bgwWorker.CancellationPending)
            {
                // Cancel the asynchronous operation.
                e.Cancel = true;
            }
            // True when at least one IrDA device was present, not when a meter answered.
            e.Result = blnDevicesFound;
        }

        /// <summary>
        /// Secondaries the search.
        /// </summary>
        /// <param name="bgwWorker">The BGW worker.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        /// <param name="intComPort">The int COM port.</param>
        /// <param name="intBaudrate">The int baudrate.</param>
        /// <param name="intTimeoutOffset">The int timeout offset.</param>
        /// <param name="intLowerValue">The int lower value.</param>
        /// <param name="intUpperValue">The int upper value.</param>
        /// <returns></returns>
        public void SecondarySearch(BackgroundWorker bgwWorker, DoWorkEventArgs e, int intComPort, int intBaudrate, int intTimeoutOffset, int intLowerValue, int intUpperValue)
        {
            // Unlike PrimarySearch, no addresses are scanned; each device found is read once with
            // getDevice.
            bool blnDevicesFound = false;
            Int32 intErrorCode = 0;
            Int32 intNumberOfFoundDevices = 0;
            Int32 intIndex = 0;
            Int32 intPrimaryAddress = 0;
            Int32 intSecondaryAddress = 0;
            byte[] chrVersionByte = new byte[2];
            string strVersion;
            byte[] chrManufacturerByte = new byte[3];
            string strManufacturer;
            byte[] payloadBytes = new byte[262];

            initSearch(ref intErrorCode);

            if (intErrorCode == 0)
            {
                searchForIrDADevices(ref intErrorCode, ref intNumberOfFoundDevices);
                // With zero devices the loop is skipped and the result stays false.
                if (intErrorCode == 0 && intNumberOfFoundDevices > 0)
                {
                    for (intIndex = 0; (intIndex < intNumberOfFoundDevices) && (!bgwWorker.CancellationPending); intIndex++)
                    {
                        blnDevicesFound = true;

                        // Reads data about the device at this index directly, without
                        // selectIrDADevice or polling.
                        getDevice(ref intErrorCode, intIndex, ref intPrimaryAddress, ref intSecondaryAddress, chrVersionByte, chrManufacturerByte, payloadBytes);
                        if (intErrorCode == 0)
                        {
                            strVersion = System.Text.Encoding.Default.GetString(chrVersionByte);
                            strManufacturer = System.Text.Encoding.Default.GetString(chrManufacturerByte);

                            DeviceData dvdDeviceData = new DeviceData();
                            dvdDeviceData.PrimaryAddress = intPrimaryAddress;
                            dvdDeviceData.SecondaryAddress = intSecondaryAddress;
                            dvdDeviceData.ManufacturerCode = strManufacturer;
                            dvdDeviceData.Version = strVersion;
                            dvdDeviceData.DataPointList = getDataPointList(payloadBytes);

                            bgwWorker.ReportProgress(0, dvdDeviceData);
                        }
                    }
                }
                // Ends the session even if getDevice failed for some devices.
                tearDownSearch(ref intErrorCode);
            }

            if (bgwWorker.CancellationPending)
            {
                // Cancel the asynchronous operation.
                e.Cancel = true;
            }
            e.Result = blnDevicesFound;
        }

        /// <summary>
        /// Sets the date.
        /// </summary>
        /// <param name="intComPort">The int COM port.</param>
        /// <param name="intBaudrate">The int baudrate.</param>
        /// <param name="intTimeoutOffset">The int timeout offset.</param>
        /// <param name="intPrimaryAddress">The int primary address.</param>
        /// <param name="dttDate">The DTT date.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// </exception>
        public bool setDate(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress, DateTime dttDate)
        {
            // Stays false unless exactly one device is present; with zero or several devices,
            // nothing is sent.
            bool blnDeviceFound = false;

            Int32 intErrorCode = 0;
            Int32 intNumberOfFoundDevices = 0;

            initSearch(ref intErrorCode);

            if (intErrorCode == 0)
            {
                searchForIrDADevices(ref intErrorCode, ref intNumberOfFoundDevices);
                // Requiring exactly one device makes index 0 the only possible target.
                if ((intErrorCode == 0) && (intNumberOfFoundDevices == 1))
                {
                    blnDeviceFound = true;

                    selectIrDADevice(ref intErrorCode, 0);
                    if (intErrorCode == 0)
                    {
                        // Only the last two digits of the year are sent, via the "yy" format; e.g.
                        // a year ending in 07 becomes 7.
                        setHighLevelDate(ref intErrorCode, intPrimaryAddress, dttDate.Day, dttDate.Month, int.Parse(dttDate.ToString("yy")), dttDate.Hour, dttDate.Minute);

                        if (intErrorCode != 0)
                        {
                            // The session is closed here because the throw skips the
                            // tearDownSearch call below.
                            tearDownSearch(ref intErrorCode);
                            // The message joins the localized "commanderror" text, the address and
                            // the date, separated by a line break and a tab.
                            throw new System.Exception(ResourceFormatter.CreateInstance().getString("commanderror") + ":\r\n" + intPrimaryAddress.ToString() + "\t" + dttDate.ToString("dd.MM.yy HH:mm"));
                        }
                    }
                }
                tearDownSearch(ref intErrorCode);
            }
            // Only reports whether exactly one device was present; errors from the command itself
            // arrive as the exception above.
            return blnDeviceFound;
        }

        /// <summary>
        /// Sets the billing date.
        /// </summary>
        /// <param name="intComPort">The int COM port.</param>
        /// <param name="intBaudrate">The int baudrate.</param>
        /// <param name="intTimeoutOffset">The int timeout offset.</param>
        /// <param name="intPrimaryAddress">The int primary address.</param>
        /// <param name="intBillingDateNumber">The int billing date number.</param>
        /// <param name="dttDate">The DTT date.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// </exception>
        public bool setBillingDate(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress, int intBillingDateNumber, DateTime dttDate)
        {
            // Follows the same session pattern as setDate: act only with exactly one device, close
            // before throwing.
            bool blnDeviceFound = false;

            Int32 intErrorCode = 0;
            Int32 intNumberOfFoundDevices = 0;

            initSearch(ref intErrorCode);

            if (intErrorCode == 0)
            {
                searchForIrDADevices(ref intErrorCode, ref intNumberOfFoundDevices);
                if ((intErrorCode == 0) && (intNumberOfFoundDevices == 1))
                {
                    blnDeviceFound = true;

                    selectIrDADevice(ref intErrorCode, 0);
                    if (intErrorCode == 0)
                    {
                        // The billing date number is passed through as given, and only day, month
                        // and two-digit year are sent.
                        setHighLevelBillingDate(ref intErrorCode, intPrimaryAddress, intBillingDateNumber, dttDate.Day, dttDate.Month, int.Parse(dttDate.ToString("yy")));

                        if (intErrorCode != 0)
                        {
                            tearDownSearch(ref intErrorCode);
                            // The message lists the address, billing date number and date,
                            // separated by tabs.
                            throw new System.Exception(ResourceFormatter.CreateInstance().getString("commanderror") + ":\r\n" + intPrimaryAddress.ToString() + "\t" + intBillingDateNumber.ToString() + "\t" + dttDate.ToString("dd.MM.yy"));
                        }
                    }
                }
                tearDownSearch(ref intErrorCode);
            }
            return blnDeviceFound;
        }

        /// <summary>
        /// Sets the baudrate.
        /// </summary>
        /// <param name="intComPort">The int COM port.</param>
        /// <param name="intBaudrate">The int baudrate.</param>
        /// <param name="intTimeoutOffset">The int timeout offset.</param>
        /// <param name="intPrimaryAddress">The int primary address.</param>
        /// <param name="intNewBaudrate">The int new baudrate.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// </exception>
        public bool setBaudrate(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress, int intNewBaudrate)
        {
            // Follows the same pattern as setDate, but changes the meter's baud rate.
            bool blnDeviceFound = false;

            Int32 intErrorCode = 0;
            Int32 intNumberOfFoundDevices = 0;

            initSearch(ref intErrorCode);

            if (intErrorCode == 0)
            {
                searchForIrDADevices(ref intErrorCode, ref intNumberOfFoundDevices);
                if ((intErrorCode == 0) && (intNumberOfFoundDevices == 1))
                {
                    blnDeviceFound = true;

                    selectIrDADevice(ref intErrorCode, 0);
                    if (intErrorCode == 0)
                    {
                        // intNewBaudrate is passed unchanged; no value check happens on this side.
                        setHighLevelBaudrate(ref intErrorCode, intPrimaryAddress, intNewBaudrate);

                        if (intErrorCode != 0)
                        {
                            tearDownSearch(ref intErrorCode);
                            throw new System.Exception(ResourceFormatter.CreateInstance().getString("commanderror") + ":\r\n" + intPrimaryAddress.ToString() + "\t" + intNewBaudrate.ToString());
                        }
                    }
                }
                tearDownSearch(ref intErrorCode);
            }
            return blnDeviceFound;
        }

        /// <summary>
        /// Apps the reset.
        /// </summary>
        /// <param name="intComPort">The int COM port.</param>
        /// <param name="intBaudrate">The int baudrate.</param>
        /// <param name="intTimeoutOffset">The int timeout offset.</param>
        /// <param name="intPrimaryAddress">The int primary address.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">
        /// </exception>
        public bool appReset(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress)
        {
            // The same pattern as setDate, for a reset command.
            bool blnDeviceFound = false;

            Int32 intErrorCode = 0;
            Int32 intNumberOfFoundDevices = 0;

            initSearch(ref intErrorCode);

            if (intErrorCode == 0)
            {
                searchForIrDADevices(ref intErrorCode, ref intNumberOfFoundDevices);
                if ((intErrorCode == 0) && (intNumberOfFoundDevices == 1))
                {
                    blnDeviceFound = true;

                    selectIrDADevice(ref intErrorCode, 0);
                    if (intErrorCode == 0)
                    {
                        // The ref argument selects the native appReset(ref Int32, Int32) rather
                        // than this four-argument method, so there is no recursion.
                        appReset(ref intErrorCode, intPrimaryAddress);

                        if (intErrorCode != 0)
                        {
                            tearDownSearch(ref intErrorCode);
                            // The message holds only the address, followed by a tab.
                            throw new System.Exception(ResourceFormatter.CreateInstance().getString("commanderror") + ":\r\n" + intPrimaryAddress.ToString() + "\t");
                        }
                    }
                }
                tearDownSearch(ref intErrorCode);
            }
            return blnDeviceFound;
        }

        /// <summary>
        /// Gets the data point list.
        /// </summary>
        /// <param name="btyRawTelegram">The bty raw telegram.</param>
        /// <returns></returns>
        private List<DataPoint> getDataPointList(byte[] btyRawTelegram)
        {
            // 30 is only the starting capacity; the list grows for longer replies.
            List<DataPoint> arlDataPoints = new List<DataPoint>(30);

            // A new COM object is created for each decoded telegram.
            MBusRacLib.MBusRacDCOMClass objRac = new MBusRacLib.MBusRacDCOMClass();
            // Bytewerte übernehmen, Nullen am Ende löschen und konvertieren:
            string strHex = BitConverter.ToString(btyRawTelegram).Replace("-", "").TrimEnd(new char[] { '0' });

            objRac.APPInterpretTelegramHex(strHex);
            // The interpreted telegram is read back as text with decimal values, and the regex
            // below parses that text.
            string strCookedData = objRac.APPRetrieveCookedDataDec;

            // Each match needs 36 digits, a five-character type, a lazy header, an optional
            // bracketed unit and a value between two "|" characters. For example, 36 digits
            // followed by "INST Energy [kWh]|123|" give Header "Energy " with its trailing space,
            // Unit "[kWh]" and Value "123". Singleline lets ".*?" run across line breaks.
            Regex regExCookedData = new Regex(@"[0-9]{36}(?<Type>[A-Za-z]{1}[A-Za-z0-9 ]{4})(?<Header>[A-Za-z #]*?)(?<Unit>\x5B{1}.*?\x5D{1}.*?){0,1}\x7C{1}(?<Value>.*?)\x7C{1}", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // A null cooked-data string yields an empty list.
            if (regExCookedData != null && strCookedData != null)
            {
                MatchCollection mlcCookedData = regExCookedData.Matches(strCookedData);

                if (mlcCookedData != null)
                {
                    DataPoint dtaDataPoint = null;

                    foreach (Match mchMatch in mlcCookedData)
                    {

                        dtaDataPoint = new DataPoint();

                        dtaDataPoint.Name = mchMatch.Groups["Header"].Value;
                        dtaDataPoint.Value = mchMatch.Groups["Value"].Value;
                        // The Unit keeps its brackets, and it is an empty string when the record
                        // has no unit.
                        dtaDataPoint.Unit = mchMatch.Groups["Unit"].Value;

                        arlDataPoints.Add(dtaDataPoint);
                    }
                }

            }

            // Empty when no record matched; the callers store it as DataPointList either way.
            return arlDataPoints;
        }
	}
}
