using System;
using System.Text;

namespace aquadataPlugin
{
    /// <summary>
    /// Liest und schreibt die Parameter eines aquadata Wasserzählers über den MBus.
    /// Jede öffentliche Methode öffnet und schließt den COM-Port selbst.
    /// </summary>
    public class AquadataCommunicator
    {
        private int _intComPort;
        private int _intBaudrate;
        private int _intTimeoutOffset;
        private int _intConnectionType;

        public AquadataCommunicator(String strComPort, int intBaudrate, int intConnectionType, int intTimeoutOffset)
        {
            // Expects a name like "COM3": the number after the first three characters is the port.
            _intComPort = Int32.Parse(strComPort.Substring(3, strComPort.Length - 3));
            _intBaudrate = intBaudrate;
            _intConnectionType = intConnectionType;
            _intTimeoutOffset = intTimeoutOffset;
        }

        /**
         *  opens the CommPort with the configured baudrate and timeouts
         */
        private MBusRacLib.MBusRacDCOMClass initCOMPort()
        {
            MBusRacLib.MBusRacDCOMClass mbsMBus = new MBusRacLib.MBusRacDCOMClass();

            mbsMBus.COMTimeout = 330;
            mbsMBus.COMTimeoutOffset = _intTimeoutOffset;
            mbsMBus.COMTimeoutByte = 50;
            mbsMBus.COMDeadtime = 11;
            mbsMBus.COMRetries = 3;
            mbsMBus.APPInitCom(_intComPort, _intBaudrate);
            mbsMBus.COMSetDTR();
            mbsMBus.COMSetRTS();
            return mbsMBus;
        }

        /**
         *  close the commport connection
         */
        private void closeCOMPort(MBusRacLib.MBusRacDCOMClass mbsMBus)
        {
            if (mbsMBus != null)
            {
                mbsMBus.COMClose();
            }
        }

        /**
         *  init the connection by broadcast, primary address or with select by secondary address
         *  returns the used primary address
         */
        private int initConnection(MBusRacLib.MBusRacDCOMClass mbsMBus, int intPrimaryAddress, int intSecondaryAddress)
        {
            int intUsedAddress = 0;

            switch (_intConnectionType)
            {
                case 0:     // broadcast (point to point)
                    intUsedAddress = 0xFE;
                    break;
                case 1:     // primary
                    intUsedAddress = intPrimaryAddress;
                    break;
                case 2:     // secondary
                    // 0xFD addresses the device selected by "52" + secondary address + wildcards.
                    intUsedAddress = 0xFD;
                    mbsMBus.APPSNDUDHex(intUsedAddress, "52" + getMBusSecondaryAddress(intSecondaryAddress) + "FFFFFFFF");
                    if (!waitForReceivedAnswer(mbsMBus))
                    {
                        throw new Exception(ResourceFormatter.CreateInstance().getString("KommunikationFehlgeschlagen"));
                    }
                    break;
            }

            return intUsedAddress;
        }

        /**
         *  close connection (depending on the connection type)
         */
        private void closeConnection(MBusRacLib.MBusRacDCOMClass mbsMBus, int intUsedAddress)
        {
            // Only a device selected by its secondary address has to be deselected.
            if (mbsMBus != null && _intConnectionType == 2)
            {
                mbsMBus.APPSNDNKE(intUsedAddress);
                waitForReceivedAnswer(mbsMBus);
            }
        }

        /**
         *  encodes the int address into a mbus-hex-address
         *  example:
         *  intAddress = 12345678
         *  -> return 78563412
         */
        private String getMBusSecondaryAddress(int intAddress)
        {
            String strReturn = "";
            String strTemp;

            strTemp = "00000000" + intAddress;
            strTemp = strTemp.Substring(strTemp.Length - 8, 8);

            for (int i = strTemp.Length; i > 0; i -= 2)
            {
                strReturn = strReturn + strTemp.Substring(i - 2, 2);
            }

            return strReturn;
        }

        /**
         *  waits until an answer was received, returns false on timeout
         */
        private bool waitForReceivedAnswer(MBusRacLib.MBusRacDCOMClass mbsCommunicator)
        {
            while (mbsCommunicator.APPReceiveTest == 255)
            {
                System.Threading.Thread.Sleep(10);
            }

            // Status 4 is the timeout; an error or collision (bit 0) counts as no answer as well.
            return (mbsCommunicator.APPReceiveTest != 4 && (mbsCommunicator.APPReceiveError & 1) == 0);
        }

