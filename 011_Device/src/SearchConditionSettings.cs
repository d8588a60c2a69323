/*
 * Serializable set of search options whose numeric setters clamp values through checkRange.
 * Primary addresses are held to 0 to 250 and eight-digit secondary addresses to 0 to 99999999. The
 * default upper values, together with lower values of 0, cover each whole range.
 */
using System;

namespace Device
{
    [Serializable]
    public class SearchConditionSettings
    {
        #region fields

        private int _intConnectionType;
        private bool _bolSingleDevice = true;
        private bool _bolAllDevices;
        private int _intSinglePrimary;
        private int _intPrimaryLowerValue;
        private int _intPrimaryUpperValue = 250;
        private int _intSingleSecondary;
        private int _intSecondaryLowerValue;
        /// <summary>
        /// 0 and 99999999 form the full-range pair that SecondarySearch in COMDevices checks for.
        /// </summary>
        private int _intSecondaryUpperValue = 99999999;

        #endregion

        #region properties

        public int ConnectionType
        {
            get { return _intConnectionType; }
            set { _intConnectionType = value; }
        }

        public bool SingleDevice
        {
            get { return _bolSingleDevice; }
            set { _bolSingleDevice = value; }
        }

        /// <summary>
        /// DeviceRange reads and writes _bolAllDevices; neither this setter nor SingleDevice's
        /// changes the other flag.
        /// </summary>
        public bool DeviceRange
        {
            get { return _bolAllDevices; }
            set { _bolAllDevices = value; }
        }

        public int SinglePrimary
        {
            get { return _intSinglePrimary; }
            set { _intSinglePrimary = checkRange(value, 0, 250); }
        }

        public int PrimaryLowerValue
        {
            get { return _intPrimaryLowerValue; }
            set { _intPrimaryLowerValue = checkRange(value, 0, 250); }
        }

        public int PrimaryUpperValue
        {
            get { return _intPrimaryUpperValue; }
            set { _intPrimaryUpperValue = checkRange(value, 0, 250); }
        }

        public int SingleSecondary
        {
            get { return _intSingleSecondary; }
            set { _intSingleSecondary = checkRange(value, 0, 99999999); }
        }

        public int SecondaryLowerValue
        {
            get { return _intSecondaryLowerValue; }
            set { _intSecondaryLowerValue = checkRange(value, 0, 99999999); }
        }

        public int SecondaryUpperValue
        {
            get { return _intSecondaryUpperValue; }
            set { _intSecondaryUpperValue = checkRange(value, 0, 99999999); }
        }
        #endregion

        #region functions

        /// <summary>
        /// Clamps without throwing: with bounds 0 and 250, 300 becomes 250 and -5 becomes 0. Lower
        /// and upper values are clamped separately, so nothing here keeps a lower value below its
        /// upper one.
        /// </summary>
        private int checkRange(int intValueToCheck, int intLowerValue, int intUpperValue)
        {
            int intResult = intValueToCheck;
            if (intValueToCheck < intLowerValue)
            {
                intResult = intLowerValue;
            }
            if (intValueToCheck > intUpperValue)
            {
                intResult = intUpperValue;
            }
            return intResult;
        }
        #endregion
    }
}
