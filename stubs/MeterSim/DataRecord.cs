// Stand-in for the M-Bus meters: one EN 13757-3 data record (DIF, DIFEs, VIF, VIFEs, data) and its coding.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MeterSim
{
    public class DataRecord
    {
        /// <summary>DIF, DIFEs, VIF, VIFEs as sent.</summary>
        public byte[] Head;
        /// <summary>The data bytes as sent (LSB first; for variable length the LVAR byte included).</summary>
        public byte[] Data = new byte[0];
        public int DifCount;

        public int Dif { get { return Head[0]; } }
        public int DataField { get { return Head[0] & 0x0F; } }
        public int Function { get { return (Head[0] >> 4) & 3; } }
        public int Storage, Tariff, Subunit;
        /// <summary>VIF and its VIFEs.</summary>
        public byte[] Vif { get { byte[] v = new byte[Head.Length - DifCount]; Array.Copy(Head, DifCount, v, 0, v.Length); return v; } }
        public int VifCode { get { return Head.Length > DifCount ? Head[DifCount] & 0x7F : -1; } }
        public bool IsManufacturerData { get { return DataField == 0x0F; } }
        public bool IsSelection { get { return DataField == 0x08; } }
        /// <summary>VIF 6C (date) or 6D (date and time).</summary>
        public bool IsTimePoint { get { return (VifCode == 0x6C || VifCode == 0x6D) && Head.Length == DifCount + 1; } }

        public static int LengthOf(int dataField)
        {
            switch (dataField)
            {
                case 0x1: case 0x9: return 1;
                case 0x2: case 0xA: return 2;
                case 0x3: case 0xB: return 3;
                case 0x4: case 0x5: case 0xC: return 4;
                case 0x6: case 0xE: return 6;
                case 0x7: return 8;
                default: return 0;
            }
        }

        /// <summary>Parses the records of a telegram's data part; 0F/1F takes the rest as one record.</summary>
        public static List<DataRecord> ParseAll(byte[] b, int pos, int end)
        {
            List<DataRecord> list = new List<DataRecord>();
            while (pos < end)
            {
                if (b[pos] == 0x2F) { pos++; continue; }
                int start = pos;
                DataRecord r = new DataRecord();
                int dif = b[pos++];
                if ((dif & 0x0F) == 0x0F)
                {
                    r.Head = new byte[] { (byte)dif };
                    r.DifCount = 1;
                    r.Data = Sub(b, pos, end - pos);
                    list.Add(r);
                    break;
                }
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
                r.DifCount = pos - start;
                if (pos >= end) { r.Head = Sub(b, start, pos - start); list.Add(r); break; }
                int v = b[pos++];
                if ((v & 0x7F) == 0x7C && pos < end) pos += 1 + b[pos];
                while ((v & 0x80) != 0 && pos < end) v = b[pos++];
                r.Head = Sub(b, start, pos - start);
                // Every LVAR byte here counts the data bytes that follow it. In EN 13757-3, only
                // LVAR 00 to BF is a text length; values from C0 up mark BCD or binary numbers
                // with their own length rules.
                int len = (dif & 0x0F) == 0x0D ? (pos < end ? b[pos] + 1 : 0) : LengthOf(dif & 0x0F);
                if (pos + len > end) len = end - pos;
                r.Data = Sub(b, pos, len);
                pos += len;
                list.Add(r);
            }
            return list;
        }

        public static DataRecord FromHex(string head, byte[] data)
        {
            byte[] h = Hex.ToBytes(head);
            List<DataRecord> l = ParseAll(h, 0, h.Length);
            DataRecord r = l[0];
            r.Head = h;
            r.Data = data ?? new byte[0];
            return r;
        }

        /// <summary>Same quantity: function, storage, tariff, subunit and VIF chain (6C and 6D count as one).</summary>
        public bool SameQuantity(DataRecord o)
        {
            if (o.Storage != Storage || o.Tariff != Tariff || o.Subunit != Subunit) return false;
            if (!o.IsSelection && !IsSelection && o.Function != Function) return false;
            if (IsTimePoint && o.IsTimePoint) return true;
            byte[] a = Vif, b = o.Vif;
            if (a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
            return true;
        }

        /// <summary>A readout selection (DIF data field 8) picks this record; VIF 7E picks any.</summary>
        public bool SelectedBy(DataRecord sel)
        {
            if (sel.VifCode == 0x7E && sel.Vif.Length == 1)
            {
                return sel.Storage == Storage && sel.Tariff == Tariff && sel.Subunit == Subunit;
            }
            return SameQuantity(sel);
        }

        public byte[] ToBytes()
        {
            byte[] b = new byte[Head.Length + Data.Length];
            Array.Copy(Head, b, Head.Length);
            Array.Copy(Data, 0, b, Head.Length, Data.Length);
            return b;
        }

        /// <summary>
        /// Encodes a readable value by the record's DIF/VIF: integers and BCD as decimal, REAL as
        /// "2.5", VIF 6D as "dd.MM.yyyy HH:mm", VIF 6C as "dd.MM.yyyy", variable length as text.
        /// </summary>
        public byte[] Encode(string value)
        {
            int df = DataField;
            if (VifCode == 0x6D && df == 0x4) return DateF(DateTime.ParseExact(value, new[] { "dd.MM.yyyy HH:mm", "dd.MM.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None));
            if (VifCode == 0x6C && df == 0x2) return DateG(DateTime.ParseExact(value, new[] { "dd.MM.yyyy", "dd.MM.yyyy HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None));
            switch (df)
            {
                case 0x5:
                    return BitConverter.GetBytes(float.Parse(value, CultureInfo.InvariantCulture));
                case 0x9: case 0xA: case 0xB: case 0xC: case 0xE:
                    {
                        int len = LengthOf(df);
                        bool neg = value.StartsWith("-");
                        string d = value.TrimStart('-').PadLeft(len * 2, '0');
                        if (neg) d = "F" + d.Substring(1);
                        byte[] b = new byte[len];
                        for (int i = 0; i < len; i++) b[i] = byte.Parse(d.Substring(d.Length - 2 * (i + 1), 2), NumberStyles.HexNumber);
                        return b;
                    }
                case 0xD:
                    {
                        byte[] b = new byte[value.Length + 1];
                        b[0] = (byte)value.Length;
                        for (int i = 0; i < value.Length; i++) b[value.Length - i] = (byte)value[i];
                        return b;
                    }
                default:
                    {
                        int len = LengthOf(df);
                        long v = long.Parse(value, CultureInfo.InvariantCulture);
                        byte[] b = new byte[len];
                        for (int i = 0; i < len; i++) b[i] = (byte)(v >> (8 * i));
                        return b;
                    }
            }
        }

        public static byte[] DateF(DateTime d)
        {
            int y = d.Year % 100;
            return new byte[] { (byte)d.Minute, (byte)d.Hour, (byte)(d.Day | (y & 7) << 5), (byte)(d.Month | (y >> 3) << 4) };
        }

        public static byte[] DateG(DateTime d)
        {
            int y = d.Year % 100;
            return new byte[] { (byte)(d.Day | (y & 7) << 5), (byte)(d.Month | (y >> 3) << 4) };
        }

        /// <summary>Type F (4 bytes) or G (2 bytes) back to a date; years 00-99 are 2000-2099.</summary>
        public static DateTime ToDate(byte[] b)
        {
            if (b.Length >= 4)
            {
                int y = ((b[2] & 0xE0) >> 5) | ((b[3] & 0xF0) >> 1);
                return new DateTime(2000 + y, Math.Max(1, b[3] & 0x0F), Math.Max(1, b[2] & 0x1F), b[1] & 0x1F, b[0] & 0x3F, 0);
            }
            int yg = ((b[0] & 0xE0) >> 5) | ((b[1] & 0xF0) >> 1);
            return new DateTime(2000 + yg, Math.Max(1, b[1] & 0x0F), Math.Max(1, b[0] & 0x1F));
        }

        public static byte[] Sub(byte[] b, int pos, int len)
        {
            byte[] r = new byte[Math.Max(0, len)];
            if (len > 0) Array.Copy(b, pos, r, 0, len);
            return r;
        }

        public override string ToString()
        {
            return Hex.Of(Head) + ":" + Hex.Of(Data);
        }
    }

    public static class Hex
    {
        public static byte[] ToBytes(string hex)
        {
            hex = (hex ?? "").Replace(" ", "").Replace("\n", "").Replace("\r", "").Replace("\t", "");
            byte[] b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++) b[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber);
            return b;
        }

        public static string Of(byte[] b)
        {
            StringBuilder s = new StringBuilder();
            foreach (byte x in b) s.Append(x.ToString("X2"));
            return s.ToString();
        }
    }
}