        /**
         *  send the mbus telegram in hex-format
         *  a not short telegram is sent as data records (CI 51) to the used address
         */
        private bool sendRawDataHex(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intUsedAddress, String strTelegram, bool bolShortTelegram)
        {
            bool bolSuccess = false;

            mbsCommunicator.APPSNDUDHex(intUsedAddress, (bolShortTelegram ? "" : "51") + strTelegram);

            if (waitForReceivedAnswer(mbsCommunicator))
            {
                // An answer of one byte or less (two hex characters) counts as failure.
                if (mbsCommunicator.APPRetrieveRawDataHex.Length > 2)
                {
                    bolSuccess = true;
                }
            }

            return bolSuccess;
        }

        /**
         *  returns the last received frame without the 6 leading communication bytes
         */
        private String receiveFrameHex(MBusRacLib.MBusRacDCOMClass mbsCommunicator)
        {
            String strTemp = mbsCommunicator.APPRetrieveRawDataHex;

            if (strTemp.Length >= 14 && "00010203".Contains(strTemp.Substring(0, 2)) && strTemp.Substring(12, 2) == "68")
            {
                return strTemp.Substring(12, strTemp.Length - 12);
            }

            throw new Exception(ResourceFormatter.CreateInstance().getString("KommunikationFehlgeschlagen"));
        }

        /**
         *  reads count bytes of the vendor memory at intMemoryAddress (sent as 4 hex digits, as the
         *  other AMT meters take it: offset byte first, then block)
         *  the bytes are returned as hex in memory order
         */
        private String readMemory(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intUsedAddress, int intMemoryAddress, int intCount, String strIdentification)
        {
            String strFrame;

            if (!sendRawDataHex(mbsCommunicator, intUsedAddress, "0F02" + intMemoryAddress.ToString("X4") + intCount.ToString("X2"), false))
            {
                throw new Exception(getReadError(strIdentification));
            }

            // The answer is a long frame; the memory bytes start at frame byte 22 and end before
            // checksum and stop byte.
            strFrame = receiveFrameHex(mbsCommunicator);
            return strFrame.Substring(44, intCount * 2);
        }

        private String getReadError(String strIdentification)
        {
            ResourceFormatter objResourceString = ResourceFormatter.CreateInstance();
            return objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString(strIdentification);
        }

        private String getWriteError(String strIdentification)
        {
            ResourceFormatter objResourceString = ResourceFormatter.CreateInstance();
            return objResourceString.getString("schreibfehler") + "\n\n" + objResourceString.getString(strIdentification);
        }

        /**
         *  the PC time without the daylight saving shift, as the device keeps it
         */
        private DateTime getSystemStandardTime()
        {
            DateTime dtmNow = DateTime.Now;

            if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(dtmNow))
            {
                dtmNow = dtmNow.Subtract(TimeZone.CurrentTimeZone.GetDaylightChanges(dtmNow.Year).Delta);
            }
            // The device clock has no seconds.
            return new DateTime(dtmNow.Year, dtmNow.Month, dtmNow.Day, dtmNow.Hour, dtmNow.Minute, 0);
        }

        /**
         *  reads all parameters of the device with the delivered address
         */
        public AquadataContainer readParameters(int intPrimAddress, int intSecAddress)
        {
            int intUsedAddress = 0;
            MBusRacLib.MBusRacDCOMClass mbsMBus = null;
            AquadataContainer aicTemp = new AquadataContainer();

            try
            {
                mbsMBus = initCOMPort();

                if (mbsMBus.APPIsComOpen != 0)
                {
                    throw new Exception(getReadError("KommunikationFehlgeschlagen"));
                }

                intUsedAddress = initConnection(mbsMBus, intPrimAddress, intSecAddress);

                mbsMBus.APPREQUD2(intUsedAddress);
                if (!waitForReceivedAnswer(mbsMBus))
                {
                    throw new Exception(getReadError("KommunikationFehlgeschlagen"));
                }

                // Header and records of the answer to REQ_UD2, before any further telegram
                // overwrites it.
                aicTemp.SystemWinterzeit = getSystemStandardTime();
                aicTemp.MBusAdresse = mbsMBus.APPAField;
                aicTemp.MbusVersion = getVersionByte(mbsMBus);
                aicTemp.MbusManufacturer = getManufacturID(mbsMBus);
                aicTemp.MbusSekundaeradresse = getSerialnumber(mbsMBus);
                aicTemp.MbusMedium = mbsMBus.APPMedium;
                getRecords(receiveFrameHex(mbsMBus), aicTemp);

                aicTemp.StichtagNächster = getNextBillingDate(mbsMBus, intUsedAddress);
                aicTemp.Impulswert = getImpulseValue(mbsMBus, intUsedAddress);
                aicTemp.Sperrbit = getLockBit(mbsMBus, intUsedAddress);
            }
            finally
            {
                closeConnection(mbsMBus, intUsedAddress);
                closeCOMPort(mbsMBus);
            }

            return aicTemp;
        }

