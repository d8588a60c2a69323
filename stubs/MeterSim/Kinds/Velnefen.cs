// Stand-in for the VELNEFEN MB heat meter (device): vendor memory in blocks, readout selection by quantity, 0F.. commands.
using System;
using System.Collections.Generic;
using System.Xml;

namespace MeterSim.Kinds
{
    /// <summary>
    /// VELNEFEN MB. Vendor memory is addressed as block * 256 + offset (data file: at="BBOO"); the
    /// manufacturer data of a CI 51 telegram (behind the 12-byte header, or without it) is
    /// 02 &lt;offset&gt; &lt;block&gt; &lt;len&gt; read (RSP_UD with the record 0F, the address of the parameter in the
    /// meter's RAM for the blocks it keeps there (see Ram), else offset block, then the bytes LSB first: highest
    /// address first), 00 &lt;offset&gt; &lt;block&gt; &lt;len&gt; the same with offset block for the memory dump,
    /// 03 &lt;offset&gt; &lt;block&gt; &lt;bytes&gt; write (LSB first: the last byte to the lowest address),
    /// 0A raise the temporary lock level (byte 3E03), 14/15 display light off/on, other commands acknowledged. Multi-byte values
    /// (floats, type F) stand in memory most significant byte first, texts first character first.
    /// A readout selection picks the records of the same storage, tariff, subunit and VIF, else the first
    /// register of that quantity (any unit of it); an empty CI 51 telegram goes back to the full readout.
    /// The text field record (VIF FD 11) shows the text of memory block 1E, the pulse value records the floats
    /// of block 14.
    /// Writing 00 to block 48 offset 0 clears the logger (records of storage 3 and above, read by selection only).
    /// Block 08 holds the secondary address (BCD, most significant byte first): the meter answers under it.
    /// </summary>
    public class Velnefen : Meter
    {
        private const int TextBlock = 0x1E00, TextLength = 40;
        private const int LockLevelTemp = 0x3E03, Light = 0x4C00, LoggerReset = 0x4800, PulseValues = 0x1400, SecondaryAddress = 0x0800;
        /// <summary>The parameter blocks the meter keeps in RAM: block, RAM address of its offset 0.</summary>
        private static readonly Dictionary<int, int> Ram = new Dictionary<int, int>
        {
            { 0x0C, 0xB7F5 }, { 0x10, 0xB699 }, { 0x12, 0xB69F }, { 0x16, 0xB6CE }, { 0x18, 0xB6DA }, { 0x1A, 0xB6E8 }, { 0x24, 0xB628 }, { 0x66, 0xB6F6 }
        };

        public override void Load(XmlElement e)
        {
            base.Load(e);
            if (Memory.Length < 0x10000) Array.Resize(ref Memory, 0x10000);
            Array.Copy(Hex.ToBytes(Id), 0, Memory, SecondaryAddress, 4);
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
                int addr = (d[2] << 8) | d[1], ram;
                return ReadMemory(addr, d[3], d[0] == 0x02 && Ram.TryGetValue(d[2], out ram) ? ram + d[1] : addr);
            }
            if (d.Length >= 3 && d[0] == 0x03)
            {
                WriteMemory((d[2] << 8) | d[1], DataRecord.Sub(d, 3, d.Length - 3));
                return Ack();
            }
            if (d.Length >= 1 && d[0] == 0x0A)
            {
                // Sperrstufe erhöhen (the temporary one): level 2 (00) -> 1 (80) -> 0 (C0, all parameters open)
                int level = Memory[LockLevelTemp] & 0xC0;
                Memory[LockLevelTemp] = (byte)((Memory[LockLevelTemp] & 0x3F) | (level == 0x00 ? 0x80 : 0xC0));
            }
            if (d.Length >= 1 && (d[0] == 0x14 || d[0] == 0x15))
            {
                Memory[Light] = (byte)(d[0] == 0x15 ? Memory[Light] | 0x80 : Memory[Light] & 0x7F);
            }
            return Ack();
        }

        /// <summary>The record 0F, the address at (LSB first) and len bytes from addr.</summary>
        private byte[] ReadMemory(int addr, int len, int at)
        {
            List<byte> p = new List<byte>(Header());
            p.Add(0x0F); p.Add((byte)at); p.Add((byte)(at >> 8));
            for (int i = len - 1; i >= 0; i--) p.Add(Memory[(addr + i) & 0xFFFF]);
            Access = (Access + 1) & 0xFF;
            return LongFrame(0x08, Primary, 0x72, p.ToArray());
        }

        protected override void WriteMemory(int addr, byte[] data)
        {
            for (int i = 0; i < data.Length; i++) Memory[(addr + i) & 0xFFFF] = data[data.Length - 1 - i];
            if (addr < SecondaryAddress + 4 && addr + data.Length > SecondaryAddress) Id = Hex.Of(DataRecord.Sub(Memory, SecondaryAddress, 4));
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
                // pulse values of input 1 and 2 (VIFE 28/29) are the floats at 1400 and 1404
                if (r.DataField == 0x05 && v.Length == 2 && (v[1] & 0x7E) == 0x28) r.Data = FloatRecordData(PulseValues + 4 * (v[1] & 1));
                if (r.VifCode == 0x78 && r.Data.Length == 4) r.Data = IdBytes;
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

        /// <summary>Length byte, then the text of block 1E last character first (telegram order).</summary>
        private byte[] TextRecordData()
        {
            byte[] b = new byte[TextLength + 1];
            b[0] = TextLength;
            for (int j = 0; j < TextLength; j++) b[1 + j] = Memory[TextBlock + TextLength - 1 - j];
            return b;
        }

        /// <summary>The float at addr (most significant byte first) as REAL4 record data.</summary>
        private byte[] FloatRecordData(int addr)
        {
            return new byte[] { Memory[addr + 3], Memory[addr + 2], Memory[addr + 1], Memory[addr] };
        }

        private static bool Picks(DataRecord s, DataRecord r, List<DataRecord> all)
        {
            if (!SameVife(s, r)) return false;
            byte[] a = s.Vif;
            if (a.Length == 1 && (a[0] & 0x7F) == 0x7E) return true;
            if ((a[0] & 0x7F) == (r.Vif[0] & 0x7F)) return true;
            if (a[0] == 0xFD || a[0] == 0xFB) return false;
            // no record in the unit asked for: the first register of that quantity
            if (all.Exists(o => SameVife(s, o) && (a[0] & 0x7F) == (o.Vif[0] & 0x7F))) return false;
            foreach (DataRecord o in all)
            {
                if (SameVife(s, o) && Quantity(o.Vif[0]) == Quantity(a[0])) return o == r;
            }
            return false;
        }

        /// <summary>Same storage, tariff, subunit and VIF extensions (any VIF 7E: any extensions).</summary>
        private static bool SameVife(DataRecord s, DataRecord r)
        {
            if (s.Storage != r.Storage || s.Tariff != r.Tariff || s.Subunit != r.Subunit) return false;
            byte[] a = s.Vif, b = r.Vif;
            if (a.Length == 1 && (a[0] & 0x7F) == 0x7E) return true;
            if (a.Length != b.Length || a.Length == 0) return false;
            for (int i = 1; i < a.Length; i++) if ((a[i] & 0x7F) != (b[i] & 0x7F)) return false;
            return true;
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
