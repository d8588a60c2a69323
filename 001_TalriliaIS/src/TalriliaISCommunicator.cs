/*
 * Reads and writes the configuration of an M-Bus meter through the MBusRacLib COM library. Each
 * public read or write call opens a fresh library object on the serial port and addresses the
 * device by broadcast, primary or secondary address, as chosen in the constructor. It then
 * exchanges a series of telegrams and closes the connection and the port in a finally block.
 * Parameter telegrams go through sendRawDataHex, which wraps a hex payload in a secondary-address
 * header unless it is flagged short. Answers come back through receiveDataHex, which either
 * re-requests data and returns the library's '|'-separated cooked text, or strips the leading
 * bytes from the raw answer. The version byte, serial number and unit read first decide which
 * telegrams later calls send and how their answers are scaled.
 */
using System;
using System.Text;

namespace TalriliaIS
{
    /// <summary>
    /// Holds the port settings from the constructor and turns readParameters and writeParameter
    /// into telegram exchanges. Only those two methods are public, and each opens and closes its
    /// own port session, so no library object outlives a call.
    /// </summary>
    public class TalriliaISCommunicator
    {

        /// <summary>
        /// COM port number parsed from the port name and handed to APPInitCom on every opening.
        /// </summary>
        private int _intComPort;
        /// <summary>
        /// Baud rate used for every port opening. writeParameter replaces it after a successful
        /// baud-rate change, so the reopened port and any later call on this instance match the
        /// device.
        /// </summary>
        private int _intBaudrate;
        /// <summary>
        /// Passed unchanged to the library's COMTimeoutOffset; the other timing values are fixed in
        /// initCOMPort.
        /// </summary>
        private int _intTimeoutOffset;
        /// <summary>
        /// Addressing mode: 0 broadcast, 1 primary, 2 secondary selection. Any other value makes
        /// initConnection return address 0 and closeConnection do nothing.
        /// </summary>
        private int _intConnectionType;

        /// <summary>
        /// Only stores settings; no port is touched until readParameters or writeParameter runs.
        /// </summary>
        public TalriliaISCommunicator(String strComPort, int intBaudrate, int intConnectionType, int intTimeoutOffset)
        {
            // The first three characters of the port name are skipped and the rest parsed as an
            // integer, so "COM3" gives 3 and "COM12" gives 12. A name with no number after the
            // third character makes Int32.Parse throw, and a name shorter than three characters
            // makes Substring throw.
            _intComPort = Int32.Parse(strComPort.Substring(3, strComPort.Length - 3));
            _intBaudrate = intBaudrate;
            _intConnectionType = intConnectionType;
            _intTimeoutOffset = intTimeoutOffset;
        }


        /**
         *  opens the CommPort with the configured baudrate and timeouts
         *  -- it does not check if open or not!
         */
        private MBusRacLib.MBusRacDCOMClass initCOMPort()
        {
            // A new library object is created on each call, so the caller owns it and must pass it
            // to closeCOMPort. Both public methods do this in their finally blocks.
            MBusRacLib.MBusRacDCOMClass mbsMBus = new MBusRacLib.MBusRacDCOMClass();

            // The timing and retry properties are assigned before APPInitCom opens the port, so
            // the opened port uses them; only the offset comes from the constructor.
            mbsMBus.COMTimeout = 330;
            mbsMBus.COMTimeoutOffset = _intTimeoutOffset;
            mbsMBus.COMTimeoutByte = 50;
            mbsMBus.COMDeadtime = 11;
            mbsMBus.COMRetries = 3;           
            mbsMBus.APPInitCom(_intComPort, _intBaudrate);
            // DTR and RTS are raised only after APPInitCom, on the port it has just opened.
            mbsMBus.COMSetDTR();
            mbsMBus.COMSetRTS();
            return mbsMBus;
        }

        /**
         *  close the commport connection
         */
        private void closeCOMPort(MBusRacLib.MBusRacDCOMClass mbsMBus)
        {
            // Only the port is closed. In secondary mode closeConnection must run first while the
            // port is still open, and both public methods call it just before this.
            mbsMBus.COMClose();
        }

        /**
         *  init the connection by broadcast, primary address or with select by secondary address
         *  returns the used primary address
         */
        private int initConnection(MBusRacLib.MBusRacDCOMClass mbsMBus, int intPrimaryAddress, int intSecondaryAddress)
        {
            // Stays 0 when _intConnectionType is none of the three known modes.
            int intUsedAddress = 0;

            switch (_intConnectionType)
            {
                case 0:     // broadcast
                        // readParameters sends all its requests to this returned value rather than
                        // to the device's own primary address.
                        intUsedAddress = 0xFE;
                    break;
                case 1:	    // primary
                        // In primary mode the caller's address is used unchanged; no telegram is
                        // sent here.
                        intUsedAddress = intPrimaryAddress;
                    break;
                case 2:	    // secondary
                        intUsedAddress = 0xFD;
                        // The selection telegram puts 52 before the byte-reversed secondary
                        // address and eight F wildcards, so secondary 12345678 gives
                        // 5278563412FFFFFFFF. Later telegrams sent to 0xFD reach the device
                        // selected here.
                        mbsMBus.APPSNDUDHex(intUsedAddress, "52" + getMBusSecondaryAddress(intSecondaryAddress) + "FFFFFFFF");
                        if (!waitForReceivedAnswer(mbsMBus))
                        {
                            // -1 marks a selection whose answer timed out; any other outcome keeps
                            // the 0xFD address.
                            intUsedAddress = -1;
                        }
                    break;
            }

            return intUsedAddress;
        }

