/*
 * Callback types for handing over a new device and starting a device search.
 */
namespace Device
{
    public delegate void LoadNewDeviceDriverHandle(DeviceData dvdNewDevice);
    public delegate void SearchForDevicesHandler();
}
