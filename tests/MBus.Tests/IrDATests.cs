// Search and broadcasts over the IrDA line (IrDADevices -> IrDASearch stand-in -> the meters).
using System;
using System.Collections.Generic;
using System.Linq;
using CyteLor;
using Device;
using TestShared;
using Xunit;

namespace MBus.Tests
{
    public class IrDATests
    {
        /// <summary>
        /// Connection category numbers for the IrDA head and the wired COM line. The tests switch
        /// ConnectionSettings.ConnectionCategory between them, acting over one and checking over
        /// the other.
        /// </summary>
        const int IrDA = (int)connCategory.catIrDADevices, COM = (int)connCategory.catCOMDevices;

        [Fact]
        public void IrDASearchFindsTheMeterInFrontOfTheHeadInEachMode()
        {
            // The first argument lists the meters in front of the IrDA head, here only meter 1,
            // while meters 1 and 2 both sit on the line.
            using (MeterLine line = Host.Line(new[] { 1 }, 1, 2))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line, IrDA);
                    // A primary search over 0 to 3 still yields only meter 1, the one the head
                    // sees.
                    DeviceData d = Assert.Single(host.Search(connCondition.primary, 0, 3));
                    Assert.Equal(new object[] { 1, 12345678, "AMT", "15", "AMT water" }, new object[] { d.PrimaryAddress, d.SecondaryAddress, d.ManufacturerCode, d.Version, d.DeviceName });
                    Assert.Equal("123456", Host.Point(d, "Volume").Value);
                    foreach (connCondition mode in new[] { connCondition.secondary, connCondition.complete })
                    {
                        host.List.Devices.Clear();
                        // 254 to 254 is the point-to-point range. Clearing the list before each
                        // mode keeps the earlier result from being counted again.
                        d = Assert.Single(host.Search(mode, 254, 254));
                        Assert.Equal(new object[] { 1, 12345678, "123456" }, new object[] { d.PrimaryAddress, d.SecondaryAddress, Host.Point(d, "Volume").Value });
                    }
                });
            }
        }

        [Fact]
        public void IrDABroadcastsReachTheOneMeter()
        {
            using (MeterLine line = Host.Line(new[] { 1 }, 1, 2))
            {
                Host.Run(() =>
                {
                    Host host = new Host(line, IrDA);
                    host.Watch(() => host.Manager.setDate(255, new DateTime(2020, 2, 1, 12, 30, 0)));
                    host.Watch(() => host.Manager.setBillingDate(255, 2, new DateTime(2021, 9, 16)));
                    host.Watch(() => host.Manager.setBaudrate(255, 9600));
                    // No dialog at all appears: with exactly one meter in front of the head, all
                    // three broadcasts go through without a message.
                    Assert.Empty(host.Dialogs);
                    // read back over the COM line: only the meter in front of the IrDA head changed
                    host.Manager.ConnectionSettings.ConnectionCategory = COM;
                    List<DeviceData> found = host.Search(connCondition.primary, 1, 2);
                    Assert.StartsWith("01.02.2020 12:3", Host.Point(found[0], "Date and time").Value);
                    // Both future storages appear; Last picks storage 2, the one set here.
                    Assert.Equal("16.09.2021", found[0].DataPointList.Where(p => p.Name.Trim() == "Date future value storage").Last().Value);
                    Assert.Equal("9600", Host.Point(found[0], "Baud rate").Value);
                    // Meter 2 kept its 2400 baud and its old clock, so the IrDA broadcasts did not
                    // reach the line as a whole.
                    Assert.Equal("2400", Host.Point(found[1], "Baud rate").Value);
                    Assert.DoesNotContain("01.02.2020", Host.Point(found[1], "Date and time").Value);
                    // a readout selection (the volume) in both meters; the app reset over IrDA ends it in the one there
                    MBusRacLib.MBusRacDCOMClass rac = new MBusRacLib.MBusRacDCOMClass();
                    rac.APPInitCom(line.ComPort, 2400);
                    rac.APPSNDUDHex(255, "510813");
                    rac.COMClose();
                    // The category is switched to IrDA only around appReset, then back to COM for
                    // the readback.
                    host.Manager.ConnectionSettings.ConnectionCategory = IrDA;
                    host.Watch(() => host.Manager.appReset(255));
                    host.Manager.ConnectionSettings.ConnectionCategory = COM;
                    host.List.Devices.Clear();
                    found = host.Search(connCondition.primary, 1, 2);
                    // Meter 1, whose selection was reset, returns seven points; meter 2 still
                    // holds the selection and returns only the volume point.
                    Assert.Equal(new[] { 7, 1 }, found.Select(x => x.DataPointList.Count));
                });
            }
        }

        [Fact]
        public void IrDABroadcastNeedsExactlyOneDevice()
        {
            // two meters in front of the IrDA head, then none: each time the program's message and nothing sent
            foreach (int[] irda in new[] { new[] { 1, 2 }, new int[0] })
            {
                // A fresh line is built for each case, so the log checked below holds only this
                // run's traffic.
                using (MeterLine line = Host.Line(irda, 1, 2))
                {
                    Host.Run(() =>
                    {
                        Host host = new Host(line, IrDA);
                        host.Watch(() => host.Manager.setDate(255, new DateTime(2020, 2, 1, 12, 30, 0)));
                        // The error text from ResourceFormatter must be the only dialog, whether
                        // two meters or none face the head.
                        Assert.Equal(new[] { "MessageBoxForm: " + ResourceFormatter.CreateInstance().getString("error") }, host.Dialogs);
                        // The log must not contain the date-setting user data, so the refusal
                        // comes before anything is sent.
                        Assert.DoesNotContain("51046D", line.Log);
                    });
                }
            }
        }
    }
}
