/*
 * Talks to meters on a serial port through MBusRacDCOMClass. Every public method builds a fresh
 * interface with initialiseInterface, does its work only when APPIsComOpen reads 0, and closes the
 * interface on both outcomes. PrimarySearch walks each primary address in a range, while
 * SecondarySearch walks an eight-digit address mask held in a byte array, narrowing or stepping it
 * after each reply. Both searches pass the meters built by getMeter to the BackgroundWorker's
 * ReportProgress and stop on cancellation. The set methods and appReset each send one hex message
 * and return only whether the port opened.
 */
using System;
using System.Collections.Generic;
using MBusRacLib;
using Device;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Threading;

namespace Device
{
    public class COMDevices : IDevice
    {
      #region private fields
        private List<DeviceData> _arlFoundDevices;
        #endregion
    #region con-/destructors

        public COMDevices(List<DeviceData> arlFoundMeters)
        {
            _arlFoundDevices = arlFoundMeters;
        }

    #endregion

    #region initialisation

        /// <summary>
        /// Creates a new library object on each call, sets fixed timing and retry values plus the
        /// caller's timeout offset, opens the port, and sets DTR and RTS. It does not check whether
        /// opening worked; callers test APPIsComOpen == 0 themselves and close the object on both
        /// outcomes.
        /// </summary>
        private MBusRacDCOMClass initialiseInterface(int intComPort, int intBaudrate, int intTimeoutOffset)
        {
            MBusRacDCOMClass mbsMbus = new MBusRacDCOMClass();
            mbsMbus.COMTimeout = 330;
            mbsMbus.COMTimeoutOffset = intTimeoutOffset;
            mbsMbus.COMTimeoutByte = 50;
            mbsMbus.COMDeadtime = 11;
            mbsMbus.COMRetries = 3;
            mbsMbus.APPInitCom(intComPort, intBaudrate);
            mbsMbus.COMSetDTR();
            mbsMbus.COMSetRTS();
            return mbsMbus;
        }

        private void closeInterface(MBusRacDCOMClass mbsMbus)
        {
            mbsMbus.COMClose();
        }

    #endregion

    #region functions

        /// <summary>
        /// Returns null when the current raw hex is shorter than 40 characters, the length
        /// Substring(38, 2) needs. In a secondary search it also returns null when the decoded
        /// address lies outside the bounds, since a mask can cover addresses beyond either bound. A
        /// primary search keeps every reply.
        /// </summary>
        private DeviceData getMeter(MBusRacDCOMClass mbsMbus, int intLowerValue, int intUpperValue, bool bolSecondarySearch)
        {
            DeviceData mtrFoundMeter = null;
            string strRawdata = mbsMbus.APPRetrieveRawDataHex;
            if (strRawdata.Length >= 40)
            {
                int intPrimaryAddress = mbsMbus.APPAField;
                
                string strManufacturerId = mbsMbus.APPManufacturerIDAsc;
                string strVersion = strRawdata.Substring(38, 2);
                string strAdrBCD = "";
                // Eight hex characters from index 26 hold the address lowest byte first, and the
                // loop takes the pairs from the end, so "78563412" becomes "12345678". int.Parse
                // then reads the result as decimal and throws FormatException on any non-digit.
                string strBCDAddr = strRawdata.Substring(26, 8);
                for (int i = strBCDAddr.Length - 1; i >= 0; i -= 2)
                {
                    strAdrBCD += strBCDAddr[i - 1];
                    strAdrBCD += strBCDAddr[i];
                }
                if (!bolSecondarySearch || (bolSecondarySearch && int.Parse(strAdrBCD) >= intLowerValue && int.Parse(strAdrBCD) <= intUpperValue))
                {
                    mtrFoundMeter = new DeviceData();
                    mtrFoundMeter.PrimaryAddress = intPrimaryAddress;
                    mtrFoundMeter.SecondaryAddress = int.Parse(strAdrBCD);
                    mtrFoundMeter.ManufacturerCode = strManufacturerId;
                    mtrFoundMeter.Version = strVersion;
                    mtrFoundMeter.DataPointList = getDataPointList(mbsMbus);
                }
            }
            return mtrFoundMeter;
        }

