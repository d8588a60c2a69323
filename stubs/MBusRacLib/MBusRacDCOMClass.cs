// Stand-in for the outside M-Bus ActiveX component MBusRacLib: EN 13757-2 link layer over System.IO.Ports (8E1).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace MBusRacLib
{
    /// <summary>
    /// Master side of an M-Bus line. Every call is complete when it returns (APPReceiveTest is then
    /// no longer 255): 0-3 the kind of a valid answer (0 long frame with data, 1 other long frame,
    /// 2 short frame, 3 E5), 4 no valid answer. APPReceiveError: 0 valid answer, 1 nothing received
    /// (timeout, or a broadcast), 3 bytes received but no valid frame (collision, checksum); such a
    /// frame is sent again up to COMRetries times. The first answer byte is awaited COMTimeout +
    /// COMTimeoutOffset ms, the next ones COMTimeoutByte ms; COMDeadtime ms pass before each send.
    /// COM&lt;n&gt; is mapped to a device path by the environment variable MBUSRACLIB_COM&lt;n&gt;, else by the
    /// appSettings key "COM&lt;n&gt;" in MBusRacLib.dll.config, else "COM&lt;n&gt;" on Windows and
    /// /dev/ttyS&lt;n-1&gt; elsewhere.
    /// </summary>
    public class MBusRacDCOMClass : MBusRacDCOM
    {
        private SerialPort _port;
        private readonly Dictionary<int, bool> _fcb = new Dictionary<int, bool>();
        private Telegram _last;
        private int _receiveTest = 4;
        private int _receiveError = 1;

        public int COMTimeout { get; set; } = 330;
        public int COMTimeoutOffset { get; set; } = 0;
        public int COMTimeoutByte { get; set; } = 50;
        public int COMDeadtime { get; set; } = 11;
        public int COMRetries { get; set; } = 3;
        /// <summary>4: SND_UD is sent without FCB/FCV (C=53); otherwise it toggles FCB like REQ_UD2.</summary>
        public int OPTFCBSNDUDOption { get; set; } = 0;
        /// <summary>Non-zero: frames to 255 go with FCV off (C=43/4B).</summary>
        public int OPTFCBFCVoffat255 { get; set; } = 1;

        #region port

        /// <summary>Resolves COM&lt;n&gt; to the device path (see class comment).</summary>
        public static string PortPath(int port)
        {
            string path = Environment.GetEnvironmentVariable("MBUSRACLIB_COM" + port);
            if (string.IsNullOrEmpty(path))
            {
                try
                {
                    string dll = typeof(MBusRacDCOMClass).Assembly.Location;
                    if (File.Exists(dll + ".config"))
                    {
                        KeyValueConfigurationElement e = ConfigurationManager.OpenExeConfiguration(dll).AppSettings.Settings["COM" + port];
                        if (e != null) path = e.Value;
                    }
                }
                catch (Exception) { }
            }
            if (string.IsNullOrEmpty(path))
            {
                path = Path.DirectorySeparatorChar == '\\' ? "COM" + port : "/dev/ttyS" + (port - 1);
            }
            return path;
        }

        public void APPInitCom(int port, int baud)
        {
            COMClose();
            try
            {
                _port = new SerialPort(PortPath(port), baud, Parity.Even, 8, StopBits.One);
                _port.Handshake = Handshake.None;
                _port.ReadTimeout = 50;
                _port.WriteTimeout = 2000;
                _port.Open();
            }
            catch (Exception)
            {
                _port = null;
            }
        }

        public void COMSetDTR()
        {
            if (_port != null) _port.DtrEnable = true;
        }

        public void COMSetRTS()
        {
            if (_port != null) _port.RtsEnable = true;
        }

        public void COMClose()
        {
            if (_port != null)
            {
                try { _port.Close(); } catch (Exception) { }
                _port = null;
            }
        }

        /// <summary>0 when the port is open.</summary>
        public int APPIsComOpen
        {
            get { return (_port != null && _port.IsOpen) ? 0 : 1; }
        }

        #endregion

        #region link layer

        public void APPREQUD2(int address)
        {
            Exchange(address, 0x5B, null, true);
        }

        public void APPSNDNKE(int address)
        {
            _fcb[address] = true;
            Exchange(address, 0x40, null, false);
        }

        public void APPSNDUDHex(int address, string hex)
        {
            Exchange(address, 0x53, HexToBytes(hex), OPTFCBSNDUDOption != 4);
        }

        /// <summary>Sends one frame (short for data == null, long else) and waits for the answer.</summary>
        private void Exchange(int address, int c, byte[] data, bool useFcb)
        {
            address &= 0xFF;
            _receiveTest = 4;
            _receiveError = 1;
            _last = null;
            if (_port == null || !_port.IsOpen) return;
            if (address == 0xFF && OPTFCBFCVoffat255 != 0)
            {
                c &= ~0x30;
            }
            else if (c != 0x40)
            {
                bool fcb;
                if (!_fcb.TryGetValue(address, out fcb)) fcb = true;
                if (useFcb && fcb) c |= 0x20;
            }
            byte[] frame = data == null ? ShortFrame(c, address) : LongFrame(c, address, data);
            for (int attempt = 0; attempt <= Math.Max(0, COMRetries); attempt++)
            {
                Thread.Sleep(Math.Max(0, COMDeadtime));
                try
                {
                    _port.DiscardInBuffer();
                    _port.Write(frame, 0, frame.Length);
                }
                catch (Exception)
                {
                    return;
                }
                if (address == 0xFF)
                {
                    // a broadcast gets no answer
                    return;
                }
                byte[] answer = Receive();
                if (answer == null) return;
                Telegram t = Telegram.Parse(answer);
                if (t != null)
                {
                    _last = t;
                    _receiveTest = t.Kind;
                    _receiveError = 0;
                    if (useFcb && (c & 0x10) != 0)
                    {
                        bool fcb;
                        if (!_fcb.TryGetValue(address, out fcb)) fcb = true;
                        _fcb[address] = !fcb;
                    }
                    return;
                }
                // garbled answer (collision, checksum): the same frame is repeated
                _receiveError = 3;
            }
        }

        /// <summary>Bytes of one answer; null when nothing came within the timeout.</summary>
        private byte[] Receive()
        {
            List<byte> buf = new List<byte>();
            Stopwatch sw = Stopwatch.StartNew();
            long lastByte = -1;
            int firstTimeout = Math.Max(1, COMTimeout + COMTimeoutOffset);
            byte[] chunk = new byte[512];
            while (true)
            {
                int avail = 0;
                try { avail = _port.BytesToRead; } catch (Exception) { return null; }
                if (avail > 0)
                {
                    int n = _port.Read(chunk, 0, Math.Min(avail, chunk.Length));
                    for (int i = 0; i < n; i++) buf.Add(chunk[i]);
                    lastByte = sw.ElapsedMilliseconds;
                    if (Complete(buf)) return buf.ToArray();
                    continue;
                }
                if (lastByte < 0)
                {
                    if (sw.ElapsedMilliseconds > firstTimeout) return null;
                }
                else if (sw.ElapsedMilliseconds - lastByte > Math.Max(1, COMTimeoutByte))
                {
                    return buf.ToArray();
                }
                Thread.Sleep(1);
            }
        }

        private static bool Complete(List<byte> b)
        {
            if (b[0] == 0xE5) return true;
            if (b[0] == 0x10) return b.Count >= 5;
            if (b[0] == 0x68 && b.Count >= 2) return b.Count >= b[1] + 6;
            return false;
        }

        private static byte[] ShortFrame(int c, int a)
        {
            return new byte[] { 0x10, (byte)c, (byte)a, (byte)(c + a), 0x16 };
        }

        private static byte[] LongFrame(int c, int a, byte[] data)
        {
            byte[] f = new byte[data.Length + 8];
            f[0] = 0x68; f[1] = f[2] = (byte)(data.Length + 2); f[3] = 0x68;
            f[4] = (byte)c; f[5] = (byte)a;
            Array.Copy(data, 0, f, 6, data.Length);
            byte cs = 0;
            for (int i = 4; i < f.Length - 2; i++) cs += f[i];
            f[f.Length - 2] = cs; f[f.Length - 1] = 0x16;
            return f;
        }

        #endregion

        #region results

        public int APPReceiveTest { get { return _receiveTest; } }
        public int APPReceiveError { get { return _receiveError; } }

        /// <summary>Kind byte, 5 zero bytes, then the whole frame; empty without a valid answer.</summary>
        public string APPRetrieveRawDataHex
        {
            get { return _last == null ? "" : _last.Kind.ToString("X2") + "0000000000" + Telegram.Hex(_last.Frame, 0, _last.Frame.Length); }
        }

        public string APPRetrieveCookedDataHex
        {
            get { return _last == null ? "" : _last.Cooked(true); }
        }

        public string APPRetrieveCookedDataDec
        {
            get { return _last == null ? "" : _last.Cooked(false); }
        }

        /// <summary>The frame from its first 68 (or the E5 / short frame).</summary>
        public string ML2Data
        {
            get { return _last == null ? "" : Telegram.Hex(_last.Frame, 0, _last.Frame.Length); }
        }

        public int APPAField { get { return _last == null ? 0 : _last.AField; } }
        public int APPGenerationNo { get { return _last == null ? 0 : _last.Version; } }
        public int APPMedium { get { return _last == null ? 0 : _last.Medium; } }
        public int APPManufacturerID { get { return _last == null ? 0 : _last.ManufacturerID; } }
        public string APPManufacturerIDAsc { get { return _last == null ? "" : Telegram.Manufacturer(_last.ManufacturerID); } }
        public int APPDeviceID { get { return _last == null ? 0 : _last.DeviceID; } }

        /// <summary>Decodes a frame given as hex (from another line) as if it had been received.</summary>
        public void APPInterpretTelegramHex(string hex)
        {
            byte[] b = HexToBytes(hex);
            int start = Array.IndexOf(b, (byte)0x68);
            if (start > 0 && b[0] != 0xE5 && b[0] != 0x10)
            {
                byte[] c = new byte[b.Length - start];
                Array.Copy(b, start, c, 0, c.Length);
                b = c;
            }
            // a trailing part cut off by the caller (e.g. zeros trimmed) is tolerated for a long frame
            if (b.Length >= 2 && b[0] == 0x68 && b.Length < b[1] + 6)
            {
                byte[] c = new byte[b[1] + 6];
                Array.Copy(b, c, b.Length);
                b = c;
            }
            else if (b.Length >= 2 && b[0] == 0x68 && b.Length > b[1] + 6)
            {
                Array.Resize(ref b, b[1] + 6);
            }
            _last = Telegram.Parse(b);
            _receiveTest = _last == null ? 4 : _last.Kind;
            _receiveError = _last == null ? 3 : 0;
        }

        #endregion

        #region conversions

        /// <summary>Big-endian hex with an even number of digits: 5 -> "05", 0x1E240 -> "01E240".</summary>
        public string get_APPLongToHexAsc(int value)
        {
            string s = value.ToString("X");
            return s.Length % 2 == 1 ? "0" + s : s;
        }

        /// <summary>"dd.MM.yy HH:mm" -> type F (4 bytes), "dd.MM.yy" -> type G (2 bytes), in telegram order.</summary>
        public string get_APPDateToHexAsc(string date)
        {
            DateTime d;
            string[] withTime = { "dd.MM.yy HH:mm", "dd.MM.yyyy HH:mm", "dd.MM.yy HH:mm:ss", "dd.MM.yyyy HH:mm:ss" };
            string[] dateOnly = { "dd.MM.yy", "dd.MM.yyyy" };
            int y;
            if (DateTime.TryParseExact(date.Trim(), withTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            {
                y = d.Year % 100;
                byte[] b = {
                    (byte)d.Minute,
                    (byte)d.Hour,
                    (byte)(d.Day | (y & 7) << 5),
                    (byte)(d.Month | (y >> 3) << 4) };
                return Telegram.Hex(b, 0, 4);
            }
            if (DateTime.TryParseExact(date.Trim(), dateOnly, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            {
                y = d.Year % 100;
                byte[] b = { (byte)(d.Day | (y & 7) << 5), (byte)(d.Month | (y >> 3) << 4) };
                return Telegram.Hex(b, 0, 2);
            }
            return "";
        }

        /// <summary>IEEE single as 8 hex digits in telegram order, least significant byte first ("2.5" -> "00002040").</summary>
        public string get_APPFloatToHexAsc(string value)
        {
            float f = float.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
            return Telegram.Hex(BitConverter.GetBytes(f), 0, 4);
        }

        private static byte[] HexToBytes(string hex)
        {
            hex = (hex ?? "").Replace(" ", "");
            if (hex.Length % 2 == 1) hex = hex + "0";
            byte[] b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++) b[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber);
            return b;
        }

        #endregion
    }
}