        /**
         *  writes the changed parameters of aicWriteParameter into the device described by aicDeviceParameter
         */
        public void writeParameter(AquadataContainer aicWriteParameter, AquadataContainer aicDeviceParameter)
        {
            int intUsedAddress = 0;
            MBusRacLib.MBusRacDCOMClass mbsMBus = null;

            try
            {
                mbsMBus = initCOMPort();
                intUsedAddress = initConnection(mbsMBus, aicDeviceParameter.MBusAdresse, aicDeviceParameter.MbusSekundaeradresse);

                // A locked device keeps its billing date, pulse value and meter reading.
                if (!aicDeviceParameter.Sperrbit)
                {
                    if (aicDeviceParameter.StichtagNächster.Date != aicWriteParameter.StichtagNächster.Date)
                    {
                        if (!sendRawDataHex(mbsMBus, intUsedAddress, "0F030016" + mbsMBus.get_APPDateToHexAsc(aicWriteParameter.StichtagNächster.ToString("dd.MM.yy")), false))
                        {
                            throw new Exception(getWriteError("NächsterStichtag"));
                        }
                        aicDeviceParameter.StichtagNächster = aicWriteParameter.StichtagNächster;
                    }

                    if (aicDeviceParameter.Impulswert != aicWriteParameter.Impulswert)
                    {
                        if (!sendRawDataHex(mbsMBus, intUsedAddress, "0F030014" + getLSBHex(mbsMBus, aicWriteParameter.Impulswert, 2), false))
                        {
                            throw new Exception(getWriteError("Impulswert"));
                        }
                        aicDeviceParameter.Impulswert = aicWriteParameter.Impulswert;
                    }

                    if (aicDeviceParameter.Zaehlerstand != aicWriteParameter.Zaehlerstand)
                    {
                        // Volume in litres, 32 bit integer.
                        if (!sendRawDataHex(mbsMBus, intUsedAddress, "0413" + getLSBHex(mbsMBus, aicWriteParameter.Zaehlerstand, 4), false))
                        {
                            throw new Exception(getWriteError("Zaehlerstand"));
                        }
                        aicDeviceParameter.Zaehlerstand = aicWriteParameter.Zaehlerstand;
                    }
                }

                if (aicDeviceParameter.MbusMedium != aicWriteParameter.MbusMedium)
                {
                    if (!sendRawDataHex(mbsMBus, intUsedAddress, "0F03000A" + getLSBHex(mbsMBus, aicWriteParameter.MbusMedium, 1), false))
                    {
                        throw new Exception(getWriteError("MbusMedium"));
                    }
                    aicDeviceParameter.MbusMedium = aicWriteParameter.MbusMedium;
                }

                if (aicDeviceParameter.MbusSekundaeradresse != aicWriteParameter.MbusSekundaeradresse)
                {
                    // Enhanced identification: 8 BCD digits, lowest byte first.
                    if (!sendRawDataHex(mbsMBus, intUsedAddress, "0C79" + getMBusSecondaryAddress(aicWriteParameter.MbusSekundaeradresse), false))
                    {
                        throw new Exception(getWriteError("Sekundäradresse"));
                    }
                    aicDeviceParameter.MbusSekundaeradresse = aicWriteParameter.MbusSekundaeradresse;
                }

                // The primary address goes last, so every write before reaches the device under
                // its old address.
                if (aicDeviceParameter.MBusAdresse != aicWriteParameter.MBusAdresse)
                {
                    if (!sendRawDataHex(mbsMBus, intUsedAddress, "017A" + getLSBHex(mbsMBus, aicWriteParameter.MBusAdresse, 1), false))
                    {
                        throw new Exception(getWriteError("MBusadresse"));
                    }
                    aicDeviceParameter.MBusAdresse = aicWriteParameter.MBusAdresse;
                }
            }
            finally
            {
                closeConnection(mbsMBus, intUsedAddress);
                closeCOMPort(mbsMBus);
            }
        }

