/*
 * Sets out the operations a device driver offers. The two searches run under a BackgroundWorker
 * and scan between a lower and an upper value over a COM port, baud rate and timeout offset. Each
 * setter addresses one device by primary address and reports success as a bool.
 */
using System;
using System.ComponentModel;

namespace Device
{
    public interface IDevice
	{
        void PrimarySearch(BackgroundWorker bgwWorker, DoWorkEventArgs e, int intComPort, int intBaudrate, int intTimeoutOffset, int intLowerValue, int intUpperValue);

        void SecondarySearch(BackgroundWorker bgwWorker, DoWorkEventArgs e, int intComPort, int intBaudrate, int intTimeoutOffset, int intLowerValue, int intUpperValue);

        bool setDate(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress, DateTime dttDate);

        bool setBillingDate(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress, int intBillingDateNumber, DateTime dttDate);

        bool setBaudrate(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress, int intNewBaudrate);

        bool appReset(int intComPort, int intBaudrate, int intTimeoutOffset, int intPrimaryAddress);
	}
}
