/*
 * Immutable display name and value for a selection list. Both are set once in the constructor,
 * stored as given, nulls included, and only read afterwards.
 */
using System;

namespace aquadataPlugin
{
    /// <summary>
    /// Eintrag einer Auswahlliste: angezeigter Name und zugehöriger Wert.
    /// </summary>
    public class NameValuePair
    {
        private String _strName;
        private String _strValue;

        public NameValuePair(String strName, String strValue)
        {
            _strName = strName;
            _strValue = strValue;
        }

        public String Name
        {
            get { return _strName; }
        }

        public String Value
        {
            get { return _strValue; }
        }
    }
}