        /**
         *  sets the device clock to the PC's standard (winter) time
         */
        public void writeSystemStandardTimeToDevice(AquadataContainer aicDeviceParameter)
        {
            int intUsedAddress = 0;
            MBusRacLib.MBusRacDCOMClass mbsMBus = null;

            try
            {
                mbsMBus = initCOMPort();
                intUsedAddress = initConnection(mbsMBus, aicDeviceParameter.MBusAdresse, aicDeviceParameter.MbusSekundaeradresse);

                if (!sendRawDataHex(mbsMBus, intUsedAddress, "046D" + mbsMBus.get_APPDateToHexAsc(getSystemStandardTime().ToString("dd.MM.yy HH:mm")), false))
                {
                    throw new Exception(getWriteError("DatumUhrzeit"));
                }
            }
            finally
            {
                closeConnection(mbsMBus, intUsedAddress);
                closeCOMPort(mbsMBus);
            }
        }

        /**
         *  sets the write protection of the device; it can not be cleared over the bus
         */
        public void writeLockBit(AquadataContainer aicDeviceParameter)
        {
            int intUsedAddress = 0;
            MBusRacLib.MBusRacDCOMClass mbsMBus = null;

            try
            {
                mbsMBus = initCOMPort();
                intUsedAddress = initConnection(mbsMBus, aicDeviceParameter.MBusAdresse, aicDeviceParameter.MbusSekundaeradresse);

                if (!sendRawDataHex(mbsMBus, intUsedAddress, "0F0A", false))
                {
                    throw new Exception(getWriteError("Schreibschutz"));
                }
                aicDeviceParameter.Sperrbit = true;
            }
            finally
            {
                closeConnection(mbsMBus, intUsedAddress);
                closeCOMPort(mbsMBus);
            }
        }

        // functions that get the parameters of the watermeter

        private String getVersionByte(MBusRacLib.MBusRacDCOMClass mbsCommunicator)
        {
            String strEncoded = "00" + mbsCommunicator.APPGenerationNo.ToString("X");
            return strEncoded.Substring(strEncoded.Length - 2, 2);
        }

        private String getManufacturID(MBusRacLib.MBusRacDCOMClass mbsCommunicator)
        {
            byte[] chrManufacturerID = new byte[3];
            int intTemp = mbsCommunicator.APPManufacturerID;

            // Three letters of 5 bits each, stored as letter minus 64: 0x05B4 -> "AMT".
            chrManufacturerID[2] = (byte)(intTemp % 32 + 64);
            chrManufacturerID[1] = (byte)(intTemp / 32 % 32 + 64);
            chrManufacturerID[0] = (byte)(intTemp / 1024 % 32 + 64);

            return Encoding.ASCII.GetString(chrManufacturerID);
        }

        private int getSerialnumber(MBusRacLib.MBusRacDCOMClass mbsCommunicator)
        {
            // The device ID is BCD-coded, so its hex form reads as the decimal number.
            return Int32.Parse(mbsCommunicator.APPDeviceID.ToString("X"));
        }

