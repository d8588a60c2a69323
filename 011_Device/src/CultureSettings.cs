/*
 * Holds a culture name in a serializable class with sequential layout; the name starts as "en-US"
 * and the setter stores any value unchecked.
 */
namespace Device
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=4), Serializable]
    public class CultureSettings
    {
        private string _strCultureName = "en-US";

        public string Name
        {
            get
            {
                return this._strCultureName;
            }
            set
            {
                this._strCultureName = value;
            }
        }
    }
}