        /**
         *  close connection (depending on the connection type)
         */
        private void closeConnection(MBusRacLib.MBusRacDCOMClass mbsMBus, int intPrimaryAddress)
        {
            switch (_intConnectionType)
            {
                case 0:     // broadcast
                    break;
                case 1:	    // primary
                    break;
                case 2:	    // secondary
                        // Only secondary addressing has a selection to undo, so only this mode
                        // sends APPSNDNKE to the given address. It then waits for the answer,
                        // whose result is not used.
                        mbsMBus.APPSNDNKE(intPrimaryAddress);
                        waitForReceivedAnswer(mbsMBus);
                    break;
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

            // Prefixing eight zeros and keeping the last eight characters pads the decimal digits
            // to exactly eight, e.g. 1234 becomes 00001234.
            strTemp = "00000000" + intAddress;
            strTemp = strTemp.Substring(strTemp.Length - 8, 8);

            // Pairs are taken from the end backward, so 00001234 becomes 34120000, the byte order
            // the selection telegram carries.
            for (int i = strTemp.Length; i > 0; i -= 2)
            {
                strReturn = strReturn + strTemp.Substring(i - 2, 2);
            }

            return strReturn;
        }

        /**
         *  encodes the int secondary address into a mbus-hex-address
         *  example:
         *  intSecondaryAddress = 12345678
         *  -> return 78563412
         */
        private String getSecondaryAddress(int intSecondaryAddress)
        {
            String strReturn = "";
            String strTemp;

            // Same padding as getMBusSecondaryAddress. A value with more than eight digits keeps
            // only its last eight.
            strTemp = "00000000" + intSecondaryAddress;
            strTemp = strTemp.Substring(strTemp.Length - 8, 8);

            // Starts at the last pair's first index and steps down to 0, which gives the same
            // result as getMBusSecondaryAddress; e.g. 1234 becomes 34120000.
            for (int i = strTemp.Length - 2; i >= 0; i -= 2)
            {
                strReturn = strReturn + strTemp.Substring(i, 2);
            }

            return strReturn;
        }

        /**
         *  waits until an answer was received, returns false on timeout
         */
        private bool waitForReceivedAnswer(MBusRacLib.MBusRacDCOMClass mbsCommunicator)
        {
            bool blnSuccess = true;
            int intIncomingAnswer;

            // The loop keeps polling every 10 ms for as long as APPReceiveTest reads 255. No upper
            // bound on the wait is applied here beyond what the library's own timeouts produce.
            while (mbsCommunicator.APPReceiveTest == 255)
            {
                System.Threading.Thread.Sleep(10);
            }
            intIncomingAnswer = mbsCommunicator.APPReceiveTest;
            intIncomingAnswer = mbsCommunicator.APPReceiveError;
            // Only status 4 is turned into false. Any other status left after the wait returns
            // true, and the callers' checks on the answer data do the rest.
            if (mbsCommunicator.APPReceiveTest == 4)    // is timeout?
            {
                blnSuccess = false;
            }

            return blnSuccess;
        }

        /**
         *  send the mbus telegram in hex-format
         */
        private bool sendRawDataHex(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecondaryAddress, String strTelegram, bool bolShortTelegram)
        {
            bool bolSuccess = false;
            String strAnswerPayloadData = "";
            String strTempTelegram = "";

            // A short telegram is sent exactly as given.
            if (bolShortTelegram)
            {
                strTempTelegram = strTelegram;
            }
            else
            {
                // The 16 F's after the 4-byte address fill the rest of the 12-byte header: wildcards for
                // manufacturer, version and medium, then access number, status and signature.
                strTempTelegram = "51" + getSecondaryAddress(intSecondaryAddress) + "FFFFFFFFFFFFFFFF" + strTelegram;
            }

            // Sent to the given primary address. In readParameters this may be the broadcast or
            // selection address returned by initConnection.
            mbsCommunicator.APPSNDUDHex(intPrimaryAddress, strTempTelegram);

            if (waitForReceivedAnswer(mbsCommunicator))
            {
                strAnswerPayloadData = mbsCommunicator.APPRetrieveRawDataHex;
                // Success also needs a raw answer longer than two hex characters, so an answer of
                // a single byte counts as failure even without a timeout. The write methods return
                // this flag as their own result.
                if (strAnswerPayloadData.Length > 2)
                {
                    bolSuccess = true;
                }
            }

            return bolSuccess;
        }

        /**
         *  reads the receive buffer and removes the leading communication bytes
         *  the sendRawDataHex may have to be called before, to request the data
         */
        private String receiveDataHex(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, bool bolRawData, bool bolNeedsNewRequest)
        {
            String strReturn = "";
            String strTemp = "";

            // Callers pass true when they need the cooked, '|'-separated fields, so a fresh
            // APPREQUD2 fetches the data answer. The wait result is not checked here, and a
            // timeout shows only through what the library returns afterwards.
            if (bolNeedsNewRequest)
            {
                mbsCommunicator.APPREQUD2(intPrimaryAddress);
                waitForReceivedAnswer(mbsCommunicator);
            }

            // Raw mode reads the answer already held by the library, normally the one received by
            // the preceding sendRawDataHex.
            if (bolRawData)
            {
                strTemp = mbsCommunicator.APPRetrieveRawDataHex;
                // Each branch accepts one of the leading bytes 00 to 03 and drops the first 12 hex
                // characters (six bytes); e.g. 03112233445566AABB becomes 66AABB. Any other
                // leading byte or a shorter answer returns an empty string, and fewer than two
                // characters make the first Substring throw.
                if (strTemp.Substring(0, 2).Equals("00") && strTemp.Length >= 14)
                {
                    strReturn = strTemp.Substring(12, strTemp.Length - 12);
                }
                else if (strTemp.Substring(0, 2).Equals("01") && strTemp.Length >= 14)
                {
                    strReturn = strTemp.Substring(12, strTemp.Length - 12);
                }
                else if (strTemp.Substring(0, 2).Equals("02") && strTemp.Length >= 14)
                {
                    strReturn = strTemp.Substring(12, strTemp.Length - 12);
                }
                else if (strTemp.Substring(0, 2).Equals("03") && strTemp.Length >= 14)
                {
                    strReturn = strTemp.Substring(12, strTemp.Length - 12);
                }
            }
            else
            {
                // Cooked data is the library's text form; callers split it on '|' and take fields
                // counted from the end.
                strReturn = mbsCommunicator.APPRetrieveCookedDataHex;
            }

            return strReturn;
        }

        /**
        *  needed to convert the possible hex-characters to numbers e.g. "D" to "13"
        */
        private char replaceHexCharactersWithNumbers(char chrSign)
        {
            // Characters other than A-F and a-f, including the digits, come back unchanged.
            // Callers mask the result with 0xF, and because the codes of '0' to '9' carry the
            // digit value in their low four bits ('7' is 0x37), both paths yield the nibble value.
            char chrReturn = chrSign;

            switch (chrSign)
            {
                case 'A':
                    chrReturn = (char)10;
                    break;
                case 'a':
                    chrReturn = (char)10;
                    break;
                case 'B':
                    chrReturn = (char)11;
                    break;
                case 'b':
                    chrReturn = (char)11;
                    break;
                case 'C':
                    chrReturn = (char)12;
                    break;
                case 'c':
                    chrReturn = (char)12;
                    break;
                case 'D':
                    chrReturn = (char)13;
                    break;
                case 'd':
                    chrReturn = (char)13;
                    break;
                case 'E':
                    chrReturn = (char)14;
                    break;
                case 'e':
                    chrReturn = (char)14;
                    break;
                case 'F':
                    chrReturn = (char)15;
                    break;
                case 'f':
                    chrReturn = (char)15;
                    break;
            }

            return chrReturn;
        }

        /**
         *  returns the Zaehlerstand (meter reading) and(or) consumption
         *  in watt or Wh in the intEinheit "value"
         */
        private int getCounterValue(String strFaktor, String strValue, int intEinheit)
        {
            // Returns 0 only when the scaled value is 0. A value field that is not a decimal
            // integer makes Convert.ToInt32 throw, which propagates to the caller.
            int intReturn = 0;
            Single fltFaktor = 1;

            try
            {
                // The last ten characters of the factor field are reduced to their 1 and 0
                // characters and read as a number; a tail such as " x 100" yields 100. If the
                // field is shorter than ten characters, or no 1 or 0 remains, the conversion
                // throws and the factor falls back to 1.
                fltFaktor = Convert.ToSingle(extractWantedChars(strFaktor.Substring(strFaktor.Length - 10, 10), "10"));
            }
            catch (Exception)
            {
                fltFaktor = 1;
            }

            // A factor of 0, which a tail containing only zeros would give, would wipe out the
            // value, so it becomes 1.
            if (fltFaktor == 0)
            {
                fltFaktor = 1;
            }
            // Unit 2 overrides any parsed factor with 0.001.
            if (intEinheit == 2) //"m3"
            {
                fltFaktor = (float)0.001;
            }

            // The value field is parsed as a decimal integer, multiplied, and cast back, which
            // truncates toward zero. Value 12345 with unit 2 gives 12.345 and returns 12.
            intReturn = Convert.ToInt32(strValue, 10);
            intReturn = (int)(intReturn * fltFaktor);

            // A negative result is shifted up by 2^24, so -1 becomes 16777215, as a 24-bit
            // unsigned counter would read it.
            if (intReturn < 0)
            {
                intReturn = intReturn + 16777216;
            }

            return intReturn;
        }

        /**
         *  deletes all characters out of a string that are not wanted
         *  args:
         *  1. strSearchString: 	the string to be searched in
         *  2. strWantedChars: 	the characters to be kept
         */
        private String extractWantedChars(String strSearchString, String strWantedChars)
        {
            String strReturn = strSearchString;
            bool bolDeleteChar = false;

            for (int i = 0; i < strReturn.Length; i++)
            {
                bolDeleteChar = true;
                // A character is kept if it matches any wanted character; an empty wanted string
                // removes every character.
                for (int j = 0; j < strWantedChars.Length; j++)
                {
                    if (strReturn[i] == strWantedChars[j])
                    {
                        bolDeleteChar = false;
                    }
                }
                if (bolDeleteChar)
                {
                    // Removing a character shifts the rest left, so i is stepped back to test the
                    // character that moved into position i. For example, "x10y" with wanted "10"
                    // removes x, re-tests the 1 now at index 0, and ends as "10".
                    strReturn = strReturn.Remove(i, 1);
                    i--;
                }
            }

            return strReturn;
        }

        /**
         *  encodes the characters of the string pairwise in reversed order into their hex character codes
         *  example:
         *  strDecimal = "AB"
         *  -> return 4241
         */
        private String getHexString(String strDecimal)
        {
            String strReturn = "";
            char[] chrDecimal = strDecimal.ToCharArray();

            // The characters are walked from the end in pairs, and each pair's second character is
            // emitted before its first, so the whole string comes out reversed: "ABCD" gives
            // 44434241. With an odd length the first character is never reached.
            for (int i = chrDecimal.Length - 1; i > 0; i -= 2)
            {
                // Each character is written as its code in hexadecimal, e.g. a space becomes 20,
                // an A becomes 41.
                strReturn = strReturn + Convert.ToInt16(chrDecimal[i]).ToString("X") + Convert.ToInt16(chrDecimal[i - 1]).ToString("X");
            }

            return strReturn;
        }

        /**
         *  reads all parameters of the device with the delivered address
         */
        public TalriliaISContainer readParameters(int intPrimAddress, int intSecAddress, IProgress cpsProgress)
        {
            JallaRo.ResourceFormatter objResourceString = JallaRo.ResourceFormatter.CreateInstance();
            int intUsedAddress = 0;
            MBusRacLib.MBusRacDCOMClass mbsMBus = null;
            TalriliaISContainer aicTemp = null;

            // Ten progress steps, one after each parameter group read below.
            cpsProgress.StartValue = 0;
            cpsProgress.EndValue = 10;
            cpsProgress.StepValue = 1;

            try
            {
                // The container is created before the port opens, but it is returned only when
                // every step succeeds; any exception leaves it behind.
                aicTemp = new TalriliaISContainer();
                mbsMBus = initCOMPort();
                intUsedAddress = initConnection(mbsMBus, intPrimAddress, intSecAddress);

                // An APPIsComOpen value of 0 is treated as a usable port here, and any other value
                // ends in the read error.
                if (mbsMBus.APPIsComOpen == 0)
                {
                    // The answer to this first request supplies the address, version byte,
                    // manufacturer and serial number, so it must come before any parameter
                    // telegram.
                    mbsMBus.APPREQUD2(intUsedAddress);

                    if (waitForReceivedAnswer(mbsMBus))
                    {
                        aicTemp.MBusAdresse = getPrimaryAddress(mbsMBus);
                        aicTemp.Versionbyte = getVersionByte(mbsMBus);
                        aicTemp.Herstellerkennung = getManufacturID(mbsMBus);
                        // The serial number read here becomes the secondary address that every
                        // later sendRawDataHex puts into its long-telegram header.
                        aicTemp.Seriennummer = getSerialnumber(mbsMBus);
                        aicTemp.Baudrate = _intBaudrate;
                        // Unit and debounce filter are derived from the version byte just read.
                        // They must be set before getMeterReading and getMeterReadingBillingDate
                        // use Einheit.
                        getUnitAndDebounceFilter(aicTemp);
                        cpsProgress.nextStep();
                        aicTemp.Stichtag = getBillingDate(mbsMBus, intUsedAddress, aicTemp.Seriennummer);
                        cpsProgress.nextStep();
                        // The firmware version has to be known before getImpulseValue, which picks
                        // its request byte from it.
                        aicTemp.FirmwareVersion = getFirmwareVersion(mbsMBus, intUsedAddress, aicTemp.Seriennummer);
                        cpsProgress.nextStep();
                        aicTemp.DatumUhrzeit = getDateTime(mbsMBus, intUsedAddress, aicTemp.Seriennummer);
                        cpsProgress.nextStep();
                        aicTemp.Impulswert = getImpulseValue(mbsMBus, intUsedAddress, aicTemp.Seriennummer, aicTemp.Versionbyte, aicTemp.FirmwareVersion);
                        cpsProgress.nextStep();
                        aicTemp.Medium = getMedium(mbsMBus, intUsedAddress, aicTemp.Seriennummer);
                        cpsProgress.nextStep();
                        aicTemp.Messtellenbezeichnung = getScratchPad(mbsMBus, intUsedAddress, aicTemp.Seriennummer);
                        cpsProgress.nextStep();
                        aicTemp.Sperrbit = getLockBit(mbsMBus, intUsedAddress, aicTemp.Seriennummer);
                        cpsProgress.nextStep();
                        aicTemp.Zaehlerstand = getMeterReading(mbsMBus, intUsedAddress, aicTemp.Seriennummer, aicTemp.Versionbyte, aicTemp.Einheit);
                        cpsProgress.nextStep();
                        aicTemp.ZaehlerstandStichtag = getMeterReadingBillingDate(mbsMBus, intUsedAddress, aicTemp.Seriennummer, aicTemp.Versionbyte, aicTemp.Einheit);
                        cpsProgress.nextStep();
                        // A closing short 50 telegram goes to the address the device reported, not
                        // to intUsedAddress, and its result is not checked.
                        sendRawDataHex(mbsMBus, aicTemp.MBusAdresse, aicTemp.Seriennummer, "50", true);
                    }
                    else
                    {
                        // Without an answer to the first request nothing is read. The read error
                        // propagates after the finally block has closed the connection and the
                        // port.
                        throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("MBoxKommFehlgeschlagen"));
                    }
                }
                else
                {
                    throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("MBoxKommFehlgeschlagen"));
                }
            }
            finally
            {
                // Runs on success and failure alike. In secondary mode the deselect telegram is
                // sent before the port is closed.
                closeConnection(mbsMBus, intUsedAddress);
                closeCOMPort(mbsMBus);
            }

