/*
 * Collects page data as rows of strings in memory and then writes them to a text file, putting a
 * separator after every field. writeHeader, collectData and startNewGroup each append rows to the
 * shared _arlCollectedData list, and a null entry marks a group break. saveData later writes every
 * entry in order, and a null entry becomes an empty line. The separator is read from the
 * configurator control when it is used: writeHeader reads it while building the header cells, and
 * saveData reads it for each field it writes. The shown code never clears the list, so each
 * saveData call writes everything collected since construction.
 */
using System;
using System.Collections.Generic;
using MyPage;
using IData;
using System.Windows.Forms;
using TalteToLanguage;
using System.IO;

namespace DataExportCSV
{
    /// <summary>
    /// Hauptklasse des Datenexport PlugIns zur Eingabeauswertung als CSV Datei
    /// </summary>
    public class CSVDataExport : IDataExport
    {
        #region Member-Variablen

        /// <summary>
        /// Konfigurationscontrol für diesen Datenexport
        /// </summary>
        private DataExportCSV _depConfigurator = new DataExportCSV();

        /// <summary>
        /// Hier werden die gesammelten Daten gespeichert
        /// </summary>
        private List<string[]> _arlCollectedData = new List<string[]>();

        #endregion

        #region Öffentliche Methoden

        /// <summary>
        /// Der Name des Datenexports
        /// </summary>
        public string Name
        {
            // The display name is looked up under the resource key "CSV" on every get, so it
            // follows whatever resource set ResourceFormatter currently supplies.
            get { return ResourceFormatter.CreateInstance().getString("CSV"); }
        }

        /// <summary>
        /// Das Konfigurationscontrol für diesen Datenexport
        /// </summary>
        public UserControl ConfiguratorControl
        {
            // Returns the same control instance that writeHeader and saveData read the separator
            // from, so a change made in this control affects both the header text and the written
            // file.
            get { return _depConfigurator; }
        }

        /// <summary>
        /// übernimmt den Kopfsatz in die gesammelten Daten
        /// </summary>
        public void writeHeader(List<IPage> cmpHeaderData)
        {
            //Header aus der Auswertung
            string[] strHeader = new string[cmpHeaderData.Count];

            // Builds one header cell per page, passing the current separator so that a page can
            // put several separated column titles into its single cell.
            for (int i = 0; i < cmpHeaderData.Count; i++)
            {
                // A page whose header fails does not stop the loop; its cell holds the exception
                // text instead, so the header still has one cell per page.
                try
                {
                    strHeader[i] = cmpHeaderData[i].getHeader(_depConfigurator.Separator);
                }
                catch (Exception exc)
                {
                    strHeader[i] = exc.ToString();
                }
            }

            // The header row is followed by a null group marker, which saveData writes as an empty
            // line between the header and the first data rows.
            _arlCollectedData.Add(strHeader);
            startNewGroup();
        }

        /// <summary>
        /// sammelt die daten für einen Datensatz (exportiert ein einzelnes Seitenobjekt)
        /// </summary>
        public void collectData(IPage cmpGetDataFromPage)
        {
            // A null page throws here, before the try block, so it does not become an error row.
            Type enumPageType = cmpGetDataFromPage.GetType();

            try
            {
                // The runtime type must match exactly; an instance of a subclass of any of these
                // types matches no branch and adds no row.
                if (enumPageType == typeof(NoPage))
                {
                    getCNoPageData((NoPage)cmpGetDataFromPage);
                }
                else if (enumPageType == typeof(InfoPage))
                {
                    getCInfoPageData((InfoPage)cmpGetDataFromPage);
                }
                else if (enumPageType == typeof(TextPage))
                {
                    getCTextPageData((TextPage)cmpGetDataFromPage);
                }
                else if (enumPageType == typeof(IndexPage))
                {
                    getCIndexPageData((IndexPage)cmpGetDataFromPage);
                }
                else if (enumPageType == typeof(MeterPage))
                {
                    getCMeterPageData((MeterPage)cmpGetDataFromPage);
                }
                else if (enumPageType == typeof(DatePage))
                {
                    getCDatePageData((DatePage)cmpGetDataFromPage);
                }
                else if (enumPageType == typeof(FloatPage))
                {
                    getCFloatPageData((FloatPage)cmpGetDataFromPage);
                }
                else if (enumPageType == typeof(ListPage))
                {
                    getCListPageData((ListPage)cmpGetDataFromPage);
                }
                else if (enumPageType == typeof(DoubleListPage))
                {
                    getCDoubleListPageData((DoubleListPage)cmpGetDataFromPage);
                }
                else if (enumPageType == typeof(NumberPage))
                {
                    getCNumberPageData((NumberPage)cmpGetDataFromPage);
                }
                else if (enumPageType == typeof(LinkPage))
                {
                    // LinkPage is dispatched like the others, but its handler adds nothing.
                    getCLinkPageData((LinkPage)cmpGetDataFromPage);
                }
            }
            catch (Exception exc)
            {
                // Any exception thrown while reading a page is wrapped in a new NoPage, which
                // getCNoPageData turns into a row with five empty cells and the exception text in
                // the sixth.
                NoPage newNoPage = new NoPage();
                newNoPage.Exception = exc;
                getCNoPageData(newNoPage);
            }
        }

