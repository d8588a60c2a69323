/*
 * Holds one device's name, primary and secondary address, manufacturer code, a one-byte version
 * and its data-point list. Two instances count as equal when both addresses and the manufacturer
 * code match, while the default sort order uses only the name. The static comparison delegates
 * give other sort keys for methods such as List.Sort.
 */
using System;
using System.Collections.Generic;

namespace Device
{
	[Serializable()]
	public class DeviceData : IComparable<DeviceData>
	{
        #region Konstruktor
        public DeviceData() { }
        #endregion

        #region Attribute
        /// <summary>
        /// Starts empty rather than null, so name comparisons on a new instance do not fail.
        /// </summary>
        private string _strDeviceName = "";
		private int _intPrimaryAddress;
        private int _intSecondaryAddress;
        private string _strManufacturerCode = "AMT";
        private byte _btyVersion;
        /// <summary>
        /// The constructor does not create this list, so DataPointList stays null until one is
        /// assigned.
        /// </summary>
        private List<DataPoint> _arlDataPointList; 
        #endregion

        #region Eigenschaften

        public string DeviceName
        {   
            get { return _strDeviceName; }
            set { _strDeviceName = value; }
        }

        public int PrimaryAddress
        {
            get { return _intPrimaryAddress; }
            set { _intPrimaryAddress = value; }
        }

        public int SecondaryAddress
        {
            get { return _intSecondaryAddress; }
            set { _intSecondaryAddress = value; }
        }

        public string ManufacturerCode
        {
            get { return _strManufacturerCode; }
            set { _strManufacturerCode = value; }
        }

        public string Version
        {
            // The byte is returned as two uppercase hex digits, e.g. 10 gives "0A"; the setter
            // parses hex, so "1F" stores 31, and non-hex text makes int.Parse throw.
            get { return _btyVersion.ToString("X2"); }
            set { _btyVersion = (byte)int.Parse(value, System.Globalization.NumberStyles.HexNumber); }
        }

        public List<DataPoint> DataPointList
        {
            get { return _arlDataPointList; }
            set { _arlDataPointList = value; }
        }
        #endregion

        #region Methoden
        /// <summary>
        /// Name, version and data points are ignored here. A null or non-DeviceData argument throws
        /// inside the try, and the empty catch turns that into false.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool blnRet = false;
            try
            {
                DeviceData ddtDevice;
                ddtDevice = (DeviceData)obj;

                if (_intPrimaryAddress == ddtDevice.PrimaryAddress && _intSecondaryAddress == ddtDevice.SecondaryAddress && _strManufacturerCode == ddtDevice.ManufacturerCode )
                {
                    blnRet = true;
                }
            }
            catch (Exception)
            {}                

            return blnRet;
        } 
        #endregion

        #region Compare
        /// <summary>
        /// NameComparison sorts the same way as CompareTo below.
        /// </summary>
        public static Comparison<DeviceData> NameComparison = delegate(DeviceData ddtDevice1,DeviceData ddtDevice2){
			return ddtDevice1.DeviceName.CompareTo(ddtDevice2.DeviceName);
		};

		public static Comparison<DeviceData> PrimaryAddressComparison = delegate(DeviceData ddtDevice1,DeviceData ddtDevice2){
			return ddtDevice1.PrimaryAddress.CompareTo(ddtDevice2.PrimaryAddress);
		};
		public static Comparison<DeviceData> SecondaryAddressComparison = delegate(DeviceData ddtDevice1,DeviceData ddtDevice2){
			return ddtDevice1.SecondaryAddress.CompareTo(ddtDevice2.SecondaryAddress);
		};

        /// <summary>
        /// The default order is by name, so two devices that Equals treats as equal can still sort
        /// apart.
        /// </summary>
        public int CompareTo(DeviceData dvdDevice)
        {
            return DeviceName.CompareTo(dvdDevice.DeviceName);
        }

        #endregion
    }
}
