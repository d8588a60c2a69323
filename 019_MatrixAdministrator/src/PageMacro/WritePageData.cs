/*
 * One page write of a macro, made of channel, row, column and a data string, mapped for
 * XmlSerializer. Channel, row and column become XML attributes and the string becomes the element
 * text.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace PageMacro
{
    [Serializable]
    public class WritePageData
    {
        private int _intChannel;
        private int _intRow;
        private int _intColumn;
        private string _strMBusDataString;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; a field missing from the XML
        /// keeps its -1 or empty default.
        /// </summary>
        public WritePageData()
        {
            _intChannel = -1;
            _intRow = -1;
            _intColumn = -1;
            _strMBusDataString = "";
        }

        /// <summary>
        /// The arguments take row before column, unlike LLWrite, which takes column before row.
        /// </summary>
        public WritePageData(int Channel, int Row, int Column, string MBusDataString)
        {
            _intChannel = Channel;
            _intRow = Row;
            _intColumn = Column;
            _strMBusDataString = MBusDataString;
        }

        [XmlAttribute("channel")]
        public int Channel
        {
            get { return _intChannel; }
            set { _intChannel = value; }
        }

        [XmlAttribute("row")]
        public int Row
        {
            get { return _intRow; }
            set { _intRow = value; }
        }

        [XmlAttribute("column")]
        public int Column
        {
            get { return _intColumn; }
            set { _intColumn = value; }
        }

        [XmlText]
        public string MBusDataString
        {
            get { return _strMBusDataString; }
            set { _strMBusDataString = value; }
        }
    }
}
