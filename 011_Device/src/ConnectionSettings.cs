using System;

namespace Device
{
    /// <summary>
    /// Persisted by DeviceManager with XmlSerializer, which needs this public parameterless
    /// constructor and the public read/write properties.
    /// </summary>
    [Serializable()]
    public class ConnectionSettings
	{
		private int _intConnectionCategory;
		private int _intComPort;
		private int _intBaudrate;
		private int _intTimeoutOffset;

        /// <summary>
        /// Gets or sets connection category.
        /// </summary>
        public int ConnectionCategory
        {
            get { return _intConnectionCategory; }
            set { _intConnectionCategory = value; }
        }

        /// <summary>
        /// Gets or sets COM-port.
        /// </summary>
        public int ComPort
        {
            get { return _intComPort; }
            set { _intComPort = value; }
        }

        /// <summary>
        /// Gets or sets baudrate.
        /// </summary>
        public int Baudrate
        {
            get { return _intBaudrate; }
            set { _intBaudrate = value; }
        }

        /// <summary>
        /// Gets or sets timeout offset.
        /// </summary>
        public int TimeoutOffset
        {
            get { return _intTimeoutOffset; }
            set { _intTimeoutOffset = value; }
        }

		
		/// <summary>
		/// Konstruktor
		/// </summary>
		public ConnectionSettings()
		{
			// These defaults apply when no settings file exists or it fails to load. Values
			// missing from a file also keep them, because the serializer runs this constructor
			// first.
			this._intConnectionCategory = (int)connCategory.catCOMDevices;
			this._intComPort = 1;
			this._intBaudrate = 2400;
			this._intTimeoutOffset = 50;
		}
	}
}
