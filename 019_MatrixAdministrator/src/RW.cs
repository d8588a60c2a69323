/*
 * Mutable record of a device's primary and secondary address, manufacturer code and version byte;
 * the setters do no checking.
 */
namespace MatrixAdministrator {
    public class RW{
        private int _intPrimaryAddress;
        private int _intSecondaryAddress;
		private string _strManufacturerCode;
        private string _strVersionByte;

        /// <summary>
        /// Callers can test for -1 to tell whether an address was ever assigned.
        /// </summary>
        public RW() {
            //write the invalid default values
            _intPrimaryAddress = -1;
            _intSecondaryAddress = -1;
            _strManufacturerCode = "";
            _strVersionByte = "";
        }
        /// <summary>
        /// No range check, so any int, negatives included, is accepted.
        /// </summary>
        public int PrimaryAddress{
            get { return _intPrimaryAddress; }
            set { _intPrimaryAddress = value; }
        }

        public int SecondaryAddress {
            get { return _intSecondaryAddress; }
            set { _intSecondaryAddress = value; }
        }

        public string ManufacturerCode {
            get { return _strManufacturerCode; }
            set { _strManufacturerCode = value; }
        }

        public string VersionByte {
            get { return _strVersionByte; }
            set { _strVersionByte = value; }
        }
    }
}
