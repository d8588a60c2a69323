// Broadcast > Date, Billing date, Baud rate, App reset through DeviceManager / COMDevices to address 255.
using System;
using System.Collections.Generic;
using System.Linq;
using Device;
using MBusRacLib;
using TestShared;
using Xunit;

namespace MBus.Tests
{
    public class BroadcastTests
    {
        /// <summary>
        /// Clears the device list first, because a search adds to what earlier searches found. It
        /// then reads meters 1 and 2 again by primary address, so each test sees their state after
        /// the broadcast.
        /// </summary>
        static List<DeviceData> ReadBack(Host host)
        {
            host.List.Devices.Clear();
            return host.Search(connCondition.primary, 1, 2);
        }

        [Fact]
        public void BroadcastDateSetsTheMeterClocks()
        {
            using (MeterLine line = Host.Line(null, 1, 2))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    // Address 255 sends to every meter on the line at once, so both meters must
                    // show the new clock.
                    host.Watch(() => host.Manager.setDate(255, new DateTime(2020, 2, 1, 12, 30, 0)));
                    List<DeviceData> found = ReadBack(host);
                    Assert.Equal(2, found.Count);
                    // the meter clocks run on from the date set
                    Assert.All(found, d => Assert.StartsWith("01.02.2020 12:3", Host.Point(d, "Date and time").Value));
                    // Apart from the search progress window, no dialog such as an error message
                    // may have appeared.
                    Assert.Empty(host.Dialogs.Where(x => !x.StartsWith("SearchProgress")));
                });
            }
        }

        [Fact]
        public void BroadcastBillingDatesSetTheNextBillingDates()
        {
            using (MeterLine line = Host.Line(null, 1, 2))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    // Storages 1 and 2 each get their own date, and they come back in that order
                    // as the two "Date future value storage" points.
                    host.Watch(() => host.Manager.setBillingDate(255, 1, new DateTime(2021, 3, 15)));
                    host.Watch(() => host.Manager.setBillingDate(255, 2, new DateTime(2021, 9, 16)));
                    foreach (DeviceData d in ReadBack(host))
                    {
                        Assert.Equal(new[] { "15.03.2021", "16.09.2021" }, d.DataPointList.Where(p => p.Name.Trim() == "Date future value storage").Select(p => p.Value));
                        // "Date storage" still reads 31.12.2025 after both broadcasts.
                        Assert.Equal("31.12.2025", Host.Point(d, "Date storage").Value);
                    }
                });
            }
        }

        [Fact]
        public void BroadcastBaudRateSwitchesTheMeters()
        {
            using (MeterLine line = Host.Line(null, 1, 2))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    host.Watch(() => host.Manager.setBaudrate(255, 9600));
                    // Every meter found reports 9600 in its "Baud rate" point after the switch.
                    Assert.All(ReadBack(host), d => Assert.Equal("9600", Host.Point(d, "Baud rate").Value));
                });
            }
        }

        [Fact]
        public void BroadcastAppResetEndsAReadoutSelection()
        {
            using (MeterLine line = Host.Line(null, 1, 2))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line);
                    // a readout selection (DIF 08, VIF 13: the volume) left in the meters, e.g. by a plug-in
                    MBusRacDCOMClass rac = new MBusRacDCOMClass();
                    // The selection is sent directly through the M-Bus library at 2400 baud,
                    // outside the DeviceManager. The port is closed again so the host can open it
                    // for the readback.
                    rac.APPInitCom(line.ComPort, 2400);
                    rac.APPSNDUDHex(255, "510813");
                    rac.COMClose();
                    // Before the reset each meter answers with the volume alone; after appReset
                    // the full record set, more than five points, comes back.
                    Assert.All(ReadBack(host), d => Assert.Equal(new[] { "Volume" }, d.DataPointList.Select(p => p.Name.Trim())));
                    host.Watch(() => host.Manager.appReset(255));
                    Assert.All(ReadBack(host), d => Assert.True(d.DataPointList.Count > 5));
                });
            }
        }
    }
}
