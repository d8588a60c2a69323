using System;


namespace PluginInterface
{
    /// <summary>
    /// Attribute class that houses all the attributes of the meter.
    /// </summary>
    /// <remarks>This attribute must be instantiated for every plug-in dll.</remarks>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false, Inherited=true)]
    public class MeterAttribute : Attribute
    {
        #region Variables
        /// <summary>
        /// Fields are set only in the constructor and have no setters, so the attribute's data
        /// cannot change after it is built.
        /// </summary>
        private string _strDeviceName;
        private string _strDeviceDescription;
        private string _strManufacturerCode;
        private string _strVersionByte;
        #endregion Variables

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="DeviceName">Name of the meter/device</param>
        /// <param name="DeviceDescription">Description of the meter/device</param>
        public MeterAttribute(string DeviceName, string DeviceDescription, string ManufacturerCode, string VersionByte)
        {
            // Values are stored as given; null or empty strings are accepted and returned
            // unchanged by the getters.
            _strDeviceName = DeviceName;
            _strDeviceDescription = DeviceDescription;
            _strManufacturerCode = ManufacturerCode;
            _strVersionByte = VersionByte;
        }

        /// <summary>
        /// Obtain the name of the meter as specified in the attribute.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return _strDeviceName;
            }
        }

        /// <summary>
        /// Obtain the description of the meter as specified in the attribute.
        /// </summary>
        public string DeviceDescription
        {
            get
            {
                return _strDeviceDescription;
            }
        }

        /// <summary>
        /// This is the manufacturercode according to IEC 62056-21 7.6 Figure 14
        /// </summary>
        public string Manufacturercode
        {
            get
            {
                return _strManufacturerCode;
            }
        }

        /// <summary>
        /// Returned exactly as passed to the constructor, with no parsing or length check, so a
        /// plug-in may give one or more characters here.
        /// </summary>
        public string Versionbytes
        {
            get
            {
                return _strVersionByte;
            }
        }


    }
}
