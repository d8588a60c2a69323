/*
 * Callback types for cancelling a search, passing a path, and reporting an index change.
 */
namespace Device
{
    public delegate void CancelSearchHandle();
    public delegate void DeviceListHandle(string strPath);
    public delegate void DeviceChangedHandle(int intIndex);
}
