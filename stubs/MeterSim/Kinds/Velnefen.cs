// Stand-in for the VELNEFEN MB heat meter (device): vendor memory in blocks, readout selection by quantity, 0F.. commands.
using System;
using System.Collections.Generic;
using System.Xml;

namespace MeterSim.Kinds
{
    /// <summary>
    /// VELNEFEN MB. Vendor memory is addressed as block * 256 + offset (data file: at="BBOO"); the
    /// manufacturer data of a CI 51 telegram (behind the 12-byte header, or without it) is
    /// 02 &lt;offset&gt; &lt;block&gt; &lt;len&gt; read (RSP_UD with the record 0F offset block bytes),
    /// 00 &lt;offset&gt; &lt;block&gt; &lt;len&gt; the same for the memory dump, 03 &lt;offset&gt; &lt;block&gt; &lt;bytes&gt; write,
    /// 0A raise the lock level, 14/15 display light off/on, other commands acknowledged.
    /// A readout selection picks records of the same storage, tariff, subunit and quantity (any unit of
    /// it; an exact VIF picks only that one); an empty CI 51 telegram goes back to the full readout.
    /// The text field record (VIF FD 11) shows the text of memory block 1E, written in chunks of 6 bytes.
    /// Writing 00 to block 48 offset 0 clears the logger (records of storage 3 and above, read by selection only).
    /// </summary>
    public class Velnefen : Meter
    {
        private const int TextBlock = 0x1E00, TextLength = 40;
        private const int LockLevel = 0x0E00, Light = 0x4C00, LoggerReset = 0x4800;

        public override void Load(XmlElement e)
        {
            base.Load(e);
            if (Memory.Length < 0x10000) Array.Resize(ref Memory, 0x10000);
        }

        protected override byte[] WriteData(byte[] data)
        {
            int pos = 1;
            if (data.Length >= 13 && data[7] == 0xFF && data[8] == 0xFF && data[9] == 0xFF && data[10] == 0xFF && data[11] == 0xFF && data[12] == 0xFF)
            {
                if (!MatchesAddress(data, 1)) return null;
                pos = 13;
            }
            if (pos >= data.Length)
            {
                Selection = null;
                return Ack();
            }
            return base.WriteData(data);
        }

        protected override byte[] Vendor(byte[] d)
        {
            if (d.Length >= 4 && (d[0] == 0x02 || d[0] == 0x00))
            {
                return ReadMemory((d[2] << 8) | d[1], d[3]);
            }
            if (d.Length >= 3 && d[0] == 0x03)
            {
                WriteMemory((d[2] << 8) | d[1], DataRecord.Sub(d, 3, d.Length - 3));
                return Ack();
            }
            if (d.Length >= 1 && d[0] == 0x0A)
            {
                // Sperrstufe erhöhen: level 2 (00) -> 1 (80) -> 0 (C0)
                int level = Memory[LockLevel] & 0xC0;
                Memory[LockLevel] = (byte)((Memory[LockLevel] & 0x3F) | (level == 0x00 ? 0x80 : 0xC0));
            }
            if (d.Length >= 1 && (d[0] == 0x14 || d[0] == 0x15))
            {
                Memory[Light] = (byte)(d[0] == 0x15 ? Memory[Light] | 0x80 : Memory[Light] & 0x7F);
            }
            return Ack();
        }

        protected override byte[] ReadMemory(int addr, int len)
        {
            List<byte> p = new List<byte>(Header());
            p.Add(0x0F); p.Add((byte)addr); p.Add((byte)(addr >> 8));
            for (int i = 0; i < len; i++) p.Add(Memory[(addr + i) & 0xFFFF]);
            Access = (Access + 1) & 0xFF;
            return LongFrame(0x08, Primary, 0x72, p.ToArray());
        }

        protected override void WriteMemory(int addr, byte[] data)
        {
            for (int i = 0; i < data.Length; i++) Memory[(addr + i) & 0xFFFF] = data[i];
            if (addr == LoggerReset && data.Length > 0 && data[0] == 0)
            {
                Records.RemoveAll(r => r.Storage >= 3);
            }
        }

        protected override List<DataRecord> Readout()
        {
            foreach (DataRecord r in Records)
            {
                byte[] v = r.Vif;
                if (r.DataField == 0x0D && v.Length == 2 && v[0] == 0xFD && (v[1] & 0x7F) == 0x11) r.Data = TextRecordData();
            }
            List<DataRecord> sel = Selection;
            Selection = null;
            List<DataRecord> all = base.Readout();
            Selection = sel;
            if (sel == null)
            {
                // the logger (storage 3 and above) only by selection: the full readout stays in one frame
                all.RemoveAll(r => r.Storage >= 3);
                return all;
            }
            List<DataRecord> list = new List<DataRecord>();
            foreach (DataRecord r in all)
            {
                foreach (DataRecord s in sel)
                {
                    if (Picks(s, r, all)) { list.Add(r); break; }
                }
            }
            return list;
        }

        /// <summary>Length byte, then the text chunks of block 1E each turned round (telegram order).</summary>
        private byte[] TextRecordData()
        {
            byte[] b = new byte[TextLength + 1];
            b[0] = TextLength;
            for (int chunk = 0; chunk < TextLength; chunk += 6)
            {
                int n = Math.Min(6, TextLength - chunk);
                for (int i = 0; i < n; i++) b[1 + chunk + i] = Memory[TextBlock + chunk + n - 1 - i];
            }
            return b;
        }

        private static bool Picks(DataRecord s, DataRecord r, List<DataRecord> all)
        {
            if (s.Storage != r.Storage || s.Tariff != r.Tariff || s.Subunit != r.Subunit) return false;
            byte[] a = s.Vif, b = r.Vif;
            if (a.Length == 1 && (a[0] & 0x7F) == 0x7E) return true;
            if (a.Length != b.Length || a.Length == 0) return false;
            for (int i = 1; i < a.Length; i++) if ((a[i] & 0x7F) != (b[i] & 0x7F)) return false;
            if ((a[0] & 0x7F) == (b[0] & 0x7F)) return true;
            foreach (DataRecord o in all)
            {
                // an exact VIF asks for that unit only
                byte[] c = o.Vif;
                if (o != r && o.Storage == r.Storage && o.Tariff == r.Tariff && o.Subunit == r.Subunit && c.Length == a.Length
                    && (c[0] & 0x7F) == (a[0] & 0x7F)) return false;
            }
            return a[0] == 0xFD || a[0] == 0xFB ? false : Quantity(a[0]) == Quantity(b[0]);
        }

        /// <summary>EN 13757-3 primary VIF ranges of one quantity (any unit or resolution of it).</summary>
        private static int Quantity(int vif)
        {
            int v = vif & 0x7F;
            int[] starts = { 0x00, 0x10, 0x18, 0x20, 0x24, 0x28, 0x30, 0x38, 0x40, 0x48, 0x50, 0x58, 0x5C, 0x60, 0x64, 0x68, 0x6C, 0x6E, 0x70, 0x74, 0x78 };
            for (int i = starts.Length - 1; i >= 0; i--) if (v >= starts[i]) return v >= 0x78 ? 0x100 + v : i;
            return 0;
        }
    }
}
