// Stand-in for the aquadata water meter (AMT, version byte E8): its vendor memory, secondary address write and lock.
//
// Readout: fabrication number (0C78), reading in litres (0413), clock (046D), last billing date and its
// reading (426C, 4413), 12 logger values (date 6C and reading 13, storage 2..13) - all records of the data
// file. Vendor memory (0F02 read / 0F03 write), the 16-bit address LSB first (<offset> <block>) as in the
// other AMT meters: 0A00 medium, 0E00 lock byte (00/40 = unlocked), 1400 pulse value (litres per pulse,
// uint16 LSB first), 1600 next billing date (type G).
// Record writes: 017A primary address, 0C79 secondary address (identification number), 0413 reading,
// 046D clock. 0F0A locks the meter; a locked meter does not answer writes of the reading, the clock, the
// pulse value and the next billing date (addresses and medium stay writable).
namespace MeterSim.Kinds
{
    public class Aquadata : Meter
    {
        private bool Locked
        {
            get { int l = Memory.Length > 0x0E00 ? Memory[0x0E00] : 0; return l != 0x00 && l != 0x40; }
        }

        protected override byte[] WriteData(byte[] data)
        {
            if (Locked)
            {
                foreach (DataRecord r in DataRecord.ParseAll(data, 1, data.Length))
                {
                    if (!r.IsSelection && !r.IsManufacturerData && (r.VifCode == 0x13 || r.VifCode == 0x6D)) return null;
                }
            }
            return base.WriteData(data);
        }

        protected override bool WriteRecord(DataRecord w)
        {
            if (w.VifCode == 0x79 && w.Vif.Length == 1 && w.Data.Length == 4)
            {
                Id = w.Data[3].ToString("X2") + w.Data[2].ToString("X2") + w.Data[1].ToString("X2") + w.Data[0].ToString("X2");
                return true;
            }
            return base.WriteRecord(w);
        }

        protected override byte[] Vendor(byte[] d)
        {
            if (d.Length >= 1 && d[0] == 0x0A)
            {
                Memory[0x0E00] = 0x80;
                return Ack();
            }
            if (d.Length >= 3 && (d[0] == 0x02 || d[0] == 0x03))
            {
                int addr = d[1] | (d[2] << 8);
                if (d[0] == 0x02) return d.Length >= 4 ? ReadMemory(addr, d[3]) : null;
                if (Locked && (addr == 0x1400 || addr == 0x1600)) return null;
                WriteMemory(addr, DataRecord.Sub(d, 3, d.Length - 3));
                if (addr == 0x0A00 && d.Length > 3) Medium = d[3];
                return Ack();
            }
            return base.Vendor(d);
        }
    }
}
