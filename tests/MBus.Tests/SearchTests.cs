// The device search in each mode, through DeviceManager / COMDevices against the meter stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using CyteLor;
using Device;
using TestShared;
using Xunit;

namespace MBus.Tests
{
    public class SearchTests
    {
        [Fact]
        public void PointToPointSearchFindsTheOneMeterOnTheLine()
        {
            // A single meter at address 1 and none in front of the IrDA head (null).
            using (MeterLine line = Host.Line(null, 1))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    // Mode complete with 254 to 254 searches point to point and finds the one
                    // meter with all its header fields.
                    DeviceData d = Assert.Single(host.Search(connCondition.complete, 254, 254));
                    Assert.Equal(new object[] { 1, 12345678, "AMT", "15", "AMT water" }, new object[] { d.PrimaryAddress, d.SecondaryAddress, d.ManufacturerCode, d.Version, d.DeviceName });
                    Assert.Equal("123456", Host.Point(d, "Volume").Value);
                    // The search shows its progress dialog, which host.Dialogs records under that
                    // form name.
                    Assert.Contains(host.Dialogs, x => x.StartsWith("SearchProgress"));
                });
            }
        }

        [Fact]
        public void PrimarySearchFindsTheSingleAddressAndTheRange()
        {
            using (MeterLine line = Host.Line(null, 1, 2, 3))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    // Meter 2 is found alone when the range is a single address.
                    DeviceData d = Assert.Single(host.Search(connCondition.primary, 2, 2));
                    Assert.Equal(new object[] { 12345690, "AMT heat" }, new object[] { d.SecondaryAddress, d.DeviceName });
                    List<DeviceData> found = host.Search(connCondition.primary, 1, 4);
                    // the list keeps what earlier searches found
                    Assert.Equal(new[] { "2 AMT heat", "1 AMT water", "3 -" }, found.Select(x => x.PrimaryAddress + " " + x.DeviceName));
                    Assert.Equal("ELS", found[2].ManufacturerCode);
                });
            }
        }

        [Fact]
        public void SecondarySearchFindsTheSingleAddressAndTheRange()
        {
            using (MeterLine line = Host.Line(null, 1, 2, 3))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    // A single secondary address, 34567890, finds meter 3 and reports its primary
                    // address.
                    DeviceData d = Assert.Single(host.Search(connCondition.secondary, 34567890, 34567890));
                    Assert.Equal(3, d.PrimaryAddress);
                    // two AMT meters answer the wildcard selection together: the search narrows the mask from digit 0
                    // on (above the lower bound's 9) down to the upper bound, where the second meter sits
                    List<DeviceData> found = host.Search(connCondition.secondary, 12299999, 12345690);
                    // 34567890 leads because it was kept from the earlier search; the two AMT
                    // meters follow in ascending order.
                    Assert.Equal(new[] { 34567890, 12345678, 12345690 }, found.Select(x => x.SecondaryAddress));
                });
            }
        }

        [Fact]
        public void CancelEndsTheSearch()
        {
            using (MeterLine line = Host.Line(null, 1, 2, 3))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    Stopwatch sw = Stopwatch.StartNew();
                    // The fourth argument handles the search dialog. It starts a WinForms timer
                    // that polls every 100 ms.
                    host.Search(connCondition.primary, 0, 250, f =>
                    {
                        // Cancel once the three meters are listed
                        Timer t = new Timer { Interval = 100 };
                        t.Tick += (s, e) =>
                        {
                            // Until all three meters are listed, the tick just returns and the
                            // timer keeps running.
                            if (host.List.Devices.Count < 3) return;
                            t.Stop();
                            // The stopwatch restarts at the moment of the click, so the check
                            // below measures only how long the search takes to stop after Cancel.
                            sw.Restart();
                            ((Button)f.Controls.Find("btnCancel", true)[0]).PerformClick();
                        };
                        t.Start();
                    });
                    Assert.True(sw.ElapsedMilliseconds < 5000, "cancel took " + sw.ElapsedMilliseconds);
                    Assert.Equal(new[] { 1, 2, 3 }, host.List.Devices.Select(x => x.PrimaryAddress));
                    // No request to address 250 (hex FA), the end of the range, may have gone out,
                    // so the search stopped before it got there.
                    Assert.DoesNotContain("107BFA", line.Log);
                });
            }
        }

        [Fact]
        public void SearchOnALineWithoutMetersEnds()
        {
            // No meter at all is on the line, so both searches below must come back empty.
            using (MeterLine line = Host.Line(null))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    Assert.Empty(host.Search(connCondition.primary, 1, 3));
                    Assert.Empty(host.Search(connCondition.secondary, 12345678, 12345678));
                    // only the search dialogs came up: no message, no error
                    Assert.NotEmpty(host.Dialogs);
                    Assert.All(host.Dialogs, d => Assert.StartsWith("SearchProgress", d));
                });
            }
        }

        [Fact]
        public void SearchWithoutALineEndsWithTheConnectionError()
        {
            // The environment variable points COM9 at a path that does not exist. The finally
            // block removes it again, so later tests see the normal setting.
            Environment.SetEnvironmentVariable("MBUSRACLIB_COM9", "/nonexistent/com9");
            try
            {
                Host.Run(() =>
                {
                    // No MeterLine is built here, and Run is given the limit 30000.
                    Host host = new Host(null);
                    Assert.Empty(host.Search(connCondition.complete, 254, 254));
                    // The search returns an empty list, and the last dialog must be the program's
                    // error message.
                    Assert.Equal("MessageBoxForm: " + ResourceFormatter.CreateInstance().getString("error"), host.Dialogs.Last());
                }, 30000);
            }
            finally { Environment.SetEnvironmentVariable("MBUSRACLIB_COM9", null); }
        }
    }
}
