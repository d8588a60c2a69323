/*
 * Holds company, address, city, country, an ID and an authorization number as a serializable
 * object, with each value exposed through a plain get/set property that applies no checks.
 */
using System;

namespace PluginInterface
{
    /// <summary>
    /// Marked serializable so the runtime's formatters can persist the private fields directly,
    /// which means renaming a field changes the serialized form.
    /// </summary>
    [Serializable]
    public class AppINI
    {
        private string _strCompany;
        private string _strAddress;
        private string _strCity;
        private string _strCountry;
        private int _intID;
        private int _intAuthorization;

        /// <summary>
        /// Every string starts empty and both numbers start at zero, so a new instance returns no
        /// null until a setter stores one.
        /// </summary>
        public AppINI()
        {
            _strCompany = "";
            _strAddress = "";
            _strCity = "";
            _strCountry = "";
            _intID = 0;
            _intAuthorization = 0;
        }

        public string Company
        {
            get { return _strCompany; }
            set { _strCompany = value; }
        }

        public string Address
        {
            get { return _strAddress; }
            set { _strAddress = value; }
        }

        public string City
        {
            get { return _strCity; }
            set { _strCity = value; }
        }

        public string Country
        {
            get { return _strCountry; }
            set { _strCountry = value; }
        }

        public int ID
        {
            get { return _intID; }
            set { _intID = value; }
        }

        public int Authorization
        {
            get { return _intAuthorization; }
            set { _intAuthorization = value; }
        }        
    }
}
