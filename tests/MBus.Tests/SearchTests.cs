// Issue 3: the device search in each mode, through DeviceManager / COMDevices against the meter stand-in.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Device;
using TestShared;
using Xunit;

namespace MBus.Tests
{
    public class SearchTests
    {
        [Fact]
        public void PrimaryRange()
        {
            using (MeterLine line = new MeterLine())
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    List<DeviceData> found = host.Search(connCondition.primary, 1, 4);
                    Assert.Equal(3, found.Count);
                }, 30000);
            }
        }

        [Fact]
        public void PointToPointSearchFindsTheOneMeterOnTheLine()
        {
            using (MeterLine line = Host.Line(null, 1))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    List<DeviceData> found = host.Search(connCondition.complete, 254, 254);
                    DeviceData d = Assert.Single(found);
                    Assert.Equal(new object[] { 1, 12345678, "AMT", "60", "TALRILIA IS" }, new object[] { d.PrimaryAddress, d.SecondaryAddress, d.ManufacturerCode, d.Version, d.DeviceName });
                    Assert.Equal("123456", Host.Point(d, "Volume").Value);
                    Assert.Contains(host.Dialogs, x => x.StartsWith("SearchProgress"));
                });
            }
        }
    }
}