        /// <summary>
        /// Writes the digits as address text, taking the pairs from the end. For example,
        /// 1,2,3,4,5,6,7,8 gives "78563412", and 1,2 followed by six 0x0F values gives "FFFFFF12".
        /// The index i runs 7, 5, 3, 1 over the eight-value array.
        /// </summary>
        private string getMBusAddress(byte[] btySecondaryAddress)
        {
            string strRetVal = "";
            for (int i = btySecondaryAddress.Length - 1; i > 0; i -= 2)
            {
                strRetVal += btySecondaryAddress[i - 1].ToString("X") + btySecondaryAddress[i].ToString("X");
            }
            return strRetVal;
        }

        /// <summary>
        /// Sets every digit from intPosition onward to 0x0F, in place. With intPosition 8 nothing
        /// changes, so the full address is sent.
        /// </summary>
        private byte[] fillHexFFrom(int intPosition, byte[] btySecondaryAddress)
        {
            for (int i = intPosition; i < btySecondaryAddress.Length; i++)
            {
                btySecondaryAddress[i] = 0x0F;
            }
            return btySecondaryAddress;
        }

        /// <summary>
        /// Polls every 10 ms while APPReceiveTest reads 255; the loop has no limit of its own.
        /// </summary>
        private void waitForPossibleAnswer(MBusRacDCOMClass mbsMbus)
        {
            while (mbsMbus.APPReceiveTest == 255)
            {
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Raises the digit at intPosition by one; when it reaches 10, the position moves one digit
        /// left and that digit is raised instead. For example, 1,2,9 at position 2 becomes 1,3,10
        /// at position 1, and fillHexFFrom overwrites the leftover 10 on the next pass. Returns
        /// true only when digit 0 reaches 10.
        /// </summary>
        private bool processNextStep(ref int intPosition, ref byte[] btySecondaryAddress)
        {
            bool retVal = false;
            btySecondaryAddress[intPosition] = (byte)(btySecondaryAddress[intPosition] + 1);
            if (btySecondaryAddress[intPosition] >= 1 + 9)
            {
                if (intPosition > 0)
                {
                    intPosition = intPosition - 1;
                    btySecondaryAddress[intPosition] = (byte)(btySecondaryAddress[intPosition] + 1);
                }
                else
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads the array as a decimal number, weighting index i by 10^(7 - i). Values of 10 or
        /// more add nothing, so 1,2 followed by six 0x0F values gives 12000000, the lowest address
        /// that mask covers.
        /// </summary>
        private int getActualSecondaryAddress(byte[] btySecondaryAddress)
        {
            int ret = 0;
            int intDigitValue = 0;
            for (int i = btySecondaryAddress.Length - 1; i >= 0; i--)
            {
                if (btySecondaryAddress[i] < 10)
                {
                    intDigitValue = btySecondaryAddress[i];
                    for (int j = 0; j < btySecondaryAddress.Length - 1 - i; j++)
                    {
                        intDigitValue *= 10;
                    }
                    ret += intDigitValue;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the digit of intNumber at intIndex in its eight-digit, zero-padded form. For
        /// 1234 the padded text is "000000001234", so index 4 reads Substring(8, 1) = "1" and index
        /// 0 reads "0".
        /// </summary>
        private byte getNibbleAtPosition(int intIndex, int intNumber)
        {
            string strNumber = "00000000" + intNumber.ToString();
            strNumber = strNumber.Substring(strNumber.Length - 8 + intIndex, 1);
            return byte.Parse(strNumber);
        }
        #endregion

        #region datapoint processing

        private List<DataPoint> getDataPointList(MBusRacDCOMClass mbsMbus)
        {
            List<DataPoint> lstDataPoints = new List<DataPoint>(30);
            
            string strTelegram = mbsMbus.APPRetrieveCookedDataDec;
            // Each match needs 36 digits, then a five-character type starting with a letter, then
            // a header of letters, spaces and '#'. An optional unit starting with a bracketed part
            // may follow, and then a value between two '|'. The type group is not stored, and a
            // null telegram yields an empty list.
            Regex rxpHeader = new Regex(@"[0-9]{36}(?<Type>[A-Za-z]{1}[A-Za-z0-9 ]{4})(?<Header>[A-Za-z #]*?)(?<Unit>\x5B{1}.*?\x5D{1}.*?){0,1}\x7C{1}(?<Value>.*?)\x7C{1}", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (rxpHeader != null && strTelegram != null)
            {
                MatchCollection mtcHeader = rxpHeader.Matches(strTelegram);
                if (mtcHeader != null)
                {
                    DataPoint dtpDataPoint = null;
                    foreach (Match m in mtcHeader)
                    {
                        dtpDataPoint = new DataPoint();
                        dtpDataPoint.Name = m.Groups["Header"].Value;
                        dtpDataPoint.Value = m.Groups["Value"].Value;
                        // When the optional unit group is absent, its Value is the empty string,
                        // not null.
                        dtpDataPoint.Unit = m.Groups["Unit"].Value;
                        lstDataPoints.Add(dtpDataPoint);
                    }
                }
            }
            return lstDataPoints;
        }
        #endregion

        #region search

        /// <summary>
        /// Calls APPREQUD2 for each primary address from intLowerValue to intUpperValue inclusive,
        /// checking cancellation before each one. e.Result is true whenever the port opened, even
        /// if no meter answered.
        /// </summary>
        public void PrimarySearch(BackgroundWorker bgwWorker, DoWorkEventArgs e, int intComPort, int intBaudrate, int intTimeoutOffset, int intLowerValue, int intUpperValue)
        {
            bool bolSuccess = false;
            MBusRacDCOMClass mbsMbus = initialiseInterface(intComPort, intBaudrate, intTimeoutOffset);
            if (mbsMbus.APPIsComOpen == 0)
            {
                bolSuccess = true;
                for (int i = intLowerValue; i <= intUpperValue && !bgwWorker.CancellationPending; i++)
                {
                    mbsMbus.APPREQUD2(i);
                    // Waits in 2 ms steps, again with no limit of its own.
                    while (mbsMbus.APPReceiveTest == 0xFF)
                    {
                        Thread.Sleep(2);
                    }
                    // Replies whose test value is 4 are skipped. getMeter receives false here, so
                    // it ignores the bounds and keeps any reply of at least 40 characters.
                    if (mbsMbus.APPReceiveTest != 4)
                    {
                        DeviceData mtrFoundMeter = getMeter(mbsMbus, intLowerValue, intUpperValue, false);
                        if (mtrFoundMeter != null)
                        {
                            bgwWorker.ReportProgress(0, mtrFoundMeter);
                        }
                    }
                }
                if(bgwWorker.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
            closeInterface(mbsMbus);
            e.Result = bolSuccess;
        }

        /// <summary>
        /// intPosition marks the last fixed digit, and all later digits are sent open. Each pass
        /// sends the mask to address 253 and, if bit 0 of APPReceiveError is clear, calls
        /// APPREQUD2(253); it then reports, narrows or steps. The loop ends when digit 0 overflows,
        /// when the lowest covered address exceeds intUpperValue, or on cancellation.
        /// </summary>
        public void SecondarySearch(BackgroundWorker bgwWorker, DoWorkEventArgs e, int intComPort, int intBaudrate, int intTimeoutOffset, int intLowerValue, int intUpperValue)
        {
            bool bolSuccess = false;
            int intWaitTime = 100;
            MBusRacDCOMClass mbsMbus = initialiseInterface(intComPort, intBaudrate, intTimeoutOffset);
            if (mbsMbus.APPIsComOpen == 0)
            {
                bolSuccess = true;
                int intPosition = 0;
                int intBasisAdr = 0;

                byte[] btySecondaryAddress = new byte[8];

                bool bolEnd = false;

                btySecondaryAddress[0] = 0;
                // The full range starts with only digit 0 fixed, at 0. Any other range starts at
                // the lower bound as a full address at position 7, so a lower bound of 1234 gives
                // digits 0,0,0,0,1,2,3,4.
                if (!(intLowerValue == 0 && intUpperValue == 99999999))
                {
                    intPosition = 7;

                    for (int i = 0; i < btySecondaryAddress.Length; i++)
                    {
                        btySecondaryAddress[i] = getNibbleAtPosition(i, intLowerValue);
                    }
                }
                // Stops on overflow of digit 0, on cancellation, or when the digits pass the
                // upper bound.
                while (!bolEnd && (intBasisAdr <= intUpperValue && !bgwWorker.CancellationPending))
                {
                    Thread.Sleep(intWaitTime);
                    btySecondaryAddress = fillHexFFrom(intPosition + 1, btySecondaryAddress);
                    // The mask text sits between the fixed prefix "52" and the fixed suffix
                    // "FFFFFFFF".
                    mbsMbus.APPSNDUDHex(253, "52" + getMBusAddress(btySecondaryAddress) + "FFFFFFFF");
                    waitForPossibleAnswer(mbsMbus);
                    if ((mbsMbus.APPReceiveError & 0x01) == 0)
                    {
                        mbsMbus.APPREQUD2(253);
                        waitForPossibleAnswer(mbsMbus);
                        if ((mbsMbus.APPReceiveError & 0x01) == 0 || mbsMbus.APPReceiveTest == 4)
                        {
                            // A clean reply is one meter: report it and step to the next value. A
                            // reply that is not clean narrows the mask by one digit, starting from
                            // the lower bound's digit there while the digits before it are the lower
                            // bound's, else from 0. At the last digit it steps instead.
                            if (mbsMbus.APPReceiveError == 0 && mbsMbus.APPReceiveTest != 4)
                            {
                                DeviceData mtrFoundMeter = getMeter(mbsMbus, intLowerValue, intUpperValue, true);
                                if (mtrFoundMeter != null)
                                {
                                    bgwWorker.ReportProgress(0, mtrFoundMeter);
                                }
                                bolEnd = processNextStep(ref intPosition, ref btySecondaryAddress);
                            }

                            else if (intPosition < 7)
                            {
                                intPosition++;
                                // Example: with lower bound 12345678, digits 1,2 fixed and the
                                // position now 2, intDivisor is 10^6. Both 12000000 / 10^6 and
                                // 12345678 / 10^6 equal 12, so digit 2 starts at 3; with 1,3 fixed
                                // instead, it would start at 0.
                                int intDivisor = (int)Math.Pow(10, 8 - intPosition);
                                btySecondaryAddress[intPosition] = getActualSecondaryAddress(btySecondaryAddress) / intDivisor == intLowerValue / intDivisor ? getNibbleAtPosition(intPosition, intLowerValue) : (byte)0;
                            }
                            else
                            {
                                bolEnd = processNextStep(ref intPosition, ref btySecondaryAddress);
                            }
                        }
                        else
                        {
                            bolEnd = processNextStep(ref intPosition, ref btySecondaryAddress);
                        }
                    }
                    else
                    {
                        bolEnd = processNextStep(ref intPosition, ref btySecondaryAddress);
                    }
                    // Open digits count as 0 here. For example, with upper bound 12999999 and
                    // digits 1,3 fixed, this gives 13000000 and the loop ends.
                    intBasisAdr = getActualSecondaryAddress(btySecondaryAddress);
                }
                if (bgwWorker.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
            e.Result = bolSuccess;
            closeInterface(mbsMbus);
        }
        #endregion

        #region device functionality

        /// <summary>
        /// Sends the date and time, formatted "dd.MM.yy HH:mm" and converted by
        /// get_APPDateToHexAsc, after a fixed prefix. A true result means only that the port
        /// opened.
        /// </summary>
        public bool setDate(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress, DateTime dttDate)
        {
            bool bolSuccess = false;
            MBusRacDCOMClass mbsMbus = initialiseInterface(intComPort, intBaudrate, intTimeoutOffset);
            if (mbsMbus.APPIsComOpen == 0)
            {
                bolSuccess = true;
                string strMessage = "51" + "046D" + mbsMbus.get_APPDateToHexAsc(dttDate.ToString("dd.MM.yy HH:mm"));
                mbsMbus.OPTFCBSNDUDOption = 4;
                mbsMbus.OPTFCBFCVoffat255 = 0;
                mbsMbus.APPSNDUDHex(intPrimaryAddress, strMessage);
            }
            closeInterface(mbsMbus);
            return bolSuccess;
        }

        public bool setBillingDate(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress, int intBillingDateNumber, DateTime dttDate)
        {
            bool bolSuccess = false;
            MBusRacDCOMClass mbsMbus = initialiseInterface(intComPort, intBaudrate, intTimeoutOffset);
            if (mbsMbus.APPIsComOpen == 0)
            {
                bolSuccess = true;
                string strMessage = "51";
                mbsMbus.OPTFCBSNDUDOption = 4;
                mbsMbus.OPTFCBFCVoffat255 = 0;
                // Only 1 and 2 add a prefix; any other number sends "51" followed directly by the
                // date, which is given to the day.
                switch (intBillingDateNumber)
                {
                    case 1:
                        strMessage += "42EC7E";
                        break;
                    case 2:
                        strMessage += "8201EC7E";
                        break;
                }
                strMessage += mbsMbus.get_APPDateToHexAsc(dttDate.ToString("dd.MM.yy"));
                mbsMbus.APPSNDUDHex(intPrimaryAddress, strMessage);
            }
            closeInterface(mbsMbus);
            return bolSuccess;
        }

        public bool setBaudrate(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress, int intNewBaudrate)
        {
            bool bolSuccess = false;
            MBusRacDCOMClass mbsMbus = initialiseInterface(intComPort, intBaudrate, intTimeoutOffset);
            if (mbsMbus.APPIsComOpen == 0)
            {
                bolSuccess = true;
                string strMessage = "";
                mbsMbus.OPTFCBSNDUDOption = 4;
                mbsMbus.OPTFCBFCVoffat255 = 0;
                // 300, 2400 and 9600 map to "B8", "BB" and "BD"; any other value leaves the
                // message empty. The port itself opens at intBaudrate.
                switch (intNewBaudrate)
                {
                    case 300:
                        strMessage = "B8";
                        break;
                    case 2400:
                        strMessage = "BB";
                        break;
                    case 9600:
                        strMessage = "BD";
                        break;
                }
                mbsMbus.APPSNDUDHex(intPrimaryAddress, strMessage);
            }
            closeInterface(mbsMbus);
            return bolSuccess;
        }
        
        /// <summary>
        /// Sends "50". OPTFCBFCVoffat255 is set before the open check, and OPTFCBSNDUDOption is not
        /// set here, unlike in the other senders.
        /// </summary>
        public bool appReset(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress)
        {
            bool bolSuccess = false;
            MBusRacDCOMClass mbsMbus = initialiseInterface(intComPort, intBaudrate, intTimeoutOffset);
            mbsMbus.OPTFCBFCVoffat255 = 0;
            if (mbsMbus.APPIsComOpen==0)
            {
                mbsMbus.APPSNDUDHex(intPrimaryAddress, "50");
                bolSuccess = true;
            }
            closeInterface(mbsMbus);
            return bolSuccess;
        }

        #endregion
    }
}
