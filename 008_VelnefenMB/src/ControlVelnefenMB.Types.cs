/*
 * Declares helper types for the ControlVelnefenMB plugin control: a shared resource manager, a
 * label/object pair for list entries, a tab-page enum and a struct grouping initialization
 * settings. A separate event-argument class carries a communication error's data, number and
 * description. None of these types depend on each other.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using PluginInterface;
using Progress;

namespace VelnefenMB
{
    public partial class ControlVelnefenMB : PluginControl
    {
        /// <summary>
        /// The resource base name is the executing assembly's simple name plus ".Text", looked up
        /// in that same assembly; being static, one instance serves every control.
        /// </summary>
        static ResourceManager s_ResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".Text", Assembly.GetExecutingAssembly());

        private class DataItem {
            private string m_Label;
            private object m_Data;

            public DataItem(string s, object o) {
                Label = s;
                Data = o;
            }

            public string Label {
                get { return m_Label; }
                set { m_Label = value; }
            }
            public object Data {
                get { return m_Data; }
                set { m_Data = value; }
            }
            /// <summary>
            /// List controls that display items through ToString show only the label, while Data
            /// keeps the attached object.
            /// </summary>
            public override string ToString() {
                return Label;
            }
        }
		
        public enum EnumTabPage :
        int
        {
            /// <summary>
            /// Keine sits at -1, outside the zero-based run; Parameter is 0 and each later member
            /// adds one, so Debug is 10.
            /// </summary>
            Keine = -1,
            Parameter,
            Geraet,
            Karten,
            Aufzeichnung,
            Service,
            ReqUD2,
            Export,
            Cmd,
            Backup,
            Fehler,
            Debug
        }

        struct InitializeData
        {
            public int category;
            public int type;
            public string COMPort;
            public int COMSpeed;
            public int intTimeoutOffset;
            public int Primary;
            public int Secondary;
            public string variant;
            public string manufacturer;
        }
    }

    public class CommError : System.EventArgs
    {
        private string m_MBusData;
        private int m_Number;
        private string m_Description;
	
        public CommError()
        {
            // Empty strings and zero instead of null let handlers read every property without null
            // checks.
            m_MBusData = "";
            m_Number = 0;
            m_Description = "";
        }
	
        public CommError(string data, int number, string description)
        {
            m_MBusData = data;
            m_Number = number;
            m_Description = description;
        }

        /// <summary>
        /// The properties are read-only, so an error's values are fixed once it is constructed.
        /// </summary>
        public string MBusData
        {
            get
            {
                return m_MBusData;
            }
        }
		
        public int Number
        {
            get
            {
                return m_Number;
            }
        }
		
        public string Description
        {
            get
            {
                return m_Description;
            }
        }
    }
}