            return aicTemp;
        }

        /**
         *  writes the watermeter-parameters for given TalriliaISContainer
         */
        public void writeParameter(TalriliaISContainer aicWriteParameter, TalriliaISContainer aicDeviceParammeter, IProgress cpsProgress)
        {
            // intUsedAddress is used only for closeConnection. All write telegrams go to
            // aicDeviceParammeter.MBusAdresse, with its Seriennummer as the secondary address.
            int intUsedAddress = 0;
            MBusRacLib.MBusRacDCOMClass mbsMBus = null;
            JallaRo.ResourceFormatter objResourceString = JallaRo.ResourceFormatter.CreateInstance();

            // Six steps cover a locked device; the count is raised to twelve when the
            // lock-protected writes run as well.
            cpsProgress.StartValue = 0;
            cpsProgress.EndValue = 6;
            cpsProgress.StepValue = 1;

            try
            {
                mbsMBus = initCOMPort();
                // Address and serial number come from the device container, which must describe
                // the device as it is now. After each successful write that container is updated
                // so it keeps matching the device.
                intUsedAddress = initConnection(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer);

                if (mbsMBus.APPIsComOpen == 0)
                {
                    // While the device is locked, medium, impulse value, billing date, version
                    // byte, meter reading and lock bit are skipped without error. Scratch pad,
                    // clock, baud rate and primary address are still written.
                    if (!aicDeviceParammeter.Sperrbit)
                    {
                        cpsProgress.EndValue = 12;

                        // Each block writes only a changed value and copies it into the device
                        // container on success. On failure it throws, which stops all later writes
                        // while the earlier ones stay on the device.
                        if (aicDeviceParammeter.Medium != aicWriteParameter.Medium)
                        {
                            if (setMedium(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, aicWriteParameter.Medium))
                            {
                                aicDeviceParammeter.Medium = aicWriteParameter.Medium;
                            }
                            else
                            {
                                throw new Exception(objResourceString.getString("schreibfehler") + objResourceString.getString("Medium"));
                            }
                        }
                        cpsProgress.nextStep();

                        if (aicDeviceParammeter.Impulswert != aicWriteParameter.Impulswert)
                        {
                            if (setImpulseValue(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, aicWriteParameter.Impulswert))
                            {
                                aicDeviceParammeter.Impulswert = aicWriteParameter.Impulswert;
                            }
                            else
                            {
                                throw new Exception(objResourceString.getString("schreibfehler") + objResourceString.getString("Impulswert"));
                            }
                        }
                        cpsProgress.nextStep();

                        if (aicDeviceParammeter.Stichtag != aicWriteParameter.Stichtag)
                        {
                            if (setBillingDate(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, aicWriteParameter.Stichtag))
                            {
                                aicDeviceParammeter.Stichtag = aicWriteParameter.Stichtag;
                            }
                            else
                            {
                                throw new Exception(objResourceString.getString("schreibfehler") + objResourceString.getString("DatumStichtag"));
                            }
                        }
                        cpsProgress.nextStep();

                        // Unit and debounce filter share the version byte, so a change in either
                        // rewrites it. setVersionByte also updates the container's Versionbyte.
                        if (aicDeviceParammeter.Entprellfilter != aicWriteParameter.Entprellfilter || aicDeviceParammeter.Einheit != aicWriteParameter.Einheit)
                        {
                            if (setVersionByte(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, aicWriteParameter.Einheit, aicWriteParameter.Entprellfilter, aicDeviceParammeter))
                            {
                                aicDeviceParammeter.Entprellfilter = aicWriteParameter.Entprellfilter;
                                aicDeviceParammeter.Einheit = aicWriteParameter.Einheit;
                            }
                            else
                            {
                                throw new Exception(objResourceString.getString("schreibfehler") + objResourceString.getString("Entprellfilter"));
                            }
                        }
                        cpsProgress.nextStep();

                        if (aicDeviceParammeter.Zaehlerstand != aicWriteParameter.Zaehlerstand)
                        {
                            // Passes the device container's Versionbyte, which setVersionByte
                            // above may already have replaced. The meter reading is therefore
                            // written into the register and scaling of the new unit.
                            if (setMeterReading(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, aicDeviceParammeter.Versionbyte, aicWriteParameter.Zaehlerstand))
                            {
                                aicDeviceParammeter.Zaehlerstand = aicWriteParameter.Zaehlerstand;
                            }
                            else
                            {
                                throw new Exception(objResourceString.getString("schreibfehler") + objResourceString.getString("Zaehlerstand"));
                            }
                        }
                        cpsProgress.nextStep();

                        // This runs only on an unlocked device, so a change can only be to locked,
                        // and setLockBit sends a telegram only in that case.
                        if (aicDeviceParammeter.Sperrbit != aicWriteParameter.Sperrbit)
                        {
                            if (setLockBit(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, aicWriteParameter.Sperrbit))
                            {
                                aicDeviceParammeter.Sperrbit = aicWriteParameter.Sperrbit;
                            }
                            else
                            {
                                throw new Exception(objResourceString.getString("schreibfehler") + objResourceString.getString("Sperrbit"));
                            }
                        }
                        cpsProgress.nextStep();
                    }
                    // The scratch pad is written whether or not the device is locked;
                    // setScratchPad needs all six of its chunk telegrams to succeed.
                    if (aicDeviceParammeter.Messtellenbezeichnung != aicWriteParameter.Messtellenbezeichnung)
                    {
                        if (setScratchPad(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, aicWriteParameter.Messtellenbezeichnung))
                        {
                            aicDeviceParammeter.Messtellenbezeichnung = aicWriteParameter.Messtellenbezeichnung;
                        }
                        else
                        {
                            throw new Exception(objResourceString.getString("schreibfehler") + objResourceString.getString("Messstellenbezeichnung"));
                        }
                    }
                    cpsProgress.nextStep();

                    if (aicDeviceParammeter.DatumUhrzeit != aicWriteParameter.DatumUhrzeit)
                    {
                        // The firmware version is taken from the write container, and setDateTime
                        // shifts the year for versions below 18.
                        if (setDateTime(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, aicWriteParameter.FirmwareVersion, aicWriteParameter.DatumUhrzeit))
                        {
                            aicDeviceParammeter.DatumUhrzeit = aicWriteParameter.DatumUhrzeit;
                        }
                        else
                        {
                            throw new Exception(objResourceString.getString("schreibfehler") + objResourceString.getString("DatumUhrzeit"));
                        }
                    }
                    cpsProgress.nextStep();

                    if (aicDeviceParammeter.Baudrate != aicWriteParameter.Baudrate)
                    {
                        if (setBaudRate(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, aicWriteParameter.Baudrate))
                        {
                            // After the device accepts the new baud rate, the old port is closed
                            // and a new one is opened at that rate, so the remaining telegrams
                            // reach the device. _intBaudrate keeps the new rate for later calls on
                            // this instance.
                            closeCOMPort(mbsMBus);
                            _intBaudrate = aicWriteParameter.Baudrate;
                            aicDeviceParammeter.Baudrate = _intBaudrate;
                            mbsMBus = initCOMPort();
                            aicDeviceParammeter.Baudrate = aicWriteParameter.Baudrate;
                        }
                        else
                        {
                            throw new Exception(objResourceString.getString("schreibfehler") + objResourceString.getString("Baudrate"));
                        }
                    }
                    cpsProgress.nextStep();

                    // The primary address is changed last among the parameters, so every earlier
                    // telegram still uses the old address. Afterwards the container holds the new
                    // one, and the closing telegrams below use it.
                    if (aicDeviceParammeter.MBusAdresse != aicWriteParameter.MBusAdresse)
                    {
                        if (setPrimaryAddress(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, aicDeviceParammeter.Versionbyte, aicDeviceParammeter.Herstellerkennung, aicWriteParameter.MBusAdresse))
                        {
                            aicDeviceParammeter.MBusAdresse = aicWriteParameter.MBusAdresse;
                        }
                        else
                        {
                            throw new Exception(objResourceString.getString("schreibfehler") + objResourceString.getString("MBusadresse"));
                        }
                    }
                    cpsProgress.nextStep();

                    // Two closing long telegrams with a 200 ms pause between them, then the short
                    // 50 telegram; none of their results are checked.
                    sendRawDataHex(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, "0F06", false);
                    cpsProgress.nextStep();
                    System.Threading.Thread.Sleep(200);
                    sendRawDataHex(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, "0F0D", false);
                    cpsProgress.nextStep();
                    sendRawDataHex(mbsMBus, aicDeviceParammeter.MBusAdresse, aicDeviceParammeter.Seriennummer, "50", true);
                }
                else
                {
                    throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("MBoxKommFehlgeschlagen"));
                }
            }
            finally
            {
                // Also runs when a write threw, so a partial write still ends with the deselect
                // telegram and a closed port.
                closeConnection(mbsMBus, intUsedAddress);
                closeCOMPort(mbsMBus);
            }
        }

        // functions that get the parameters of the watermeter
        private int getPrimaryAddress(MBusRacLib.MBusRacDCOMClass mbsCommunicator)
        {
            // The address field of the answer received last, which in readParameters is the answer
            // to the first APPREQUD2.
            return mbsCommunicator.APPAField;
        }

        private String getVersionByte(MBusRacLib.MBusRacDCOMClass mbsCommunicator)
        {
            // The generation number is given as two hex digits, also below 0x10.
            String strEncoded = ((mbsCommunicator.APPGenerationNo.ToString("X2")));
            // Keeps the first two hex digits, so a generation number above 0xFF would lose its
            // trailing digits.
            return strEncoded.Substring(0, 2);
        }

        private String getManufacturID(MBusRacLib.MBusRacDCOMClass mbsCommunicator)
        {
            byte[] chrManufacturerID = new byte[3];
            int intTemp;

            intTemp = mbsCommunicator.APPManufacturerID;
            // The manufacturer ID packs three letters into 5-bit groups, and each letter's code is
            // its group value plus 64. For example, 1460 = 1*1024 + 13*32 + 20 decodes to A, M, T.
            chrManufacturerID[2] = (byte)(intTemp % 32 + 64);
            // Subtracting each remainder clears the group just read; the division by 32 or 1024
            // then shifts the next group down.
            intTemp = intTemp - (intTemp % 32);
            chrManufacturerID[1] = (byte)(intTemp % 1024 / 32 + 64);
            intTemp = intTemp - (intTemp % 1024);
            chrManufacturerID[0] = (byte)(intTemp % (32 * 1024) / 1024 + 64);

            // The three bytes are plain uppercase ASCII letters when each group lies between 1 and
            // 26.
            return System.Text.Encoding.ASCII.GetString(chrManufacturerID);
        }

        private int getSerialnumber(MBusRacLib.MBusRacDCOMClass mbsCommunicator)
        {
            // The device ID is written in hexadecimal and read back as decimal, so each hex digit
            // becomes one decimal digit, e.g. 0x12345678 gives 12345678. A digit from A to F makes
            // Int32.Parse throw.
            return Int32.Parse(mbsCommunicator.APPDeviceID.ToString("X"));
        }

        private void getUnitAndDebounceFilter(TalriliaISContainer aicDeviceValues)
        {
            // The low two bits of the version byte give the unit 0 to 3, and bit 0x08 switches the
            // debounce filter off; bit 0x04 is ignored. For example, 66 gives unit 2 with the
            // filter and 6B unit 3 without it. Any value outside 60 to 6F leaves both container
            // fields as they were.
            switch (aicDeviceValues.Versionbyte)
            {
                case "60":
                case "64":
                    aicDeviceValues.Einheit = 0;
                    aicDeviceValues.Entprellfilter = true;
                    break;
                case "61":
                case "65":
                    aicDeviceValues.Einheit = 1;
                    aicDeviceValues.Entprellfilter = true;
                    break;
                case "62":
                case "66":
                    aicDeviceValues.Einheit = 2;
                    aicDeviceValues.Entprellfilter = true;
                    break;
                case "63":
                case "67":
                    aicDeviceValues.Einheit = 3;
                    aicDeviceValues.Entprellfilter = true;
                    break;
                case "68":
                case "6C":
                    aicDeviceValues.Einheit = 0;
                    aicDeviceValues.Entprellfilter = false;
                    break;
                case "69":
                case "6D":
                    aicDeviceValues.Einheit = 1;
                    aicDeviceValues.Entprellfilter = false;
                    break;
                case "6A":
                case "6E":
                    aicDeviceValues.Einheit = 2;
                    aicDeviceValues.Entprellfilter = false;
                    break;
                case "6B":
                case "6F":
                    aicDeviceValues.Einheit = 3;
                    aicDeviceValues.Entprellfilter = false;
                    break;
                default:
                    break;
            }
        }

        private DateTime getBillingDate(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress)
        {
            String strAnswerPayloadData = "";
            String[] strTemp = null;
            DateTime dtmFallingDate = new DateTime();
            DateTime dtmReturn = new DateTime();
            JallaRo.ResourceFormatter objResourceString;

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, "486D", false))
            {
                // The long telegram selects the value, and the fresh APPREQUD2 answer carries it
                // as the second-last '|' field. ParseExact throws unless that field reads
                // dd.MM.yyyy HH:mm.
                strAnswerPayloadData = receiveDataHex(mbsCommunicator, intPrimaryAddress, false, true);
                strTemp = strAnswerPayloadData.Split('|');
                dtmFallingDate = DateTime.ParseExact(strTemp[strTemp.Length - 2], "dd.MM.yyyy HH:mm", null);
                // Only month, day and time of the stored date are kept. They go into this year if
                // that day has not yet passed, otherwise into next year: in month 5 a stored month
                // 7 stays this year, a stored month 3 moves on, and today's own day stays this
                // year.
                if (dtmFallingDate.Month > DateTime.Today.Month || (dtmFallingDate.Month == DateTime.Today.Month && dtmFallingDate.Day >= DateTime.Today.Day))
                {
                    dtmReturn = new DateTime(DateTime.Today.Year, dtmFallingDate.Month, dtmFallingDate.Day, dtmFallingDate.Hour, dtmFallingDate.Minute, dtmFallingDate.Second);
                }
                else
                {
                    dtmReturn = new DateTime(DateTime.Today.Year + 1, dtmFallingDate.Month, dtmFallingDate.Day, dtmFallingDate.Hour, dtmFallingDate.Minute, dtmFallingDate.Second);
                }
            }
            else
            {
                objResourceString = JallaRo.ResourceFormatter.CreateInstance();
                throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("DatumStichtag"));
            }
            
            return dtmReturn;
        }

        private int getFirmwareVersion(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress)
        {
            String strAnswerPayloadData = "";
            String strTemp = "";
            int intReturn = 0;

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, "0F02020001", false))
            {
                // No new request is made: the raw answer to the telegram just sent is used, with
                // its leading bytes already stripped by receiveDataHex.
                strAnswerPayloadData = receiveDataHex(mbsCommunicator, intPrimaryAddress, true, false);
                // The firmware byte sits at hex characters 44 and 45 of the stripped payload; a
                // shorter payload makes Substring throw.
                strTemp = strAnswerPayloadData.Substring(44, 2);
                intReturn = Convert.ToInt32(strTemp, 16);
            }
            else
            {
                JallaRo.ResourceFormatter objResourceString = JallaRo.ResourceFormatter.CreateInstance();
                throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("FirmwareVersion"));
            }

            return intReturn;
        }

        private DateTime getDateTime(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress)
        {
            String strAnswerPayloadData = "";
            String[] strTemp = null;
            DateTime dtmReturn = new DateTime();
            JallaRo.ResourceFormatter objResourceString;

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, "086C", false))
            {
                strAnswerPayloadData = receiveDataHex(mbsCommunicator, intPrimaryAddress, false, true);
                strTemp = strAnswerPayloadData.Split('|');
                // Unlike getBillingDate, the parsed device time is returned as it stands, without
                // a year adjustment.
                dtmReturn = DateTime.ParseExact(strTemp[strTemp.Length - 2], "dd.MM.yyyy HH:mm", null);
            }
            else
            {
                objResourceString = JallaRo.ResourceFormatter.CreateInstance();
                throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("DatumUhrzeit"));
            }

            
            return dtmReturn;
        }

        private float getImpulseValue(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, String strVersionByte, int intFirmwareVersion)
        {
            String strAnswerPayloadData = "";
            String strTemp = "";
            String[] arrTemp = null;
            float fltReturnValue = 0;
            JallaRo.ResourceFormatter objResourceString;

            // set telegram
            switch (strVersionByte)
            {
                case "60":
                case "61":
                case "64":
                case "65":
                case "68":
                case "69":
                case "6C":
                case "6D":
                    strTemp = "0886";
                    break;
                case "62":
                case "66":
                case "6A":
                case "6E":
                    strTemp = "0896";
                    break;
                case "63":
                case "67":
                case "6B":
                case "6F":
                    return 1;
            }

            // add request byte
            if (intFirmwareVersion < 17)
            {
                strTemp = strTemp + "38";
            }
            else
            {
                strTemp = strTemp + "28";
            }

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTemp, false))
            {
                strAnswerPayloadData = receiveDataHex(mbsCommunicator, intPrimaryAddress, false, true);
                arrTemp = strAnswerPayloadData.Split('|');

                // if your Windows set dot as decimal separator there is no need for this line
                arrTemp[arrTemp.Length - 2] = arrTemp[arrTemp.Length - 2].Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                // For example, with a comma as the current separator, "0.01" becomes "0,01" before
                // Convert.ToSingle parses it in the current culture.
                fltReturnValue = Convert.ToSingle(arrTemp[arrTemp.Length - 2]);
            }
            else
            {
                objResourceString = JallaRo.ResourceFormatter.CreateInstance();
                throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("Impulswert"));
            }

            return fltReturnValue;
        }

        private int getMedium(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress)
        {
            String strAnswerPayloadData = "";
            String strTemp = "";
            int intReturn = 0;

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, "0F02000A01", false))
            {
                // Read like the firmware version: raw answer without a new request, one byte at
                // hex characters 44 and 45.
                strAnswerPayloadData = receiveDataHex(mbsCommunicator, intPrimaryAddress, true, false);
                strTemp = strAnswerPayloadData.Substring(44, 2);
                intReturn = Convert.ToInt32(strTemp, 16);
            }
            else
            {
                JallaRo.ResourceFormatter objResourceString = JallaRo.ResourceFormatter.CreateInstance();
                throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("Medium"));
            }

            return intReturn;
        }

        private String getScratchPad(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress)
        {
            String strAnswerPayloadData = "";
            // The capacity is only an initial size; the builder grows with the text read.
            StringBuilder strReturnValue = new StringBuilder(35);
            char[] chrTemp = null;
            JallaRo.ResourceFormatter objResourceString;

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, "0F02001E20", false))
            {
                strAnswerPayloadData = receiveDataHex(mbsCommunicator, intPrimaryAddress, true, false);
                // The payload is taken from hex character 44 up to four characters before the end.
                chrTemp = strAnswerPayloadData.Substring(44, strAnswerPayloadData.Length - 48).ToCharArray();

                // Pairs are read from the end backward, so the bytes come out in reverse order: a
                // tail 4241 yields A and then B. The high nibble comes from the earlier character
                // of each pair. Because getHexString reverses the text on writing, text written by
                // setScratchPad reads back in its original order.
                for (int i = chrTemp.Length - 1; i > 0; i -= 2)
                {
                    chrTemp[i] = replaceHexCharactersWithNumbers(chrTemp[i]);
                    chrTemp[i - 1] = replaceHexCharactersWithNumbers(chrTemp[i - 1]);
                    // With an odd number of characters the loop stops at i > 0, so the first
                    // character is dropped.
                    strReturnValue.Append(System.Text.Encoding.ASCII.GetString(new byte[1] { (byte)((((chrTemp[i - 1] & 0xF)) << 4) + ((chrTemp[i]) & 0xF)) }));
                }
            }
            else
            {
                objResourceString = JallaRo.ResourceFormatter.CreateInstance();
                throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("Messstellenbezeichnung"));
            }

            return strReturnValue.ToString();
        }

        private bool getLockBit(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress)
        {
            String strAnswerPayloadData = "";
            int intLock = -1;
            bool bolReturn = true;

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, "0F02000E01", false))
            {
                strAnswerPayloadData = receiveDataHex(mbsCommunicator, intPrimaryAddress, true, false);
                // The lock state is the byte third from the end of the raw payload. 00 or 40 means
                // unlocked; any other value keeps the default of locked.
                intLock = Convert.ToInt32(strAnswerPayloadData.Substring((strAnswerPayloadData.Length - 6), 2), 16);
                if (intLock == 0 || intLock == 0x40)
                {
                    bolReturn = false;
                }
            }
            else
            {
                JallaRo.ResourceFormatter objResourceString = JallaRo.ResourceFormatter.CreateInstance();
                throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("Sperrbit"));
            }

            return bolReturn;
        }

        private int getMeterReading(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, String strVersionByte, int intEinheit)
        {
            int intReturn = 0;
            String strAnswerPayloadData = "";
            String[] strTemp = null;
            String strTelegram = "";
            JallaRo.ResourceFormatter objResourceString;

            // The unit group in the version byte picks which value is requested, as the inline
            // notes say. An unknown version byte leaves the telegram empty.
            switch (strVersionByte)
            {
                case "60":
                case "61":
                case "64":
                case "65":
                case "68":
                case "69":
                case "6C":
                case "6D":
                    strTelegram = "0803"; // whole Zaehlerstand
                    break;
                case "62":
                case "66":
                case "6A":
                case "6E":
                    strTelegram = "0813"; // whole Zaehlerstand
                    break;
                case "63":
                case "67":
                case "6B":
                case "6F":
                    strTelegram = "086E"; // Zaehlerstand rounded by 1 kWh
                    break;
            }

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram, false))
            {
                strAnswerPayloadData = receiveDataHex(mbsCommunicator, intPrimaryAddress, false, true);
                strTemp = strAnswerPayloadData.Split('|');
                // The third-last cooked field carries the factor text and the second-last the
                // value; getCounterValue combines them with the unit.
                intReturn = getCounterValue(strTemp[strTemp.Length - 3], strTemp[strTemp.Length - 2], intEinheit);
            }
            else
            {
                objResourceString = JallaRo.ResourceFormatter.CreateInstance();
                throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("Zaehlerstand"));
            }

            return intReturn;
        }

        private int getMeterReadingBillingDate(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, String strVersionByte, int intEinheit)
        {
            int intReturn = 0;
            String strAnswerPayloadData = "";
            String[] strTemp = null;
            String strTelegram = "";
            JallaRo.ResourceFormatter objResourceString;

            switch (strVersionByte)
            {
                case "60":
                case "61":
                case "64":
                case "65":
                case "68":
                case "69":
                case "6C":
                case "6D":
                    strTelegram = "4800"; // whole Zaehlerstand stichtag
                    break;
                case "62":
                case "66":
                case "6A":
                case "6E":
                    strTelegram = "4810"; // whole Zaehlerstand stichtag
                    break;
                case "63":
                case "67":
                case "6B":
                case "6F":
                    strTelegram = "486E"; // Zaehlerstand rounded by 1 kWh stichtag
                    break;
            }

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram, false))
            {
                strAnswerPayloadData = receiveDataHex(mbsCommunicator, intPrimaryAddress, false, true);
                strTemp = strAnswerPayloadData.Split('|');
                // Parsed and scaled exactly like getMeterReading; only the requested value
                // differs.
                intReturn = getCounterValue(strTemp[strTemp.Length - 3], strTemp[strTemp.Length - 2], intEinheit);
            }
            else
            {
                objResourceString = JallaRo.ResourceFormatter.CreateInstance();
                throw new Exception(objResourceString.getString("lesefehler") + "\n\n" + objResourceString.getString("ZaehlerstandStichtag"));
            }

            return intReturn;
        }

        // functions that write the parameters into the watermeter

        private bool setPrimaryAddress(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, String strVersionByte, String strManID, int intNewAddress)
        {
            bool bolSuccess = false;
            bool bolVersionChanged = true;
            String strTemp = "";
            String strNewPrimAdr = "";

            // this kind of changing the Primaryaddress by writing data only works, if the Versionbyte wasn't change for this secondaryaddress before. otherwise 51.01.F7 is needed!
            if ((strVersionByte.Substring(0, 1) == "1") &&
                (strManID == "AMT") ||
                (strVersionByte.Substring(0, 1) == "3") &&
                (strManID == "AMT") ||
                (strVersionByte.Substring(0, 1) == "4") &&
                (strManID == "AMT") ||
                (strVersionByte.Substring(0, 1) == "5") &&
                (strManID == "AMT") ||
                (strVersionByte.Substring(0, 1) == "6") &&
                (strManID == "AMT") ||
                (strVersionByte.Substring(0, 1) == "7") &&
                (strManID == "AMT") ||
                (strVersionByte.Substring(0, 1) == "8") &&
                (strManID == "AMT") ||
                (strVersionByte.Substring(0, 1) == "9") &&
                (strManID == "AMT") ||
                (strVersionByte.Substring(0, 1) == "A") &&
                (strManID == "AMT") ||
                (strVersionByte.Substring(0, 1) == "B") &&
                (strManID == "AMT"))
            {
                bolVersionChanged = false;
                // This case sends 017A plus the new address as a long telegram with the
                // secondary-address header. The else case sends 51017A plus the address as a short
                // telegram that carries no serial number.
                strTemp = "017A";
            }
            else
            {
                bolVersionChanged = true;
                strTemp = "51017A";
            }

            // Padding with 00 and keeping the last two characters gives exactly two characters,
            // e.g. a converter result of 5 becomes 05.
            strNewPrimAdr = "00" + mbsCommunicator.get_APPLongToHexAsc(intNewAddress);
            strNewPrimAdr = strNewPrimAdr.Substring(strNewPrimAdr.Length - 2, 2);
            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTemp + strNewPrimAdr, bolVersionChanged))
            {
                bolSuccess = true;
            }

            return bolSuccess;
        }

        private bool setVersionByte(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, int intUnit, bool bolDebounceFilter, TalriliaISContainer aicDeviceParammeter)
        {
            bool bolSuccess = false;
            String strTemp = "";
            String strTelegram = "0F03000C";

            // Filter on selects 60 to 63 and filter off 68 to 6B, with the unit as the low digit,
            // matching what getUnitAndDebounceFilter decodes.
            if (bolDebounceFilter)
            {
                switch (intUnit)
                {
                    case 0:
                        strTemp = "60";
                        break;
                    case 1:
                        strTemp = "61";
                        break;
                    case 2:
                        strTemp = "62";
                        break;
                    case 3:
                        strTemp = "63";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (intUnit)
                {
                    case 0:
                        strTemp = "68";
                        break;
                    case 1:
                        strTemp = "69";
                        break;
                    case 2:
                        strTemp = "6A";
                        break;
                    case 3:
                        strTemp = "6B";
                        break;
                }
            }

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram + strTemp, false))
            {
                bolSuccess = true;
                // The container's Versionbyte changes only on success, so setMeterReading, called
                // after this in writeParameter, sees the new byte.
                aicDeviceParammeter.Versionbyte = strTemp;
            }

            return bolSuccess;
        }

        private bool setBillingDate(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, DateTime dtmDate)
        {
            bool bolReturn = false;
            String strTelegram = "";

            strTelegram = "446D";
            // The date goes to the library as dd.MM.yy HH:mm text, so seconds are dropped.
            strTelegram = strTelegram + mbsCommunicator.get_APPDateToHexAsc((dtmDate.ToString("dd.MM.yy HH:mm")));
            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram, false))
            {
                bolReturn = true;
            }

            return bolReturn;
        }

	    private bool setImpulseValue(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, float fltImpulsValue)
	    {
		    bool bolReturn = false;
		    String strTelegram = "";
		    String strTemp = "";

		    strTelegram = "0F030014";
		    // Concatenating with "" turns the float into text in the current culture before the
		    // library converts it. Padding to eight characters keeps exactly four bytes.
		    strTemp = "00000000" + mbsCommunicator.get_APPFloatToHexAsc(fltImpulsValue + "");
		    strTelegram = strTelegram + strTemp.Substring(strTemp.Length - 8, 8);
		
		    if(sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram, false))
		    {
			    bolReturn = true;
		    }
		
		    return bolReturn;
	    }

        private bool setMedium(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, int intMedium)
        {
            bool bolReturn = false;
            String strTemp = "";
            String strTelegram = "0F03000A";

            // Same two-character padding as the primary address; larger numbers keep only their
            // last two hex digits.
            strTemp = "00" + mbsCommunicator.get_APPLongToHexAsc(intMedium);
            strTemp = strTemp.Substring(strTemp.Length - 2, 2);
            strTelegram = strTelegram + strTemp;
            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram, false))
            {
                bolReturn = true;
            }

            return bolReturn;
        }

        private bool setScratchPad(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, String strScratchPad)
        {
	        bool bolReturn = true;
	        String strTelegram = "0F03";
	        // Appending 32 spaces keeps every Substring below in range. Shorter text is padded
	        // with spaces, and only the first 32 characters are ever written.
	        String strTemp2 = strScratchPad + "                                ";
	        String strSub1 = strTemp2.Substring(0, 6);
	        String strSub2 = strTemp2.Substring(6, 6);
	        String strSub3 = strTemp2.Substring(12, 6);
	        String strSub4 = strTemp2.Substring(18, 6);
	        String strSub5 = strTemp2.Substring(24, 6);
	        String strSub6 = strTemp2.Substring(30, 2);
	
	        // Six chunks of 6, 6, 6, 6, 6 and 2 characters go out with offsets 00, 06, 0C, 12, 18
	        // and 1E, each the chunk's start position in hex. All six are sent even after one
	        // fails, and any failure makes the result false.
	        if(!sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram + "001E" + getHexString(strSub1), false)) bolReturn = false;
	        if(!sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram + "061E" + getHexString(strSub2), false)) bolReturn = false;
	        if(!sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram + "0C1E" + getHexString(strSub3), false)) bolReturn = false;
	        if(!sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram + "121E" + getHexString(strSub4), false)) bolReturn = false;
	        if(!sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram + "181E" + getHexString(strSub5), false)) bolReturn = false;
	        if(!sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram + "1E1E" + getHexString(strSub6), false)) bolReturn = false;

	        return bolReturn;
        }

        private bool setLockBit(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, bool bolLockBit)
        {
            bool bolReturn = false;
            String strTelegram = "0F0A";

            // Only locking sends a telegram; unlocking reports success without touching the
            // device.
            if (bolLockBit)
            {
                if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram, false))
                {
                    bolReturn = true;
                }
            }
            else
            {
                bolReturn = true;
            }

            return bolReturn;
        }

        private bool setBaudRate(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, int intBaudrate)
        {
            bool bolReturn = false;
            String strTelegram = "";

            // Only 300 and 2400 map to a telegram byte, which is sent as a short telegram without
            // the secondary header.
            switch (intBaudrate)
            {
                case 300:
                        strTelegram = "B8";
                    break;
                case 2400:
                        strTelegram = "BB";
                    break;
            }

            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram, true))
            {
                bolReturn = true;
            }

            return bolReturn;
        }

        private bool setDateTime(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, int intFirmwareVersion, DateTime dtmDate)
        {
            bool bolReturn = false;
            String strTelegram = "";
            DateTime dtmTemp = dtmDate;

            // For firmware below 18 the year written is four years ahead of the requested one; the
            // read path in getDateTime does not subtract it.
            if (intFirmwareVersion < 18)
            {
                dtmTemp = dtmDate.AddYears(4);
            }

            strTelegram = "046D";
            strTelegram = strTelegram + mbsCommunicator.get_APPDateToHexAsc((dtmTemp.ToString("dd.MM.yy HH:mm")));
            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram, false))
            {
                bolReturn = true;
            }

            return bolReturn;
        }

        private bool setMeterReading(MBusRacLib.MBusRacDCOMClass mbsCommunicator, int intPrimaryAddress, int intSecAddress, String strVersionbyte, int intMeterReading)
        {
            bool bolReturn = false;
            String strTelegram = "";
            String strTemp = "";
            int intTempValue = intMeterReading;

            // The unit group in the version byte chooses the target register. For 62, 66, 6A and
            // 6E the value is first multiplied by 10.
            switch (strVersionbyte)
            {
                
                case "60":
                case "61":
                case "64":
                case "65":
                case "68":
                case "69":
                case "6C":
                case "6D":
                    strTelegram = "0F030032"; // address DR 0
                    break;
                case "62":
                case "66":
                case "6A":
                case "6E":
                    strTelegram = "0F030034"; // address DR 8
                    intTempValue = intTempValue * 10;
                    break;
                case "63":
                case "67":
                case "6B":
                case "6F":
                    strTelegram = "0F030134"; // address DR 8 multiply 10
                    break;
            }

          
            // The hex value is padded to eight characters and its bytes reversed, least
            // significant first. If the converter gives 3E8 for 1000, this becomes 000003E8 and
            // then E8030000.
            strTemp = "00000000" + mbsCommunicator.get_APPLongToHexAsc(intTempValue);
            strTemp = strTemp.Substring(strTemp.Length - 8, 8);
            strTemp = strTemp.Substring(6, 2) + strTemp.Substring(4, 2) + strTemp.Substring(2, 2) + strTemp.Substring(0, 2);
            if (sendRawDataHex(mbsCommunicator, intPrimaryAddress, intSecAddress, strTelegram + strTemp, false))
            {
                bolReturn = true;
            }

            return bolReturn;
        }
    }
}
