/*
 * Declares delegate signatures for reporting device errors and parameterless progress ticks.
 */
using System.IO.Ports;
using System.Windows.Forms;
using System.Resources;
using Progress;

namespace VelnefenMB
{
    #region delegates
    public delegate void DeviceError(CommError e);
    public delegate void ProgressTickEvent();
    #endregion
}