        /**
         *  walks the data records of a RSP_UD frame (hex, from the first 68) and fills the container:
         *  fabrication number, access number, status, reading and clock (storage 0),
         *  billing date and reading (storage 1) and the logger values (storage 2..13)
         */
        private void getRecords(String strFrame, AquadataContainer aicDeviceValues)
        {
            int[] arrLength = new int[] { 0, 1, 2, 3, 4, 4, 6, 8, 0, 1, 2, 3, 4, 0, 6, 8 };
            int intPos = 38;                            // frame byte 19, behind the 12 byte header
            int intEnd = strFrame.Length - 4;           // checksum and stop byte
            int intDif, intDife, intVif, intVife, intStorage, intShift, intLength;
            String strData;

            aicDeviceValues.MbusAccessByte = Convert.ToByte(strFrame.Substring(30, 2), 16);
            aicDeviceValues.Statusbyte = Convert.ToByte(strFrame.Substring(32, 2), 16);

            while (intPos + 4 <= intEnd)
            {
                intDif = Convert.ToInt32(strFrame.Substring(intPos, 2), 16);
                intPos += 2;
                if (intDif == 0x2F)             // filler
                {
                    continue;
                }
                if ((intDif & 0x0F) == 0x0F)    // manufacturer specific data up to the end
                {
                    break;
                }

                intStorage = (intDif >> 6) & 1;
                intShift = 1;
                intDife = intDif;
                while ((intDife & 0x80) != 0)
                {
                    intDife = Convert.ToInt32(strFrame.Substring(intPos, 2), 16);
                    intPos += 2;
                    intStorage |= (intDife & 0x0F) << intShift;
                    intShift += 4;
                }

                intVif = Convert.ToInt32(strFrame.Substring(intPos, 2), 16);
                intPos += 2;
                intVife = intVif;
                while ((intVife & 0x80) != 0)
                {
                    intVife = Convert.ToInt32(strFrame.Substring(intPos, 2), 16);
                    intPos += 2;
                }

                intLength = arrLength[intDif & 0x0F];
                if ((intDif & 0x0F) == 0x0D)
                {
                    intLength = Convert.ToInt32(strFrame.Substring(intPos, 2), 16);
                    intPos += 2;
                }
                strData = strFrame.Substring(intPos, intLength * 2);
                intPos += intLength * 2;

                switch (intVif & 0x7F)
                {
                    case 0x78:  // fabrication number
                        aicDeviceValues.FabricationNumber = (int)getRecordValue(intDif, strData);
                        break;
                    case 0x13:  // volume in litres
                        if (intStorage < aicDeviceValues.Logger.Length)
                        {
                            aicDeviceValues.Logger[intStorage].Volume = (int)getRecordValue(intDif, strData);
                        }
                        break;
                    case 0x6C:  // date (type G)
                    case 0x6D:  // date and time (type F)
                        if (intStorage < aicDeviceValues.Logger.Length)
                        {
                            aicDeviceValues.Logger[intStorage].TimePoint = getDate(strData);
                        }
                        break;
                }
            }
        }

        /**
         *  value of a record: BCD or integer, lowest byte first
         */
        private long getRecordValue(int intDif, String strData)
        {
            String strReversed = "";

            for (int i = strData.Length - 2; i >= 0; i -= 2)
            {
                strReversed = strReversed + strData.Substring(i, 2);
            }

            if ((intDif & 0x0F) >= 0x09 && (intDif & 0x0F) <= 0x0E)
            {
                return Int64.Parse(strReversed);
            }

            return Convert.ToInt64(strReversed, 16);
        }

        /**
         *  decodes a date of type G (2 bytes) or date and time of type F (4 bytes), lowest byte first
         */
        private DateTime getDate(String strData)
        {
            byte[] arrData = new byte[strData.Length / 2];
            int intOffset = 0;
            int intMinute = 0;
            int intHour = 0;

            for (int i = 0; i < arrData.Length; i++)
            {
                arrData[i] = Convert.ToByte(strData.Substring(i * 2, 2), 16);
            }

            if (arrData.Length == 4)
            {
                intMinute = arrData[0] & 0x3F;
                intHour = arrData[1] & 0x1F;
                intOffset = 2;
            }

            return new DateTime(2000 + (((arrData[intOffset] & 0xE0) >> 5) | ((arrData[intOffset + 1] & 0xF0) >> 1)),
                                arrData[intOffset + 1] & 0x0F,
                                arrData[intOffset] & 0x1F,
                                intHour, intMinute, 0);
        }

        /**
         *  encodes the value into intBytes bytes hex, lowest byte first
         */
        private String getLSBHex(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intValue, int intBytes)
        {
            String strTemp = "00000000" + mbsCommunicator.get_APPLongToHexAsc(intValue);
            String strReturn = "";

            strTemp = strTemp.Substring(strTemp.Length - intBytes * 2, intBytes * 2);
            for (int i = strTemp.Length - 2; i >= 0; i -= 2)
            {
                strReturn = strReturn + strTemp.Substring(i, 2);
            }

            return strReturn;
        }

        private DateTime getNextBillingDate(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intUsedAddress)
        {
            return getDate(readMemory(mbsCommunicator, intUsedAddress, 0x0016, 2, "NächsterStichtag"));
        }

        private int getImpulseValue(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intUsedAddress)
        {
            String strData = readMemory(mbsCommunicator, intUsedAddress, 0x0014, 2, "Impulswert");
            return Convert.ToInt32(strData.Substring(2, 2) + strData.Substring(0, 2), 16);
        }

        private bool getLockBit(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intUsedAddress)
        {
            int intLock = Convert.ToInt32(readMemory(mbsCommunicator, intUsedAddress, 0x000E, 1, "Schreibschutz"), 16);
            // Values 0 and 0x40 mean unlocked; anything else counts as locked.
            return !(intLock == 0 || intLock == 0x40);
        }
    }
}