        /// <summary>
        /// beginnt eine neue Gruppe
        /// </summary>
        public void startNewGroup()
        {
            // A null entry has no fields, so saveData writes only a line break for it, which gives
            // a blank line in the file.
            _arlCollectedData.Add(null);
        }

        /// <summary>
        /// speichert die gesammelten Daten in einer Datei
        /// </summary>
        public void saveData(string strPathAndFileName)
        {
            FileStream fs = null;
            StreamWriter sw = null;

            try
            {
                //dem Pfad und Dateinamen ggf. die Erweiterung CSV anhängen
                string strExt = Path.GetExtension(strPathAndFileName);
                // Path.GetExtension returns an empty string when there is no extension, so
                // "report" becomes "report.csv", while "report.txt" is kept unchanged.
                if (strExt == null || strExt == "")
                {
                    strPathAndFileName = strPathAndFileName + ".csv";
                }

                // FileMode.Create overwrites an existing file of the same name.
                fs = File.Open(strPathAndFileName, FileMode.Create);
                // Encoding.Default decides the byte encoding, so the code page of the file depends
                // on the runtime and the system.
                sw = new StreamWriter(fs, System.Text.Encoding.Default);

                //alle sammelten Datensätze durchlaufen
                foreach (string[] strRecord in _arlCollectedData)
                {
                    // Null entries are the group markers added by startNewGroup and writeHeader.
                    if (strRecord != null)
                    {
                        foreach (string strData in strRecord)
                        {
                            // The separator follows every field, including the last one, so the
                            // fields "A" and "B" with ";" are written as "A;B;". A null field is
                            // written as the separator alone, because concatenating null with a
                            // string yields just that string.
                            sw.Write(strData + _depConfigurator.Separator);
                        }

                        // Each row ends with CRLF whatever the platform.
                        sw.Write("\r\n");
                    }
                    else
                    {
                        sw.Write("\r\n");
                    }
                } //Records

                // The writer is flushed before the stream so that its buffered text reaches the
                // stream before the stream itself is flushed.
                sw.Flush();
                fs.Flush();
            }
            catch (Exception exc)
            {
                // The exception goes to the caller, after the finally block has closed the writer
                // and the stream.
                throw exc;
            }
            finally
            {
                // The finally block runs on success and on failure so that the file handle is
                // released. The writer is closed first because it still holds the stream.
                if (sw != null) sw.Close();
                if (fs != null) fs.Close();
            }
        } //Methode

        #endregion

        #region Private Methoden

        /// <summary>
        /// Exportiert das NoPage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCNoPageData(NoPage cmpGetDataFromPage)
        {
            // A NoPage without an exception adds nothing. With an exception it adds a six-column
            // row, so error rows line up with the normal rows.
            if (cmpGetDataFromPage.Exception != null)
            {
                string[] strRecord = new string[6];
                strRecord[0] = "";
                strRecord[1] = "";
                strRecord[2] = "";
                strRecord[3] = "";
                strRecord[4] = "";
                // The sixth column holds the full exception text, including its stack trace.
                strRecord[5] = cmpGetDataFromPage.Exception.ToString();
                _arlCollectedData.Add(strRecord);
            }
        }

        /// <summary>
        /// Exportiert das InfoPage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCInfoPageData(InfoPage cmpGetDataFromPage)
        {
            // An InfoPage adds only its identifier. The other five cells are empty so that the row
            // keeps the same six columns as every data row.
            string[] strRecord = new string[6];
            strRecord[0] = cmpGetDataFromPage.Identifier;
            strRecord[1] = "";
            strRecord[2] = "";
            strRecord[3] = "";
            strRecord[4] = "";
            strRecord[5] = "";
            _arlCollectedData.Add(strRecord);
        }

        /// <summary>
        /// Exportiert das TextPage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCTextPageData(TextPage cmpGetDataFromPage)
        {
            string[] strRecord = new string[6];
            strRecord[0] = cmpGetDataFromPage.Identifier;
            strRecord[1] = cmpGetDataFromPage.AssistanceText;

            // A count of 1 or 2 fills columns three and four. Any other count leaves both cells
            // null, and saveData then writes each of them as an empty field.
            switch (cmpGetDataFromPage.IntNumberOfTexts)
            {
                case 1:
                    strRecord[2] = cmpGetDataFromPage.Text[0];
                    strRecord[3] = "";
                    break;
                case 2:
                    strRecord[2] = cmpGetDataFromPage.Text[0];
                    strRecord[3] = cmpGetDataFromPage.Text[1];
                    break;
            }

            strRecord[4] = "";
            strRecord[5] = "";
            _arlCollectedData.Add(strRecord);
        }

