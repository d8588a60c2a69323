using System;
using System.Windows.Forms;
using TalteToLanguage;

namespace DataExportCSV
{
    /// <summary>
    /// Eingabeauswertung als CSV Datei
    /// </summary>
    public partial class DataExportCSV : System.Windows.Forms.UserControl
    {
        public DataExportCSV()
        {
            //Form initialisieren
            this.InitializeComponent();
		    ResourceFormatter rS = ResourceFormatter.CreateInstance();
		    lblSeparator.Text = rS.getString("separator");
		    // Selecting index 0 (";") gives Separator a value even if the user never touches the
		    // combo box.
		    cmbSeparator.SelectedIndex = 0;
        }

        #region Propertys

        /// <summary>
        /// liefert das eingegebene Trennzeichen zurück
        /// </summary>
        public string Separator
        {
            get { return getSeparator(); }
        }

        /// <summary>
        /// Trennzeichen aus der Combobox auslesen. Wenn im Textttfeld "TAB" steht, soll '\t'zurückgegeben werden.
        /// </summary>
        /// <returns>Trennzeichen</returns>
        private string getSeparator()
        {
            string strReturn = ";";
            // Upper-casing lets a typed "tab" or "Tab" match the TAB entry too.
            string strComboSelect = cmbSeparator.Text.ToUpper();

            switch (strComboSelect)
            {
                case "TAB":
                    strReturn = "\t";
                    break;
                // Any other text, such as a typed character, is used unchanged as the separator,
                // so it may be longer than one character.
                default:
                    //nicht vordefierniert, aus Combobox auslesen
                    strReturn = cmbSeparator.Text;
                    break;
            }

            return strReturn;
        }

        #endregion

    }
}
