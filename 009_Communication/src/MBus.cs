using System;
using System.Text;
using MBusRacLib;
using System.Text.RegularExpressions;

namespace Communication
{
    /// <summary>
    /// Class to communicate wiht M-Bus devices using the MBusRacLib.COM M-Bus ActiveX component
    /// </summary>
    public class MBus
    {
        /// <summary>
        /// MBus COM interface object
        /// </summary>
        private MBusRacDCOMClass m_RacDCOM;

        /// <summary>
        /// Current com port
        /// </summary>
        private uint m_COMPort;

        /// <summary>
        /// Current com port speed
        /// </summary>
        private uint m_COMSpeed;

        /// <summary>
        /// Buffer for last exception that occured.
        /// </summary>
        private String m_LastException;

        private String m_CI_BYTE;

        /// <summary>
        /// Construktor.
        /// </summary>
        public MBus()
        {
            m_RacDCOM = null;
            m_COMPort = 1;
            m_COMSpeed = 2400;
            m_CI_BYTE = "51";
        }
        
        /// <summary>
        /// Construktor.
        /// </summary>
        /// <param name="port">Port to communicate with as string (e.g. "COM1")</param>
        /// <param name="speed">Port speed</param>
        public MBus(String port, uint speed, AddressMode type)
        {
            this.m_CI_BYTE = "51";

            try
            {
                this.m_RacDCOM = null;

                // Check String to see if it contains other chars then digits
                this.m_COMPort = uint.Parse(String.Join(null, Regex.Split(port, "[^\\d]")));

                this.m_COMSpeed = speed;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Current com port.
        /// </summary>
        public uint COMPort
        {
            get { return m_COMPort; }
            set { m_COMPort = value; }
        }

        /// <summary>
        /// Current port speed.
        /// </summary>
        public uint COMSpeed
        {
            get { return m_COMSpeed; }
            set { m_COMSpeed = value; }
        }

        /// <summary>
        /// Current control information field
        /// </summary>
        public string CI_BYTE
        {
            get { return m_CI_BYTE; }
            set { m_CI_BYTE = value; }
        }

        /// <summary>
        /// Last exception that occurred.
        /// </summary>
        public String LastException
        {
            get { return this.m_LastException; }
        }

        /// <summary>
        /// Raw data received from device.
        /// </summary>
        public String RawDataHex
        {
            get { return (null != m_RacDCOM) ? m_RacDCOM.APPRetrieveRawDataHex : ""; }
        }

        public String MBusData
        {
            get { return (null != m_RacDCOM) ? m_RacDCOM.ML2Data : ""; }
        }

        /// <summary>
        /// Open the COM port.
        /// </summary>
        /// <param name="port">port number</param>
        /// <param name="speed">port speed</param>
        /// <returns></returns>
        public Boolean OpenCOMPort(uint port, uint speed)
        {
            m_COMPort = port;
            m_COMSpeed = speed;

            return this.OpenCOMPort();
        }

        /// <summary>
        /// Open the COM port; useFIFO asks for the port's receive FIFO (no setting of its own here).
        /// </summary>
        /// <param name="port">port number</param>
        /// <param name="speed">port speed</param>
        /// <param name="useFIFO">use the port's FIFO buffer</param>
        /// <returns></returns>
        public Boolean OpenCOMPort(uint port, uint speed, bool useFIFO)
        {
            return this.OpenCOMPort(port, speed);
        }

        /// <summary>
        /// State of the M-Bus line: -1 port closed, else the receive state of the last exchange
        /// (below 4 an answer, 4 timeout, 255 still waiting); state gets it as text.
        /// </summary>
        /// <param name="state">description of the state</param>
        /// <returns>state number</returns>
        public int GetState(ref string state)
        {
            int ret = -1;

            if (false == IsOpen())
            {
                state = "COM" + m_COMPort + ": port closed";
            }
            else
            {
                ret = m_RacDCOM.APPReceiveTest;
                state = "COM" + m_COMPort + " " + m_COMSpeed + " baud: "
                    + ((ret < 4) ? "answer received" : (4 == ret) ? "timeout" : "waiting") + " (" + ret + ")";
            }
            if (!String.IsNullOrEmpty(m_LastException))
            {
                state += "\n" + m_LastException;
            }

            return ret;
        }

        /// <summary>
        /// Open the COM port.
        /// </summary>
        /// <param name="port">port number / name</param>
        /// <param name="speed">port speed</param>
        /// <returns></returns>
        public Boolean OpenCOMPort(String port, uint speed)
        {
            Boolean ret_val = false;

            try
            {
                // Check String to see if it contains other chars then digits
                ret_val = OpenCOMPort(uint.Parse(String.Join(null, Regex.Split(port, "[^\\d]"))), speed);
            }
            catch (Exception)
            { }

            return ret_val;
        }

        /// <summary>
        /// Open com port with preset constructor values
        /// </summary>
        /// <returns>success</returns>
        public Boolean OpenCOMPort()
        {		    
            return this.OpenCOMPort(this.m_COMPort, this.m_COMSpeed, 500, 330, 50, 11, 2);
        }
       
        /// <summary>
        /// Öffnen des seriellen Ports mit Einstellungen wie Timeouts etc.
        /// </summary>
        /// <param name="TimeoutOffset">Timeout offset</param>
        /// <param name="Timeout">Timeout</param>
        /// <param name="TimeoutByte">Byte timeout</param>
        /// <param name="Deadtime">Dead time</param>
        /// <param name="Retries">number of retries if failed</param>
        /// <returns>success</returns>
        public Boolean OpenCOMPort(int TimeoutOffset, int Timeout, int TimeoutByte, int Deadtime, int Retries)
        {
            return this.OpenCOMPort(this.m_COMPort, this.m_COMSpeed, TimeoutOffset, Timeout, TimeoutByte, Deadtime, Retries);
        }

        /// <summary>
        /// Öffnen des seriellen Ports mit Einstellungen wie Timeouts etc.
        /// </summary>
        /// <param name="port">Comport</param>
        /// <param name="speed">Geschwindigkeit</param>
        /// <param name="TimeoutOffset">Timeout offset</param>
        /// <param name="Timeout">Timeout</param>
        /// <param name="TimeoutByte">Byte timeout</param>
        /// <param name="Deadtime">Dead time</param>
        /// <param name="Retries">number of retries if failed</param>
        /// <returns>success</returns>
        public Boolean OpenCOMPort(uint port, uint speed, int TimeoutOffset, int Timeout, int TimeoutByte, int Deadtime, int Retries)
        {
            Boolean ret_val = false;

            // Zuerst evtl. schon geöffneten Port schließen
            this.CloseCOMPort();

            if (null == m_RacDCOM)
            {
                this.m_COMPort = port;
                this.m_COMSpeed = speed;

                try
                {
                    // MBus-COM Objekt instanziieren
                    m_RacDCOM = new MBusRacDCOMClass();
            		

                    // Setting all Timeout
                    m_RacDCOM.COMTimeoutOffset = TimeoutOffset;
                    m_RacDCOM.COMTimeout = Timeout;
                    m_RacDCOM.COMTimeoutByte = TimeoutByte;
                    m_RacDCOM.COMDeadtime = Deadtime;
                    m_RacDCOM.COMRetries = Retries;
                    

                    // Port initialisieren
                    m_RacDCOM.APPInitCom((int)port, (int)speed);

                    // jeweile Signal für den Port anlegen
                    m_RacDCOM.COMSetRTS();
                    m_RacDCOM.COMSetDTR();
                }
                catch (Exception e)
                {
                    m_LastException = e.ToString();
                    m_RacDCOM = null;
                }

                // Prüfen ob der Port geöffnet ist
                try
                {
                    // APPIsComOpen is 0 when the port is open.
                    if (true == IsOpen())
                    {

                        m_RacDCOM.COMSetDTR();
                        m_RacDCOM.COMSetRTS();

                        ret_val = true;
                    }
                }
                catch (Exception e)
                {
                    try
                    {
                        m_LastException = e.ToString();
                        m_RacDCOM.COMClose();
                    }
                    catch (Exception)
                    { }

                    m_RacDCOM = null;
                }
            }

            return ret_val;
        }

        /// <summary>
        /// Schließen des seriellen Ports.
        /// </summary>
        public void CloseCOMPort()
        {
            if (null != m_RacDCOM)
            {
                try
                {
                    if (true == IsOpen())
                    {
                        m_RacDCOM.COMClose();
                    }
                }
                catch (Exception)
                { }
            }

            m_RacDCOM = null;
        }

        /// <summary>
        /// Status des Ports.
        /// </summary>
        /// <returns>Boolean</returns>
        public Boolean IsOpen()
        {
            return ((null != m_RacDCOM) && (0 == m_RacDCOM.APPIsComOpen));
        }

        /// <summary>
        /// Close connection.
        /// </summary>
        /// <param name="link">Connection object</param>
        public void CloseConnection(Connection link)
        {
            if (AddressMode.Secondary == link.Type)
            {
                this.EndConversation(link);
            }

            this.CloseCOMPort();
        }

        /// <summary>
        /// Convert integer value to hex code string.
        /// </summary>
        /// <param name="value">Integer value to convert.</param>
        /// <param name="type">Target data type</param>
        /// <returns>Hex code string.</returns>
        public static string HexCode(int value, DataType type)
        {
            string sRet = "";

            // The ranges test DataType ordinals (INT1..INT8 are 2..7, BCD2..BCD8 are 10..13), so
            // reordering the enum changes which branch runs.
            if (((DataType.INT1 <= type) && (type <= DataType.INT8)) || (DataType.UnitPrecision == type))
            {
                int shift = 0;
                // The loop always emits at least one byte, least significant first. For
                // UnitPrecision only one byte is written; for INTn it writes n bytes, so INT4
                // gives four bytes. Example: 0x1234 as INT2 gives "3412".
                int count = (DataType.UnitPrecision == type) ? 1 : (DataType.INT6 == type) ? 6 : (DataType.INT8 == type) ? 8 : ((int)type - (int)DataType.INT1 + 1);
                for (int n = 0; n < count; n++)
                {
                    sRet += String.Format("{0:x02}", ((long)value >> shift) & 0xFF);
                    shift += 8;
                }
            }
            else if ((DataType.Bin8 <= type) && (type <= DataType.Bin24))
            {
                // Bin8/Bin16/Bin24: one, two or three bytes, least significant first.
                for (int i = 0; i <= type - DataType.Bin8; i++)
                {
                    sRet += String.Format("{0:x02}", (value >> (8 * i)) & 0xFF);
                }
            }
            else if ((DataType.BCD2 <= type) && (type <= DataType.BCD8))
            {
                int r;
                // Always writes four BCD bytes (eight digits), whatever BCD width is asked for,
                // least significant pair first. Example: 12345678 gives "78563412".
                for (DataType dt = DataType.BCD2; (int)dt <= (int)DataType.BCD8; dt++)
                {
                    r = value % 10;
                    value = value - r;
                    value = value / 10;
                    // Each byte holds the tens digit in the high nibble and the units digit in the
                    // low nibble, so the tens digit is taken before the second division.
                    sRet += String.Format("{0:x01}", value % 10) + String.Format("{0:x01}", r);

                    r = value % 10;
                    value = value - r;
                    value = value / 10;
                }
            }

            return sRet;
        }

        /// <summary>
        /// Convert DateTime value to hex code string.
        /// </summary>
        /// <param name="value">DateTime value to convert.</param>
        /// <param name="type">Target data type</param>
        /// <returns>Hex code string.</returns>
        public static string HexCode(DateTime value, DataType type)
        {
            string sRet = "";
            byte yte = 0;

            // Only DateTime prefixes the minute and the hour, so the result is four bytes; any
            // other type yields only the two date bytes.
            if (DataType.DateTime == type)
            {
                yte = (byte)(value.Minute % 60);
                sRet = String.Format("{0:x02}", yte);

                yte = (byte)(value.Hour % 24);
                sRet += String.Format("{0:x02}", yte);
            }

            // Packs the date as two bytes: day in bits 0-4 and the low three bits of the two-digit
            // year in bits 5-7 of the first byte; month in bits 0-3 and the upper year bits in
            // bits 4-7 of the second.
            yte = (byte)((value.Year % 100 & 7) << 5);
            yte |= (byte)(value.Day & 0x1F);
            sRet += String.Format("{0:x02}", yte);

            // Masking with 120 keeps year bits 3-6, and the shift by one moves them to bits 4-7.
            // Example: year 2023 gives 23, and 23 & 120 = 16, shifted to 0x20.
            yte = (byte)((value.Year % 100 & 120) << 1);
            yte |= (byte)(value.Month & 0x0F);
            sRet += String.Format("{0:x02}", yte);

            return sRet;
        }

        /// <summary>
        /// Convert float value to hex code string.
        /// </summary>
        /// <param name="value">Float value to convert.</param>
        /// <param name="type">Target data type</param>
        /// <returns>Hex code string.</returns>
        public static string HexCode(float value, DataType type)
        {
            String sValue = "";

            // A COM instance is created for each call, so this needs the component registered even
            // though the method is static.
            MBusRacDCOM rac = new MBusRacDCOMClass();
            try
            {
                sValue = value.ToString();
                // The decimal separator is forced to '.' because ToString follows the current
                // culture and may give ','.
                sValue = sValue.Replace(',', '.');    //Replace ',' with '.'
                sValue = rac.get_APPFloatToHexAsc(sValue);
            }
            catch (Exception ex)
            {
            }

            return sValue;
        }

        /// <summary>
        /// Convert hex code string value to integer value.
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>Integer value.</returns>
        public static long HexCodeToInt(String value)
        {
            long lRet = 0;
            int i = 0;
            // The length is rounded down to even, so a trailing odd hex digit is ignored. Bytes
            // are read most significant first, so "0102" gives 258. Any parse error returns 0.
            int len = (value.Length >> 1) << 1;
            String sByte = "";


            try
            {
                for (i = 0; i < len; i += 2)
                {
                    sByte = value.Substring(i, 2);
                    lRet <<= 8;
                    lRet += Int32.Parse(sByte, System.Globalization.NumberStyles.AllowHexSpecifier);
                }
            }
            catch (Exception ex)
            {
                lRet = 0;
            }

            return lRet;
        }

        /// <summary>
        /// Convert hex code string value to float value.
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>Float value.</returns>
        public static float HexCodeToFloat(String value)
        {
            float fRet = 0;

            try
            {
                // Input shorter than eight hex characters returns 0 without any parse.
                if (8 <= value.Length)
                {
                    byte[] byteBuff;

                    // The four hex bytes are reversed into the buffer before BitConverter reads
                    // them, so the string is taken as big-endian byte order relative to the
                    // little-endian layout of the machine.
                    byteBuff = new byte[]
                    {
                        Byte.Parse(value.Substring(6, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                        Byte.Parse(value.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                        Byte.Parse(value.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                        Byte.Parse(value.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier)
                    };

                    fRet = BitConverter.ToSingle(byteBuff, 0);
                }
            }
            catch (Exception ex)
            { }

            return fRet;
        }

        /// <summary>
        /// converts HEX Codes in String, not int or whatever
        /// Vendor Code Page (D = Germany = CP850) must be linked.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static String HexCP850ToString(String value)
        {
            String sRet = "";

            // Code page 850 must be available to Encoding.GetEncoding, or this throws; nothing
            // here catches it.
            Encoding cp850Encoding = Encoding.GetEncoding(850);
            Encoding unicodeEncoding = Encoding.Unicode;

            int ByteCount = value.Length / 2;
            byte[] byteHexArray = new byte[ByteCount];
            char[] CharHexArray = new char[ByteCount];


            int i;
            int j;
            // With an odd length the last digit is dropped; the array was sized by value.Length /
            // 2 to match.
            for (i = 0, j = 0; i < value.Length - 1; i += 2, j++)
            {
                byteHexArray[j] = Byte.Parse(value.Substring(i, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            }

            // convert byte-array
            byte[] RetString = Encoding.Convert(cp850Encoding, unicodeEncoding, byteHexArray);
            CharHexArray = unicodeEncoding.GetChars(RetString);

            sRet = new string(CharHexArray);
            return sRet;
        }

        /// <summary>
        /// Convert hex code string value to DateTime value.
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>DateTime value.</returns>
        public static DateTime HexCodeToDateTime(String value)
        {
            DateTime dtRetVal = new DateTime();
            String sByte = "";



            try
            {
                // The last two bytes give the minute (bits 0-5) and the hour (bits 0-4) only when
                // at least eight hex characters are present. The date bytes are read from the
                // start of the string.
                if (8 <= value.Length)
                {
                    sByte = value.Substring(6, 2);
                    dtRetVal = dtRetVal.AddMinutes((byte)(Int32.Parse(sByte, System.Globalization.NumberStyles.AllowHexSpecifier) & 0x3F));

                    sByte = value.Substring(4, 2);
                    dtRetVal = dtRetVal.AddHours((byte)(Int32.Parse(sByte, System.Globalization.NumberStyles.AllowHexSpecifier) & 0x1F));
                }

                if (4 <= value.Length)
                {
                    sByte = value.Substring(2, 2);
                    // The values are added to DateTime's minimum (year 1, January 1), so one is
                    // taken off the day and the month, and the year total is offset by 1999
                    // instead of 2000.
                    dtRetVal = dtRetVal.AddDays((byte)(Int32.Parse(sByte, System.Globalization.NumberStyles.AllowHexSpecifier) & 0x1F) - 1);
                    dtRetVal = dtRetVal.AddYears((byte)(Int32.Parse(sByte, System.Globalization.NumberStyles.AllowHexSpecifier) & 0xE0) >> 5);

                    sByte = value.Substring(0, 2);
                    dtRetVal = dtRetVal.AddMonths((byte)(Int32.Parse(sByte, System.Globalization.NumberStyles.AllowHexSpecifier) & 0x0F) - 1);
                    // The high nibble masked with 0xF0 and shifted right by one is year bits 3-6,
                    // which joins the three low bits added from the day byte. Example: bytes
                    // "2117" give day 23, month 1, year 2000+17+... per the layout written by
                    // HexCode(DateTime).
                    dtRetVal = dtRetVal.AddYears((byte)((Int32.Parse(sByte, System.Globalization.NumberStyles.AllowHexSpecifier) & 0xF0) >> 1) + 1999);
                }
            }
            catch (Exception ex)
            { }

            return dtRetVal;
        }

        /// <summary>
        /// Convert string value to hex code string.
        /// </summary>
        /// <param name="value">String value to convert.</param>
        /// <param name="type">Target data type</param>
        /// <param name="length">Max length</param>
        /// <returns>Hex code string.</returns>
        public static string HexCode(string value, DataType type, byte length)
        {
            string sRet = "";

            // A string longer than length returns an empty string. Shorter strings are padded with
            // spaces and written last character first, one byte per char, so characters above 0xFF
            // are cut to their low byte.
            if (value.Length <= length)
            {
                // Adding spaces if to short
                value = value.Insert(value.Length, new String(' ', length - value.Length));

                // Convert to HEX Code and drop to buffer
                for (int i = length - 1; 0 <= i; i--)
                {
                    sRet += String.Format("{0:x02}", (byte)value[i]);
                }
            }

            return sRet;
        }

        /// <summary>
        /// Convert bytes array value to hex code string.
        /// </summary>
        /// <param name="value">Byte array to convert.</param>
        /// <param name="type">Target data type</param>
        /// <param name="first">First index</param>
        /// <param name="length">Max length</param>
        /// <returns>Hex code string.</returns>
        public static string HexCode(byte[] value, DataType type, uint first, uint length)
        {
            string sRet = "";

            // The range must fit inside the array or the result is empty. Bytes are written from
            // the last index down to first, so the order is reversed.
            if (((uint)value.Length > first) && ((first + length) <= value.Length))
            {
                // Convert to HEX Code and drop to buffer
                for (int i = (int)(first + length - 1); first <= i; i--)
                {
                    sRet += String.Format("{0:x02}", value[i]);
                }
            }

            return sRet;
        }

        /// <summary>
        /// Reverse the given text.
        /// Hex values (320a4f65 -> 654f0a32) etc. within the text are not reversed.
        /// </summary>
        /// <param name="text">text to reverse.</param>
        /// <returns>Reversed text.</returns>
        public static String ReverseStringHex(String text)
        {
            String sRet = "";

            // Reverses the order of the two-character pairs, not of the characters. An odd
            // trailing character is dropped. Example: "320a4f65" gives "654f0a32".
            for (int i = (text.Length >> 1 << 1) - 2; i >= 0; i -= 2)
            {
                sRet += text.Substring(i, 2);
            }

            return sRet;
        }

        /// <summary>
        /// Send hex encoded string as raw data to broadcast device.
        /// </summary>
        /// <param name="data">Raw data to send (hex encoded)</param>
        /// <returns>success</returns>
        public Boolean SendRawDataHex(String data)
        {
            // 0xFE is the address used for point-to-point; the same value is sent by RequestUD2
            // for PointToPoint links.
            return this.SendRawDataHex((byte)0xFE, data);
        }

        /// <summary>
        /// Send hex encoded string as raw data to primary device.
        /// </summary>
        /// <param name="adr">Primary adress</param>
        /// <param name="data">Raw data to send (hex encoded)</param>
        /// <returns>success</returns>
        public Boolean SendRawDataHex(byte adr, String data)
        {
            Boolean ret_val = false;
            String Data = "";

            try
            {
                // The payload is the CI byte, a fixed header with an all-F address field, then the
                // caller's data. It is sent to the primary address given.
                Data = this.m_CI_BYTE + "FFFFFFFFB405FFFFFFFFFFFF" + data;

                m_RacDCOM.APPSNDUDHex(adr, Data);

                if (true == ReceiveTest())
                {
                    // Success needs a received reply longer than one byte in hex, not just the end
                    // of waiting.
                    ret_val = (2 < m_RacDCOM.APPRetrieveRawDataHex.Length);
                }
            }
            catch (Exception e)
            {
                m_LastException = e.ToString();
            }

            return ret_val;
        }

        /// <summary>
        /// Send hex encoded string as raw data to secondary device.
        /// </summary>
        /// <param name="adr">Secondary adress</param>
        /// <param name="data">Raw data to send (hex encoded)</param>
        /// <returns></returns>
        public Boolean SendRawDataHex(int adr, String data)
        {
            Boolean ret_val = false;
            String Data = "";

            try
            {
                // The secondary address goes into the header as eight BCD digits, least
                // significant byte first, and the frame is sent to address 0xFD.
                Data = this.m_CI_BYTE + HexCode(adr, DataType.BCD8) + "B405FFFFFFFFFFFF" + data;

                m_RacDCOM.APPSNDUDHex(0xFD, Data);

                if (true == ReceiveTest())
                {
                    ret_val = (2 < m_RacDCOM.APPRetrieveRawDataHex.Length);
                }
            }
            catch (Exception e)
            {
                m_LastException = e.ToString();
            }

            return ret_val;
        }

        public Boolean SendRawDataHex(Connection link, String data)
        {
            Boolean ret_val = false;

            switch (link.Type)
            {
                case AddressMode.PointToPoint:
                    {
                        ret_val = this.SendRawDataHex(data);
                    }
                    break;

                case AddressMode.Primary:
                    {
                        ret_val = this.SendRawDataHex(link.PrimaryAddress, data);
                    }
                    break;

                case AddressMode.Secondary:
                    {
                        // The StartConversation result is not kept in the link here, so
                        // ConversationStarted stays false and a later call starts the conversation
                        // again.
                        if (false == link.ConversationStarted)
                        {
                            this.StartConversation(link.SecondaryAddress);
                        }

                        ret_val = this.SendRawDataHex(link.SecondaryAddress, data);
                    }
                    break;
            }

            return ret_val;
        }

        /// <summary>
        /// Starts a conversation with given device adress.
        /// </summary>
        /// <param name="link">Connection object.</param>
        /// <returns>success</returns>
        public Boolean StartConversation(Connection link)
        {
            Boolean ret_val = this.StartConversation(link.SecondaryAddress);

            link.ConversationStarted = ret_val;

            return ret_val;
        }

        /// <summary>
        /// Starts a conversation with given device adress.
        /// </summary>
        /// <param name="adr">Device address.</param>
        /// <returns>success</returns>
        public Boolean StartConversation(int adr)
        {
            Boolean ret_val = false;
            String Data = "";

            try
            {
                // "52" is a fixed CI byte for selecting the device, used here in place of
                // m_CI_BYTE.
                Data = "52" + HexCode(adr, DataType.BCD8) + "B405FFFFFFFF";

                m_RacDCOM.APPSNDUDHex(0xFD, Data);

                if (true == ReceiveTest())
                {
                    ret_val = (2 < m_RacDCOM.APPRetrieveRawDataHex.Length);
                }
            }
            catch (Exception e)
            {
                m_LastException = e.ToString();
            }

            return ret_val;
        }

        /// <summary>
        /// Ends the conversation with a device.
        /// </summary>
        /// <param name="link">Connection object.</param>
        /// <returns>success</returns>
        public Boolean EndConversation(Connection link)
        {
            return this.EndConversation(link.SecondaryAddress);
        }

        /// <summary>
        /// Ends the conversation with a device.
        /// </summary>
        /// <param name="adr">Device address.</param>
        /// <returns>success</returns>
        public Boolean EndConversation(int adr)
        {
            Boolean ret_val = false;

            try
            {
                // adr is not used; the reset goes to 0xFD, the same address as the selected
                // secondary device.
                m_RacDCOM.APPSNDNKE(0xFD);

                if (true == ReceiveTest())
                {
                    ret_val = (2 < m_RacDCOM.APPRetrieveRawDataHex.Length);
                }
            }
            catch (Exception e)
            {
                m_LastException = e.ToString();
            }

            return ret_val;
        }

        /// <summary>
        /// Wait for data to receive.
        /// </summary>
        /// <returns></returns>
        private Boolean ReceiveTest()
        {
            try
            {
                if (null == m_RacDCOM)
                    return false;

                // 255 means still waiting; this polls every 10 ms with no limit on time, so a
                // reply that never ends blocks the caller.
                while (255 == m_RacDCOM.APPReceiveTest)
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (Exception e)
            {
                m_LastException = e.ToString();
            }

            // Values below 4 count as success. If m_RacDCOM became null inside the try this line
            // throws anyway.
            return (m_RacDCOM.APPReceiveTest < 4);
        }

        /// <summary>
        /// Request data from device.
        /// </summary>
        /// <param name="link">Connection object.</param>
        /// <returns>success</returns>
        public Boolean RequestUD2(Connection link)
        {
            Boolean ret_val = false;

            try
            {
                if (true == this.IsOpen())
                {
                    switch (link.Type)
                    {
                        case AddressMode.PointToPoint:
                            m_RacDCOM.APPREQUD2(0xFE);
                            break;

                        case AddressMode.Primary:
                            m_RacDCOM.APPREQUD2(link.PrimaryAddress);
                            break;

                        case AddressMode.Secondary:
                            {
                                if (false == link.ConversationStarted)
                                {
                                    // StartConversation(link) records the result on the link, so a
                                    // later request does not select the device again.
                                    this.StartConversation(link);
                                }

                                m_RacDCOM.APPREQUD2(0xFD);
                            }
                            break;
                    }

                    ret_val = ReceiveTest();
                }
            }
            catch (Exception e)
            { }

            return ret_val;
        }

        /// <summary>
        /// Request data from device.
        /// </summary>
        /// <param name="link">Connection object.</param>
        /// <returns>Received data or empty string.</returns>
        public String RequestUD2GetDataHex(Connection link)
        {
            String ret_val = "";

            try
            {
                if (true == this.IsOpen())
                {
                    switch (link.Type)
                    {
                        case AddressMode.PointToPoint:
                            m_RacDCOM.APPREQUD2(0xFE);
                            break;

                        case AddressMode.Primary:
                            m_RacDCOM.APPREQUD2(link.PrimaryAddress);
                            break;

                        case AddressMode.Secondary:
                            {
                                if (false == link.ConversationStarted)
                                {
                                    this.StartConversation(link);
                                }

                                m_RacDCOM.APPREQUD2(0xFD);
                            }
                            break;
                    }

                    if (true == ReceiveTest())
                    {
                        String sDIF, sVIF;
                        sDIF = sVIF = "";

                        // Only the first data record is taken from the ML2Data string.
                        ret_val = ExtractDataHex(MBusData, ref sDIF, ref sVIF);
                    }
                }
            }
            catch (Exception e)
            { }

            return ret_val;
        }

        /// <summary>
        /// Extract Data from a given MBusData string to string. (hex code)
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static String ExtractDataHex(String data, ref String sDIF, ref String sVIF)
        {
            String sRetVal = "";
            try
            {
                // The records begin at hex offset 38; the characters before it hold the frame
                // header.
                int MBusDataPosition = 38;
                int i = 0;
                byte[] DIFByte = new byte[10];
                byte[] VIFByte = new byte[10];
                byte[] VIByte = new byte[10];
                int DataLen = 0;

                sDIF = "";
                // DIF and VIF bytes carry an extension bit 0x80; reading goes on while it is set.
                // The arrays hold ten entries, so a longer chain throws and returns an empty
                // string.
                do
                {
                    sDIF += data.Substring(MBusDataPosition, 2);
                    DIFByte[i] = byte.Parse(data.Substring(MBusDataPosition, 2), System.Globalization.NumberStyles.HexNumber);
                    MBusDataPosition += 2;
                } while (0x80 == (DIFByte[i++] & 0x80));

                i = 0;
                sVIF = "";
                do
                {
                    sVIF += data.Substring(MBusDataPosition, 2);
                    VIFByte[i] = byte.Parse(data.Substring(MBusDataPosition, 2), System.Globalization.NumberStyles.HexNumber);
                    MBusDataPosition += 2;
                } while (0x80 == (VIFByte[i++] & 0x80));

                // The low nibble of the first DIF gives the data length in bytes. Codes not
                // listed, and 0, leave the length at 0 and return an empty string. 0x05 (REAL4)
                // and 0x0C (BCD8) both take four bytes.
                switch (DIFByte[0] & 0x0F)
                {
                    case 0x00:
                        DataLen = 0;
                        break;
                    case 0x01:
                        DataLen = 1;
                        break;
                    case 0x02:
                        DataLen = 2;
                        break;
                    case 0x03:
                        DataLen = 3;
                        break;
                    case 0x04:
                        DataLen = 4;
                        break;
                    case 0x05:
                        DataLen = 4;
                        break;
                    case 0x06:
                        DataLen = 6;
                        break;
                    case 0x07:
                        DataLen = 8;
                        break;
                    case 0x09:
                        DataLen = 1;
                        break;
                    case 0x0A:
                        DataLen = 2;
                        break;
                    case 0x0B:
                        DataLen = 3;
                        break;
                    case 0x0C:
                        DataLen = 4;
                        break;
                    case 0x0E:
                        DataLen = 6;
                        break;
                }

                if (0 < DataLen)
                {
                    sRetVal = data.Substring(MBusDataPosition, DataLen * 2);
                }
            }
            catch (Exception ex)
            { }

            return sRetVal;
        }

        /// <summary>
        /// Request cooked data from device.
        /// </summary>
        /// <param name="link">Connection object.</param>
        /// <returns>Received cooked data.</returns>
        public String RequestUD2CookedDataHex(Connection link)
        {
            String ret_val = "";

            if (true == this.IsOpen())
            {
                switch (link.Type)
                {
                    case AddressMode.PointToPoint:
                        m_RacDCOM.APPREQUD2(0xFE);
                        break;

                    case AddressMode.Primary:
                        m_RacDCOM.APPREQUD2(link.PrimaryAddress);
                        break;

                    case AddressMode.Secondary:
                        {
                            if (false == link.ConversationStarted)
                            {
                                this.StartConversation(link);
                            }

                            m_RacDCOM.APPREQUD2(0xFD);
                        }
                        break;
                }

                ret_val = this.CookedDataHex();
            }

            return ret_val;
        }

        /// <summary>
        /// Extract cooked user data from action prior.
        /// </summary>
        /// <returns>Received cooked user data.</returns>
        public String CookedDataHex()
        {
            String sRet = "";
            String sResult;
            int eSorte;

            // No IsOpen check is made here; a null COM object makes ReceiveTest return false.
            if (true == ReceiveTest())
            {
                sResult = m_RacDCOM.APPRetrieveCookedDataHex;
                eSorte = 0;

                // The first two characters of the result are read as a decimal kind code. For
                // kinds 0 to 2 the first twelve characters are dropped; kind 3 keeps all of it;
                // any other code returns empty.
                if (14 <= sResult.Length)
                {
                    eSorte = Int32.Parse(sResult.Substring(0, 2));

                    if ((0 == eSorte) || (1 == eSorte) || (2 == eSorte))
                    {
                        // PARTEIMSG
                        sRet = sResult.Substring(12, sResult.Length - 12);
                    }
                    else if (3 == eSorte)
                    {
                        // PARTEInfo
                        sRet = sResult;
                    }
                }
            }

            return sRet;
        }

        /// <summary>
        /// Get data from meter since this connection is a passive on.
        /// </summary>
        /// <returns></returns>
        public String ReceiveDataHex()
        {
            return this.ReceiveDataHex(false);
        }

        public String ReceiveRawDataHex()
        {
            return this.ReceiveDataHex(true);
        }

        public String ReceiveDataHex(Boolean bRawData)
        {
            String sRet = "";

            try
            {
                if (bRawData)
                {
                    String sResult = m_RacDCOM.APPRetrieveRawDataHex;
                    if (14 <= sResult.Length)
                    {
                        // Every known code 0 to 3 drops the first twelve characters; other codes
                        // give an empty string. A non-decimal code throws and is caught as an
                        // empty string.
                        switch (UInt32.Parse(sResult.Substring(0, 2)))
                        {
                            case 0:
                                {
                                    // CI-Field / Long Frememm
                                    sRet = sResult.Substring(12, sResult.Length - 12);
                                }
                                break;

                            case 1:
                                {
                                    sRet = sResult.Substring(12, sResult.Length - 12);
                                }
                                break;

                            case 2:
                                {
                                    // CI-Field / Long Frememm
                                    sRet = sResult.Substring(12, sResult.Length - 12);
                                }
                                break;

                            case 3:
                                {
                                    // CI-Field / Long Frememm
                                    sRet = sResult.Substring(12, sResult.Length - 12);
                                }
                                break;

                            default:
                                {
                                    sRet = "";
                                }
                                break;
                        }
                    }
                }
                else
                {
                    sRet = m_RacDCOM.APPRetrieveCookedDataHex;
                }
            }
            catch (Exception e)
            {
                m_LastException = e.ToString();
                sRet = "";
            }

            return sRet;
        }

        /// <summary>
        /// Extract just wanted chars from string.
        /// </summary>
        /// <param name="source">Poorly source string.</param>
        /// <param name="keep">String with allowed signs.</param>
        /// <returns>Useful string.</returns>
        internal String ExtractWantedChars(String source, String keep)
        {
            String sRet = "";

            char c;

            for (int i = 0; i < source.Length; i++)
            {
                c = source[i];

                if (keep.Contains(c + ""))
                    sRet += c;
            }

            return sRet;
        }

        /// <summary>
        /// Convert an ascii string to hex code string.
        /// </summary>
        /// <param name="text">Ascii string to convert.</param>
        /// <returns>Hex code from ascii string.</returns>
        internal String GetHexString(String text)
        {
            String sRet = "";

            try
            {
                char[] c = text.ToCharArray();

                // Characters are written from the end in pairs, and the loop stops above index 0.
                // With an odd length the first character is left out; with an even length the
                // index reaches -1 and the catch returns an empty string.
                for (int index = c.Length - 1; index > 0; )
                {
                    // ToString("X") has no padding, so a character below 0x10 gives a single hex
                    // digit.
                    sRet += Convert.ToInt16(c[index--]).ToString("X");
                    sRet += Convert.ToInt16(c[index--]).ToString("X");
                }
            }
            catch (Exception e)
            {
                sRet = "";
            }

            return sRet;
        }

        /// <summary>
        /// Returns primary address.
        /// </summary>
        /// <returns></returns>
        public int GetPrimaryAddress()
        {
            return m_RacDCOM.APPAField;
        }

        public String GetVersionByte()
        {
            // The low byte of the generation number is given as two hex digits.
            return (this.m_RacDCOM.APPGenerationNo & 0xFF).ToString("X2");
        }

        public int GetMedium()
        {
            return m_RacDCOM.APPMedium;
        }

        public int GetWaermeTraeger()
        {
            return m_RacDCOM.APPMedium;
        }

        public int GetTyp()
        {
            return m_RacDCOM.APPGenerationNo;
        }

        public String GetManufacturID()
        {
            byte[] buff = new byte[3];
            int iManNr = m_RacDCOM.APPManufacturerID;

            // The manufacturer ID packs three letters in five bits each, 'A' = 1, from high to
            // low. Example: 0x0442 gives "AB" and 2 as buff "ABB".
            buff[2] = (byte)((iManNr % 32) + 64);
            iManNr -= (iManNr % 32);

            buff[1] = (byte)(((iManNr % 1024) / 32) + 64);
            iManNr -= (iManNr % 1024);

            buff[0] = (byte)(((iManNr % 32768) / 1024) + 64);

            return Encoding.ASCII.GetString(buff);
        }

        public int GetSerialnumber()
        {
            int retVal = 0;
            try
            {
                // The device ID is BCD, so its hex digits are read back as a decimal number.
                // Example: 0x12345678 gives 12345678. Digits above 9 make the parse fail and
                // return 0.
                retVal = Int32.Parse(m_RacDCOM.APPDeviceID.ToString("X"));
            }
            catch (Exception)
            { }

            return retVal;
        }

        /// <summary>
        /// Available M-Bus address modes (types).
        /// </summary>
        public enum AddressMode { Unknown = 0, PointToPoint, Primary, Secondary,
            None = Unknown, MBUS_ADDRESSING_MODE_PRIMARY = Primary, MBUS_ADDRESSING_MODE_SECONDARY = Secondary,
            MBUS_ADDRESSING_MODE_SECUNDARY_WITH_WILDCARD = Secondary };

        /// <summary>
        /// Connection class holding link information.
        /// </summary>
        public class Connection
        {
            /// <summary>
            /// Adress type
            /// </summary>
            private AddressMode m_Type;

            public AddressMode Type
            {
                get { return m_Type; }
                set { m_Type = value; }
            }

            /// <summary>
            /// Primary adress
            /// </summary>
            private byte m_PrimaryAdr;

            public byte PrimaryAddress
            {
                get { return m_PrimaryAdr; }
                set { m_PrimaryAdr = value; }
            }

            /// <summary>
            /// Secondary address
            /// </summary>
            private int m_SecondaryAdr;

            public int SecondaryAddress
            {
                get { return m_SecondaryAdr; }
                set { m_SecondaryAdr = value; }
            }

            /// <summary>
            /// Conversation state
            /// </summary>
            private Boolean m_ConversationStarted;

            public Boolean ConversationStarted
            {
                get { return m_ConversationStarted; }
                set { m_ConversationStarted = value; }
            }


            /// <summary>
            /// Initialize connection mode and address.
            /// </summary>
            /// <returns>New connection mode</returns>
            public AddressMode Init()
            {
                // Only an Unknown type is changed; a type set already stays as it is.
                if(AddressMode.Unknown == this.Type)
                {
                    this.Type = AddressMode.PointToPoint;
                }

                return this.Type;
            }

            /// <summary>
            /// Initialize connection mode and address.
            /// </summary>
            /// <param name="mode">Mode</param>
            /// <param name="adr">Primary device address</param>
            /// <returns>New connection mode</returns>
            public AddressMode Init(AddressMode mode, byte adr)
            {
                // A byte address always makes the link Primary.
                this.Type = AddressMode.Primary;
                m_PrimaryAdr = adr;

                return this.Type;
            }

            /// <summary>
            /// Initialize connection mode and address.
            /// </summary>
            /// <param name="mode">Mode</param>
            /// <param name="adr">Secondary device address</param>
            /// <returns>New connection mode</returns>
            public AddressMode Init(AddressMode mode, int adr)
            {
                // An int address makes the link Secondary, unless Primary is asked for: then it is the
                // primary address, as a plain number is an int.
                if (AddressMode.Primary == mode)
                    return Init(mode, (byte)adr);
                this.Type = AddressMode.Secondary;
                m_SecondaryAdr = adr;

                return this.Type;
            }

            public Connection()
            {
            }
        }

        /// <summary>
        /// Available M-Bus data types.
        /// </summary>
        public enum DataType
        {
            ReadOnly, WriteOnly, INT1, INT2, INT3, INT4, INT6, INT8,
            REAL4, VARI, BCD2, BCD4, BCD6, BCD8, Date, DateTime, Special,
            Field8Bit, Field72Bit, UnitPrecision, HeaderInfo, unknown,
            TypA, TypB, Bin8, Bin16, Bin24, String, NoData,
            Vari = VARI, Spez = Special, TypF = DateTime, TypG = Date
        };
    }
}