        /// <summary>
        /// Exportiert das IndexPage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCIndexPageData(IndexPage cmpGetDataFromPage)
        {
            string[] strRecord = new string[6];
            strRecord[0] = cmpGetDataFromPage.Identifier;
            strRecord[1] = cmpGetDataFromPage.AssistanceText;
            strRecord[2] = cmpGetDataFromPage.Value.ToString();
            strRecord[3] = "";
            strRecord[4] = "";
            strRecord[5] = "";
            _arlCollectedData.Add(strRecord);
        }

        /// <summary>
        /// Exportiert das MeterPage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCMeterPageData(MeterPage cmpGetDataFromPage)
        {
            string[] strRecord = new string[6];
            strRecord[0] = cmpGetDataFromPage.Identifier;
            strRecord[1] = cmpGetDataFromPage.AssistanceText;
            // A MeterPage is the only page type that fills all six columns. Its unit is in the
            // sixth column, where error rows put the exception text.
            strRecord[2] = cmpGetDataFromPage.Sign;
            strRecord[3] = cmpGetDataFromPage.MeterReading;
            strRecord[4] = cmpGetDataFromPage.HighSolutionRest;
            strRecord[5] = cmpGetDataFromPage.Unit;
            _arlCollectedData.Add(strRecord);
        }

        /// <summary>
        /// Exportiert das DatePage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCDatePageData(DatePage cmpGetDataFromPage)
        {
            string[] strRecord = new string[6];
            strRecord[0] = cmpGetDataFromPage.Identifier;
            strRecord[1] = cmpGetDataFromPage.AssistanceText;
            strRecord[2] = cmpGetDataFromPage.DateAndTime.ToString();
            strRecord[3] = "";
            strRecord[4] = "";
            strRecord[5] = "";
            _arlCollectedData.Add(strRecord);
        }

        /// <summary>
        /// Exportiert das FloatPage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCFloatPageData(FloatPage cmpGetDataFromPage)
        {
            string[] strRecord = new string[6];
            strRecord[0] = cmpGetDataFromPage.Identifier;
            strRecord[1] = cmpGetDataFromPage.AssistanceText;
            // Unlike IndexPage and NumberPage, CurrentValue is stored without a ToString call.
            strRecord[2] = cmpGetDataFromPage.CurrentValue;
            strRecord[3] = cmpGetDataFromPage.Unit;
            strRecord[4] = "";
            strRecord[5] = "";
            _arlCollectedData.Add(strRecord);
        }

        /// <summary>
        /// Exportiert das ListPage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCListPageData(ListPage cmpGetDataFromPage)
        {
            string[] strRecord = new string[6];
            strRecord[0] = cmpGetDataFromPage.Identifier;
            strRecord[1] = cmpGetDataFromPage.AssistanceText;
            // The selected entry is looked up by its current index. Any exception from this lookup
            // is caught in collectData and becomes an error row instead.
            strRecord[2] = cmpGetDataFromPage.Elements[cmpGetDataFromPage.CurrentElement];
            strRecord[3] = "";
            strRecord[4] = "";
            strRecord[5] = "";
            _arlCollectedData.Add(strRecord);
        }

        /// <summary>
        /// Exportiert das DoubleListPage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCDoubleListPageData(DoubleListPage cmpGetDataFromPage)
        {
            string[] strRecord = new string[6];
            strRecord[0] = cmpGetDataFromPage.Identifier;
            strRecord[1] = cmpGetDataFromPage.AssistanceText;
            // Both lists are read with their own current index, filling columns three and four. An
            // exception from either lookup makes the whole page an error row.
            strRecord[2] = cmpGetDataFromPage.ElementListOne[cmpGetDataFromPage.CurrentElementOne];
            strRecord[3] = cmpGetDataFromPage.ElementListTwo[cmpGetDataFromPage.CurrentElementTwo];
            strRecord[4] = "";
            strRecord[5] = "";
            _arlCollectedData.Add(strRecord);
        }

        /// <summary>
        /// Exportiert das NumberPage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCNumberPageData(NumberPage cmpGetDataFromPage)
        {
            string[] strRecord = new string[6];
            strRecord[0] = cmpGetDataFromPage.Identifier;
            strRecord[1] = cmpGetDataFromPage.AssistanceText;
            // Value is converted with ToString, and the unit goes to the fourth column, as it does
            // for FloatPage.
            strRecord[2] = cmpGetDataFromPage.Value.ToString();
            strRecord[3] = cmpGetDataFromPage.Unit;
            strRecord[4] = "";
            strRecord[5] = "";
            _arlCollectedData.Add(strRecord);
        }

        /// <summary>
        /// Exportiert das LinkPage Objekt
        /// </summary>
        /// <param name="cmpGetDataFromPage">Seitenobjekt</param>
        private void getCLinkPageData(LinkPage cmpGetDataFromPage)
        {
            //Daten spielen keine Rolle -> insofern auch nichts exportieren
        }
        #endregion

    }
}
