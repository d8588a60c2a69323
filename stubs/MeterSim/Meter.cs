// Stand-in for the M-Bus meters (devices): one meter of the data file, the base of every meter kind.
//
// How to add a meter kind: write stubs/MeterSim/Kinds/<Kind>.cs with
//     namespace MeterSim.Kinds { public class <Kind> : Meter { ... } }
// and give its meters kind="<Kind>" in meters.xml (no kind attribute = this base class). Override only what
// the family does differently, e.g. Load (extra attributes / child elements of <meter>), UserData (a CI of
// its own), WriteRecord (a record write with side effects), Vendor / ReadMemory / WriteMemory (the 0F..
// manufacturer commands and the vendor memory layout), Readout (the records of a RSP_UD). Every handler
// returns the answer frame (Ack() for E5, RspUd(..), LongFrame(..)) or null for no answer. The line has
// already addressed the meter (primary address, 253 selected, 254, 255) and the caller holds the lock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace MeterSim
{
    public class Meter
    {
        public string Kind = "";
        public string Name = "";
        public int Primary;
        /// <summary>The 8 BCD digits of the identification number, as read ("12345678").</summary>
        public string Id = "00000000";
        public string Manufacturer = "AMT";
        public int Version;
        public int Medium;
        public int Access;
        public int Status;
        public int Baud = 2400;
        /// <summary>Names of the lines the meter is on (command line "name=path"); default "com".</summary>
        public List<string> Lines = new List<string>();
        public List<DataRecord> Records = new List<DataRecord>();
        /// <summary>Vendor memory, addressed by the 16-bit address of 0F02/0F03 (big-endian).</summary>
        public byte[] Memory = new byte[0];
        /// <summary>Selected by its secondary address (CI 52 at 253).</summary>
        public bool Selected;
        /// <summary>Readout selection (records with DIF data field 8); null = all records.</summary>
        public List<DataRecord> Selection;
        /// <summary>The meter clock (storage 0 VIF 6D/6C) runs with the host clock plus this offset.</summary>
        public TimeSpan ClockOffset = TimeSpan.Zero;

        #region loading

        public static Meter Create(XmlElement e)
        {
            string kind = e.GetAttribute("kind");
            Meter m;
            Type t = string.IsNullOrEmpty(kind) ? null : typeof(Meter).Assembly.GetType("MeterSim.Kinds." + kind);
            if (!string.IsNullOrEmpty(kind) && t == null) throw new Exception("unknown meter kind " + kind);
            m = t == null ? new Meter() : (Meter)Activator.CreateInstance(t);
            m.Kind = kind;
            m.Load(e);
            return m;
        }

        /// <summary>
        /// Attributes: primary, id (8 digits), manufacturer (3 letters), version and medium (hex),
        /// baud, lines ("com irda"), name. Children: &lt;record head="0413" value="12345"/&gt; (or data="hex"
        /// in telegram order), &lt;memory size="1024" hex=".."&gt; with &lt;set at="001E" hex=".."/&gt;.
        /// </summary>
        public virtual void Load(XmlElement e)
        {
            Name = e.GetAttribute("name");
            Primary = int.Parse(Attr(e, "primary", "0"));
            Id = Attr(e, "id", "0").PadLeft(8, '0');
            Manufacturer = Attr(e, "manufacturer", "AMT").ToUpperInvariant();
            Version = int.Parse(Attr(e, "version", "00"), NumberStyles.HexNumber);
            Medium = int.Parse(Attr(e, "medium", "00"), NumberStyles.HexNumber);
            Status = int.Parse(Attr(e, "status", "00"), NumberStyles.HexNumber);
            Baud = int.Parse(Attr(e, "baud", "2400"));
            Lines.AddRange(Attr(e, "lines", "com").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
            foreach (XmlElement r in e.GetElementsByTagName("record"))
            {
                DataRecord rec = DataRecord.FromHex(r.GetAttribute("head"), null);
                rec.Data = r.HasAttribute("data") ? Hex.ToBytes(r.GetAttribute("data")) : r.HasAttribute("value") ? rec.Encode(r.GetAttribute("value")) : new byte[DataRecord.LengthOf(rec.DataField)];
                Records.Add(rec);
            }
            foreach (XmlElement me in e.GetElementsByTagName("memory"))
            {
                byte[] init = Hex.ToBytes(me.GetAttribute("hex"));
                Memory = new byte[Math.Max(init.Length, int.Parse(Attr(me, "size", "0")))];
                Array.Copy(init, Memory, init.Length);
                foreach (XmlElement s in me.GetElementsByTagName("set"))
                {
                    byte[] b = Hex.ToBytes(s.GetAttribute("hex"));
                    int at = int.Parse(s.GetAttribute("at"), NumberStyles.HexNumber);
                    if (at + b.Length > Memory.Length) Array.Resize(ref Memory, at + b.Length);
                    Array.Copy(b, 0, Memory, at, b.Length);
                }
            }
        }

        protected static string Attr(XmlElement e, string name, string def)
        {
            return e.HasAttribute(name) ? e.GetAttribute(name) : def;
        }

        #endregion

        #region identity

        public int ManufacturerCode
        {
            get
            {
                string m = Manufacturer;
                return ((m[0] - 64) << 10) | ((m[1] - 64) << 5) | (m[2] - 64);
            }
        }

        /// <summary>ID bytes as sent (BCD, least significant byte first).</summary>
        public byte[] IdBytes
        {
            get
            {
                byte[] b = new byte[4];
                for (int i = 0; i < 4; i++) b[i] = byte.Parse(Id.Substring(6 - 2 * i, 2), NumberStyles.HexNumber);
                return b;
            }
        }

        /// <summary>ID (4 bytes, F nibbles wildcard), manufacturer (FFFF wildcard), version, medium (FF wildcard).</summary>
        public virtual bool MatchesAddress(byte[] a, int pos)
        {
            if (a.Length < pos + 4) return false;
            byte[] id = IdBytes;
            for (int i = 0; i < 4; i++)
            {
                int x = a[pos + i];
                if ((x & 0x0F) != 0x0F && (x & 0x0F) != (id[i] & 0x0F)) return false;
                if ((x & 0xF0) != 0xF0 && (x & 0xF0) != (id[i] & 0xF0)) return false;
            }
            if (a.Length >= pos + 6)
            {
                int man = a[pos + 4] | (a[pos + 5] << 8);
                if (man != 0xFFFF && man != ManufacturerCode) return false;
            }
            if (a.Length >= pos + 7 && a[pos + 6] != 0xFF && a[pos + 6] != Version) return false;
            if (a.Length >= pos + 8 && a[pos + 7] != 0xFF && a[pos + 7] != Medium) return false;
            return true;
        }

        #endregion

        #region frames

        public static byte[] Ack()
        {
            return new byte[] { 0xE5 };
        }

        public static byte[] LongFrame(int c, int a, int ci, byte[] payload)
        {
            byte[] f = new byte[payload.Length + 9];
            f[0] = 0x68; f[1] = f[2] = (byte)(payload.Length + 3); f[3] = 0x68;
            f[4] = (byte)c; f[5] = (byte)a; f[6] = (byte)ci;
            Array.Copy(payload, 0, f, 7, payload.Length);
            byte cs = 0;
            for (int i = 4; i < f.Length - 2; i++) cs += f[i];
            f[f.Length - 2] = cs; f[f.Length - 1] = 0x16;
            return f;
        }

        /// <summary>The 12-byte header of CI 72: ID, manufacturer, version, medium, access no., status, signature.</summary>
        public byte[] Header()
        {
            byte[] id = IdBytes;
            int man = ManufacturerCode;
            return new byte[] { id[0], id[1], id[2], id[3], (byte)man, (byte)(man >> 8), (byte)Version, (byte)Medium, (byte)Access, (byte)Status, 0, 0 };
        }

        /// <summary>RSP_UD (C=08, CI 72) with the given records; each answer counts the access number up.</summary>
        public byte[] RspUd(IEnumerable<DataRecord> records)
        {
            List<byte> p = new List<byte>(Header());
            foreach (DataRecord r in records) p.AddRange(r.ToBytes());
            Access = (Access + 1) & 0xFF;
            return LongFrame(0x08, Primary, 0x72, p.ToArray());
        }

        #endregion

        #region requests (called by the line)

        public virtual byte[] OnSndNke(int address)
        {
            Selection = null;
            if (address == 0xFD) Selected = false;
            return Ack();
        }

        public virtual byte[] OnReqUd2()
        {
            return RspUd(Readout());
        }

        /// <summary>CI 52: select by secondary address; a meter that does not match is deselected and stays silent.</summary>
        public virtual byte[] OnSelect(byte[] data)
        {
            Selected = MatchesAddress(data, 1);
            return Selected ? Ack() : null;
        }

        /// <summary>SND_UD other than CI 52: data[0] is the CI field.</summary>
        public virtual byte[] UserData(byte[] data)
        {
            int ci = data[0];
            if (ci == 0x51) return WriteData(data);
            if (ci == 0x50) { AppReset(data); return Ack(); }
            if (ci >= 0xB8 && ci <= 0xBF) { byte[] a = Ack(); SetBaud(300 << (ci - 0xB8)); return a; }
            return Ack();
        }

        /// <summary>
        /// CI 51: records, optionally behind the 12-byte address header of the answer (ID, manufacturer,
        /// version, medium as selection with wildcards; access, status, signature FF): a header naming
        /// another meter makes this meter ignore the telegram.
        /// </summary>
        protected virtual byte[] WriteData(byte[] data)
        {
            int pos = 1;
            if (data.Length >= 13 && data[7] == 0xFF && data[8] == 0xFF && data[9] == 0xFF && data[10] == 0xFF && data[11] == 0xFF && data[12] == 0xFF)
            {
                if (!MatchesAddress(data, 1)) return null;
                pos = 13;
            }
            List<DataRecord> recs = DataRecord.ParseAll(data, pos, data.Length);
            List<DataRecord> sel = new List<DataRecord>();
            foreach (DataRecord r in recs)
            {
                if (r.IsManufacturerData) return Vendor(r.Data);
                if (r.IsSelection) sel.Add(r);
                else WriteRecord(r);
            }
            if (sel.Count > 0) Selection = sel;
            return Ack();
        }

        /// <summary>
        /// One record write: 017A sets the primary address (0-250); else the record of the same quantity takes
        /// the value (a time point is converted between types F and G; storage 0 sets the clock).
        /// Returns false when the meter has no such record.
        /// </summary>
        protected virtual bool WriteRecord(DataRecord w)
        {
            if (w.VifCode == 0x7A && w.Vif.Length == 1 && w.Data.Length > 0)
            {
                // 251-255 are no primary addresses
                if (w.Data[0] > 250) return false;
                Primary = w.Data[0];
                foreach (DataRecord r in Records) if (r.SameQuantity(w)) r.Data = (byte[])w.Data.Clone();
                return true;
            }
            bool found = false;
            foreach (DataRecord r in Records)
            {
                if (!r.SameQuantity(w) || r.IsSelection) continue;
                found = true;
                if (r.IsTimePoint && w.IsTimePoint)
                {
                    DateTime d = DataRecord.ToDate(w.Data);
                    if (r.Storage == 0) ClockOffset = d - Now();
                    r.Data = r.VifCode == 0x6D ? DataRecord.DateF(d) : DataRecord.DateG(d);
                }
                else if (r.Data.Length == w.Data.Length)
                {
                    r.Data = (byte[])w.Data.Clone();
                }
            }
            return found;
        }

        /// <summary>CI 50 application reset: back to the standard readout.</summary>
        protected virtual void AppReset(byte[] data)
        {
            Selection = null;
        }

        /// <summary>CI B8..BF: new baud rate; a baud rate record (VIF FD 1C) reports it.</summary>
        protected virtual void SetBaud(int baud)
        {
            Baud = baud;
            foreach (DataRecord r in Records)
            {
                byte[] v = r.Vif;
                if (v.Length == 2 && v[0] == 0xFD && (v[1] & 0x7F) == 0x1C) r.Data = r.Encode(baud.ToString());
            }
        }

        /// <summary>The records of the next RSP_UD: the readout selection's or all, the clock current.</summary>
        protected virtual List<DataRecord> Readout()
        {
            List<DataRecord> list = new List<DataRecord>();
            foreach (DataRecord r in Records)
            {
                if (r.IsTimePoint && r.Storage == 0 && r.Function == 0 && r.Tariff == 0)
                {
                    DateTime d = Now() + ClockOffset;
                    r.Data = r.VifCode == 0x6D ? DataRecord.DateF(d) : DataRecord.DateG(d);
                }
                if (Selection == null) { list.Add(r); continue; }
                foreach (DataRecord s in Selection)
                {
                    if (r.SelectedBy(s)) { list.Add(r); break; }
                }
            }
            return list;
        }

        protected static DateTime Now()
        {
            DateTime n = DateTime.Now;
            return new DateTime(n.Year, n.Month, n.Day, n.Hour, n.Minute, 0);
        }

        #endregion

        #region vendor memory

        /// <summary>
        /// Manufacturer data after DIF 0F: 02 &lt;addr hi&gt; &lt;addr lo&gt; &lt;len&gt; reads memory (answered by a
        /// RSP_UD whose record is 0F + address + bytes), 03 &lt;addr hi&gt; &lt;addr lo&gt; &lt;bytes&gt; writes it (E5).
        /// Other commands are acknowledged.
        /// </summary>
        protected virtual byte[] Vendor(byte[] d)
        {
            if (d.Length >= 4 && d[0] == 0x02)
            {
                int addr = (d[1] << 8) | d[2];
                return ReadMemory(addr, d[3]);
            }
            if (d.Length >= 3 && d[0] == 0x03)
            {
                WriteMemory((d[1] << 8) | d[2], DataRecord.Sub(d, 3, d.Length - 3));
                return Ack();
            }
            return Ack();
        }

        protected virtual byte[] ReadMemory(int addr, int len)
        {
            List<byte> p = new List<byte>(Header());
            p.Add(0x0F); p.Add((byte)(addr >> 8)); p.Add((byte)addr);
            for (int i = 0; i < len; i++) p.Add(addr + i < Memory.Length ? Memory[addr + i] : (byte)0);
            Access = (Access + 1) & 0xFF;
            return LongFrame(0x08, Primary, 0x72, p.ToArray());
        }

        protected virtual void WriteMemory(int addr, byte[] data)
        {
            if (addr + data.Length > Memory.Length) Array.Resize(ref Memory, addr + data.Length);
            Array.Copy(data, 0, Memory, addr, data.Length);
        }

        #endregion
    }
}
