// Stand-in for the telegram decoder of the outside M-Bus component MBusRacLib: EN 13757-2 frames, EN 13757-3 records.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MBusRacLib
{
    /// <summary>
    /// One received frame, decoded. Kind (first byte of the raw and cooked strings): 0 long frame
    /// with variable data (CI 72/76/7A), 1 other long/control frame, 2 short frame, 3 single character E5.
    /// </summary>
    internal class Telegram
    {
        public byte[] Frame;
        public int Kind;
        public int AField, CField, CI;
        public int DeviceID, ManufacturerID, Version, Medium, Access, Status;
        public List<Record> Records = new List<Record>();

        internal class Record
        {
            public int Index, Storage, Tariff, Subunit, Function;
            public string TypeName = "None ";
            public string Description = "";
            public string Unit = "";
            public string Value = "";
        }

        /// <summary>Checks and decodes one frame; null when it is no valid frame.</summary>
        public static Telegram Parse(byte[] b)
        {
            if (b == null || b.Length == 0) return null;
            Telegram t = new Telegram();
            t.Frame = b;
            if (b.Length == 1 && b[0] == 0xE5) { t.Kind = 3; return t; }
            if (b[0] == 0x10)
            {
                if (b.Length != 5 || b[4] != 0x16 || (byte)(b[1] + b[2]) != b[3]) return null;
                t.Kind = 2; t.CField = b[1]; t.AField = b[2];
                return t;
            }
            if (b[0] != 0x68 || b.Length < 9 || b[3] != 0x68 || b[1] != b[2] || b.Length != b[1] + 6 || b[b.Length - 1] != 0x16) return null;
            byte cs = 0;
            for (int i = 4; i < b.Length - 2; i++) cs += b[i];
            if (cs != b[b.Length - 2]) return null;
            t.CField = b[4]; t.AField = b[5]; t.CI = b[6];
            int end = b.Length - 2;
            if ((t.CI == 0x72 || t.CI == 0x76) && end >= 19)
            {
                t.Kind = 0;
                t.DeviceID = b[7] | (b[8] << 8) | (b[9] << 16) | (b[10] << 24);
                t.ManufacturerID = b[11] | (b[12] << 8);
                t.Version = b[13]; t.Medium = b[14]; t.Access = b[15]; t.Status = b[16];
                t.ParseRecords(b, 19, end);
            }
            else if (t.CI == 0x7A && end >= 11)
            {
                t.Kind = 0;
                t.Access = b[7]; t.Status = b[8];
                t.ParseRecords(b, 11, end);
            }
            else
            {
                t.Kind = 1;
            }
            return t;
        }

        private void ParseRecords(byte[] b, int pos, int end)
        {
            int index = 0;
            while (pos < end)
            {
                int dif = b[pos++];
                if (dif == 0x2F) continue;
                Record r = new Record();
                r.Index = index++;
                if ((dif & 0x0F) == 0x0F)
                {
                    // manufacturer specific data up to the end of the frame
                    r.TypeName = "Spec ";
                    r.Description = "Manufacturer specific";
                    r.Value = Hex(b, pos, end - pos);
                    Records.Add(r);
                    break;
                }
                r.Function = (dif >> 4) & 3;
                r.Storage = (dif >> 6) & 1;
                int ext = dif, n = 0;
                while ((ext & 0x80) != 0 && pos < end)
                {
                    ext = b[pos++];
                    r.Storage |= (ext & 0x0F) << (1 + 4 * n);
                    r.Tariff |= ((ext >> 4) & 3) << (2 * n);
                    r.Subunit |= ((ext >> 6) & 1) << n;
                    n++;
                }
                if (pos >= end) break;
                int vif = b[pos++];
                List<int> vifes = new List<int>();
                int last = vif;
                int plainLen = 0;
                string plainUnit = null;
                if ((vif & 0x7F) == 0x7C && pos < end)
                {
                    plainLen = b[pos++];
                    plainUnit = "";
                    for (int i = 0; i < plainLen && pos < end; i++) plainUnit = (char)b[pos++] + plainUnit;
                }
                while ((last & 0x80) != 0 && pos < end)
                {
                    last = b[pos++];
                    vifes.Add(last);
                }
                Describe(r, vif, vifes, plainUnit);
                int len;
                switch (dif & 0x0F)
                {
                    case 0x0: len = 0; break;
                    case 0x1: len = 1; r.TypeName = "INT1 "; break;
                    case 0x2: len = 2; r.TypeName = "INT2 "; break;
                    case 0x3: len = 3; r.TypeName = "INT3 "; break;
                    case 0x4: len = 4; r.TypeName = "INT4 "; break;
                    case 0x5: len = 4; r.TypeName = "REAL4"; break;
                    case 0x6: len = 6; r.TypeName = "INT6 "; break;
                    case 0x7: len = 8; r.TypeName = "INT8 "; break;
                    case 0x8: len = 0; r.TypeName = "Sel  "; break;
                    case 0x9: len = 1; r.TypeName = "BCD2 "; break;
                    case 0xA: len = 2; r.TypeName = "BCD4 "; break;
                    case 0xB: len = 3; r.TypeName = "BCD6 "; break;
                    case 0xC: len = 4; r.TypeName = "BCD8 "; break;
                    case 0xD: len = pos < end ? b[pos++] : 0; r.TypeName = "Vari "; break;
                    case 0xE: len = 6; r.TypeName = "BCD12"; break;
                    default: len = 0; break;
                }
                if (pos + len > end) break;
                r.Value = FormatValue(b, pos, len, dif & 0x0F, vif, r);
                pos += len;
                Records.Add(r);
            }
        }

        private static void Describe(Record r, int vif, List<int> vifes, string plainUnit)
        {
            int v = vif & 0x7F;
            int n = v & 7;
            if (v <= 0x07) Unit(r, "Energy", "Wh", n - 3);
            else if (v <= 0x0F) Unit(r, "Energy", "J", n);
            else if (v <= 0x17) Unit(r, "Volume", "m3", n - 6);
            else if (v <= 0x1F) Unit(r, "Mass", "kg", n - 3);
            else if (v <= 0x23) r.Description = "On time [" + TimeUnit(v & 3) + "]";
            else if (v <= 0x27) r.Description = "Operating time [" + TimeUnit(v & 3) + "]";
            else if (v <= 0x2F) Unit(r, "Power", "W", n - 3);
            else if (v <= 0x37) Unit(r, "Power", "J per h", n);
            else if (v <= 0x3F) Unit(r, "Volume flow", "m3 per h", n - 6);
            else if (v <= 0x47) Unit(r, "Volume flow", "m3 per min", n - 7);
            else if (v <= 0x4F) Unit(r, "Volume flow", "m3 per s", n - 9);
            else if (v <= 0x57) Unit(r, "Mass flow", "kg per h", n - 3);
            else if (v <= 0x5B) Unit(r, "Flow temperature", "C", (v & 3) - 3);
            else if (v <= 0x5F) Unit(r, "Return temperature", "C", (v & 3) - 3);
            else if (v <= 0x63) Unit(r, "Temperature difference", "K", (v & 3) - 3);
            else if (v <= 0x67) Unit(r, "External temperature", "C", (v & 3) - 3);
            else if (v <= 0x6B) Unit(r, "Pressure", "bar", (v & 3) - 3);
            else if (v == 0x6C) r.Description = "Date";
            else if (v == 0x6D) r.Description = "Date and time";
            else if (v == 0x6E) r.Description = "HCA units";
            else if (v <= 0x73) r.Description = "Averaging duration [" + TimeUnit(v & 3) + "]";
            else if (v <= 0x77) r.Description = "Actuality duration [" + TimeUnit(v & 3) + "]";
            else if (v == 0x78) r.Description = "Fabrication no";
            else if (v == 0x79) r.Description = "Enhanced identification";
            else if (v == 0x7A) r.Description = "Bus address";
            else if (v == 0x7C) r.Description = "Value [" + plainUnit + "]";
            else if (v == 0x7E) r.Description = "Any VIF";
            else if (v == 0x7F) r.Description = "Manufacturer specific";
            else if (v == 0x7D && vifes.Count > 0) r.Description = ExtensionFD(vifes[0] & 0x7F);
            else if (v == 0x7B && vifes.Count > 0) r.Description = "Extension FB";
            else r.Description = "Unknown";
            // first VIFE of a primary VIF: a few combinable extensions are named
            if (v < 0x7B && vifes.Count > 0)
            {
                int e = vifes[0] & 0x7F;
                string s = e == 0x7E ? "future value" : e == 0x3B ? "accumulation positive" : e == 0x3C ? "accumulation negative"
                    : e == 0x7F ? "manufacturer specific" : "extension";
                int p = r.Description.IndexOf('[');
                r.Description = p < 0 ? r.Description + " " + s : r.Description.Substring(0, p) + s + " " + r.Description.Substring(p);
            }
            if (r.Storage > 0)
            {
                int p = r.Description.IndexOf('[');
                r.Description = p < 0 ? r.Description + " storage" : r.Description.Substring(0, p) + "storage " + r.Description.Substring(p);
            }
        }

        private static string ExtensionFD(int e)
        {
            switch (e)
            {
                case 0x08: return "Access number";
                case 0x09: return "Medium";
                case 0x0A: return "Manufacturer";
                case 0x0B: return "Parameter set";
                case 0x0C: return "Model version";
                case 0x0D: return "Hardware version";
                case 0x0E: return "Firmware version";
                case 0x0F: return "Software version";
                case 0x10: return "Customer location";
                case 0x11: return "Customer";
                case 0x16: return "Password";
                case 0x17: return "Error flags";
                case 0x1A: return "Digital output";
                case 0x1B: return "Digital input";
                case 0x1C: return "Baud rate [Baud]";
                case 0x3A: return "Dimensionless";
                default: return "Extension FD";
            }
        }

        private static string TimeUnit(int n)
        {
            return n == 0 ? "s" : n == 1 ? "min" : n == 2 ? "h" : "d";
        }

        /// <summary>
        /// Unit with its power of ten and factor: "[Wh] 10E3 (factor 1000)", "[m3] 10E-3 (factor 0.001)", "[Wh]"
        /// for 10^0. VelnefenMB reads the power after "10E", TalriliaIS the factor's digits 1 and 0 at the end.
        /// </summary>
        private static void Unit(Record r, string name, string unit, int exp)
        {
            string f = "";
            if (exp != 0) f = " 10E" + exp + " (factor " + Math.Pow(10, exp).ToString("0.#########", CultureInfo.InvariantCulture) + ")";
            r.Description = name + " [" + unit + "]" + f;
        }

        private static string FormatValue(byte[] b, int pos, int len, int type, int vif, Record r)
        {
            int v = vif & 0x7F;
            if (len == 0) return "";
            if (v == 0x6D && len == 4) { r.TypeName = "TypF "; return DateF(b, pos); }
            if (v == 0x6C && len == 2) { r.TypeName = "TypG "; return DateG(b, pos); }
            if (v == 0x6D && len == 3) { r.TypeName = "TypJ "; return (b[pos + 2] & 0x1F).ToString("00") + ":" + (b[pos + 1] & 0x3F).ToString("00") + ":" + (b[pos] & 0x3F).ToString("00"); }
            switch (type)
            {
                case 0x5:
                    return BitConverter.ToSingle(b, pos).ToString(CultureInfo.InvariantCulture);
                case 0x9: case 0xA: case 0xB: case 0xC: case 0xE:
                    {
                        StringBuilder s = new StringBuilder();
                        for (int i = pos + len - 1; i >= pos; i--) s.Append(b[i].ToString("X2"));
                        string d = s.ToString();
                        bool neg = d[0] == 'F';
                        if (neg) d = d.Substring(1);
                        d = d.TrimStart('0');
                        if (d.Length == 0) d = "0";
                        return (neg ? "-" : "") + d;
                    }
                case 0xD:
                    {
                        StringBuilder s = new StringBuilder();
                        for (int i = pos + len - 1; i >= pos; i--) s.Append((char)b[i]);
                        return s.ToString();
                    }
                default:
                    {
                        long val = 0;
                        for (int i = len - 1; i >= 0; i--) val = (val << 8) | b[pos + i];
                        int bits = len * 8;
                        if (bits < 64 && (val & (1L << (bits - 1))) != 0) val -= 1L << bits;
                        return val.ToString(CultureInfo.InvariantCulture);
                    }
            }
        }

        internal static string DateF(byte[] b, int p)
        {
            int min = b[p] & 0x3F, hour = b[p + 1] & 0x1F, day = b[p + 2] & 0x1F, mon = b[p + 3] & 0x0F;
            int year = ((b[p + 2] & 0xE0) >> 5) | ((b[p + 3] & 0xF0) >> 1);
            return day.ToString("00") + "." + mon.ToString("00") + "." + (2000 + year).ToString("0000") + " " + hour.ToString("00") + ":" + min.ToString("00");
        }

        internal static string DateG(byte[] b, int p)
        {
            int day = b[p] & 0x1F, mon = b[p + 1] & 0x0F;
            int year = ((b[p] & 0xE0) >> 5) | ((b[p + 1] & 0xF0) >> 1);
            return day.ToString("00") + "." + mon.ToString("00") + "." + (2000 + year).ToString("0000");
        }

        internal static string Hex(byte[] b, int pos, int len)
        {
            StringBuilder s = new StringBuilder(len * 2);
            for (int i = 0; i < len; i++) s.Append(b[pos + i].ToString("X2"));
            return s.ToString();
        }

        internal static string Manufacturer(int id)
        {
            return new string(new char[] { (char)(((id >> 10) & 0x1F) + 64), (char)(((id >> 5) & 0x1F) + 64), (char)((id & 0x1F) + 64) });
        }

        /// <summary>
        /// "kk" + 10 zeros, a header part "ID MAN VER MED" up to the first '|', then per record "info|value|".
        /// Hex info: 32 characters, digit pairs of record index / tariff (IndexA at the even places of
        /// 0-15) and storage / subunit (IndexB at the even places of 16-31), type (5), function (5), text.
        /// Dec info: 36 decimal digits (index 6, storage 10, tariff 10, subunit 10), type (5), text.
        /// </summary>
        public string Cooked(bool hex)
        {
            StringBuilder s = new StringBuilder();
            s.Append(Kind.ToString("00")).Append("0000000000");
            if (Kind == 0)
            {
                s.Append(DeviceID.ToString("X8")).Append(' ').Append(Manufacturer(ManufacturerID)).Append(' ')
                    .Append(Version.ToString("X2")).Append(' ').Append(Medium.ToString("X2")).Append('|');
                foreach (Record r in Records)
                {
                    if (hex)
                    {
                        string a = r.Index.ToString("X8"), t = r.Tariff.ToString("X8"), st = r.Storage.ToString("X8"), su = r.Subunit.ToString("X8");
                        for (int i = 0; i < 8; i++) s.Append(a[i]).Append(t[i]);
                        for (int i = 0; i < 8; i++) s.Append(st[i]).Append(su[i]);
                        s.Append(r.TypeName);
                        s.Append(new string[] { "Inst ", "Max  ", "Min  ", "Err  " }[r.Function]);
                    }
                    else
                    {
                        s.Append(r.Index.ToString("000000")).Append(r.Storage.ToString("0000000000"))
                            .Append(r.Tariff.ToString("0000000000")).Append(r.Subunit.ToString("0000000000"));
                        s.Append(r.TypeName);
                    }
                    s.Append(r.Description).Append('|').Append(r.Value).Append('|');
                }
            }
            return s.ToString();
        }
    }
}
