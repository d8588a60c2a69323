using System.Windows.Forms;

namespace PluginInterface
{
    /// <summary>
    /// Base class of a plug-in's user interface: a UserControl that is itself the IPlugin the
    /// host loads. Derived controls override connect/disconnect/cultureChanged/Initialize.
    /// </summary>
    public class PluginControl : UserControl, IPlugin
    {
        private IPluginHost m_Host;
        private bool m_UseFIFO;

        public IPluginHost Host
        {
            get { return m_Host; }
            set { m_Host = value; }
        }

        public UserControl MainInterface
        {
            get { return this; }
        }

        /// <summary>
        /// Whether the serial port's FIFO buffer is used when the plug-in opens its port.
        /// </summary>
        public bool UseFIFO
        {
            get { return m_UseFIFO; }
            set { m_UseFIFO = value; }
        }

        public virtual void Initialize(int intConnectionCategory, int intConnectionType, string strDeviceName, int intBaudRate,
                                       int intTimeoutOffset, int intPrimaryAddress, int intSecondaryAddress, string strVersionByte, string strManufacturer)
        {
        }

        public virtual void cultureChanged()
        {
        }

        public virtual void disconnect()
        {
        }

        public virtual void connect()
        {
        }
    }
}
