// Stand-in for the TALRILIA IS pulse adapter (AMT, version bytes 60-6F): its vendor memory and lock.
//
// Vendor memory (0F02 read / 0F03 write): the 16-bit address goes LSB first (<offset> <block>).
//   0002 firmware version, 0A00 medium, 0C00 version byte (unit and debounce filter), 0E00 lock byte
//   (00/40 = unlocked), 1400 pulse value (float, LSB first), 1E00-1E1F measuring point
//   label (32 characters kept last character first: a write's offset is the text position), 3200 meter
//   reading (int32, LSB first, kWh/MJ), 3400 meter reading in 0.1 m3 (int32), 3401 pulse count (int32).
// The readout records of the reading (0403, 0413 in litres, 046E) and of the pulse value (05 86/96 28/38)
// follow that memory. 0F0A locks the meter; a locked meter does not answer writes of medium, version
// byte, pulse value, readings and billing date. Primary addresses above 250 are not taken (no answer).
using System;
using System.Collections.Generic;

namespace MeterSim.Kinds
{
    public class TalriliaIS : Meter
    {
        private const int Label = 0x1E00, LabelLength = 0x20;

        private bool Locked
        {
            get { int l = Memory.Length > 0x0E00 ? Memory[0x0E00] : 0; return l != 0x00 && l != 0x40; }
        }

        private static int Linear(int addr)
        {
            return ((addr & 0xFF) << 8) | (addr >> 8);
        }

        protected override byte[] WriteData(byte[] data)
        {
            int pos = data.Length >= 13 && data[7] == 0xFF && data[8] == 0xFF && data[9] == 0xFF && data[10] == 0xFF && data[11] == 0xFF && data[12] == 0xFF ? 13 : 1;
            foreach (DataRecord r in DataRecord.ParseAll(data, pos, data.Length))
            {
                if (r.VifCode == 0x7A && r.Vif.Length == 1 && r.Data.Length > 0 && r.Data[0] > 250) return null;
                if (Locked && r.IsTimePoint && r.Storage == 1 && !r.IsSelection) return null;
            }
            return base.WriteData(data);
        }

        protected override byte[] Vendor(byte[] d)
        {
            if (d.Length >= 1 && d[0] == 0x0A)
            {
                WriteMemory(0x000E, new byte[] { 0x80 });
                return Ack();
            }
            if (d.Length >= 3 && d[0] == 0x03 && Locked)
            {
                int a = Linear((d[1] << 8) | d[2]);
                if (a == 0x0A00 || a == 0x0C00 || a == 0x1400 || a >= 0x3200) return null;
            }
            return base.Vendor(d);
        }

        protected override byte[] ReadMemory(int addr, int len)
        {
            int start = Linear(addr);
            List<byte> p = new List<byte>(Header());
            p.Add(0x0F); p.Add((byte)(addr >> 8)); p.Add((byte)addr);
            for (int i = 0; i < len; i++) p.Add(start + i < Memory.Length ? Memory[start + i] : (byte)0);
            Access = (Access + 1) & 0xFF;
            return LongFrame(0x08, Primary, 0x72, p.ToArray());
        }

        protected override void WriteMemory(int addr, byte[] data)
        {
            int start = Linear(addr);
            if ((start & 0xFF00) == Label) start = Label + LabelLength - (start & 0xFF) - data.Length;
            base.WriteMemory(start, data);
            if (start == 0x0A00 && data.Length > 0) Medium = data[0];
            if (start == 0x0C00 && data.Length > 0) Version = data[0];
        }

        protected override List<DataRecord> Readout()
        {
            foreach (DataRecord r in Records)
            {
                if (r.Storage != 0 || r.IsSelection) continue;
                byte[] v = r.Vif;
                if (v.Length == 1 && v[0] == 0x03) r.Data = r.Encode(Int32At(0x3200).ToString());
                if (v.Length == 1 && v[0] == 0x13) r.Data = r.Encode(((long)Int32At(0x3400) * 100).ToString());
                if (v.Length == 1 && v[0] == 0x6E) r.Data = r.Encode(Int32At(0x3401).ToString());
                if (v.Length == 2 && (v[0] == 0x86 || v[0] == 0x96) && r.DataField == 0x5 && Memory.Length >= 0x1404)
                {
                    r.Data = new byte[] { Memory[0x1400], Memory[0x1401], Memory[0x1402], Memory[0x1403] };
                }
            }
            return base.Readout();
        }

        private int Int32At(int a)
        {
            return a + 4 <= Memory.Length ? BitConverter.ToInt32(Memory, a) : 0;
        }
    }
}
