/*
 * Defines a plug-in that exposes a UserControl and a settable host reference, takes connection and
 * meter settings through Initialize, and offers connect, disconnect, culture-change and dispose
 * calls.
 */
using System.Windows.Forms;

namespace PluginInterface
{
    public interface IPlugin
    {
        IPluginHost Host
        {
            get;
            set;
        }

        UserControl MainInterface
        {
            get;
        }

        void Initialize(int intConnectionCategory, int intConnectionType, string strDeviceName, int intBaudRate,
                        int intTimeoutOffset, int intPrimaryAddress, int intSecondaryAddress, string strVersionByte, string strManufacturer);
        void cultureChanged();
        void disconnect();
        void connect();
        void Dispose();
    }
}
