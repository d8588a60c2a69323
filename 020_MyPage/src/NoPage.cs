using System;

using IData;
using TalteToLanguage;

namespace MyPage
{
    /// <summary>
    /// NoPage wird verwendet, wenn keine gültige Antwort (ValidPage) empfangen wurde.
    /// </summary>
    /// <example>NoPage mfpMyPage = new NoPage();</example>
    /// <remarks>
    /// <p>Mit IPage ist es möglich auf NoPage eine Reihe von möglichen Funktionen anzuwenden.</p>
    /// <p><italic>dragAndDropPage</italic> erzeugt den Ereigniss, dass das Dialogmodul unkenntlich gemacht wird.</p>
    /// </remarks> 
    /// <seealso cref="IPage"/>
    public class NoPage : IPage
    {
        private Exception _excException;

        public event DragAndDropPageHandler DragAndDropPage;
        public event WritePageHandler WritePage;

        public Exception Exception
        {
            get { return _excException; }
            set { _excException = value; }
        }

        public override string ToString()
        {
            return "Not a valide page";
        }

        /// <summary>
        /// Methode zum Versenden von DragAndDropPage-Ereignisse für das Verschieben der Grafik (siehe auch: DragAndDropPageHandler).
        /// </summary>
        /// <remarks>Versendet nur ein DragAndDropPage-Ereignis weiter, so dass das Dialogmodul unkenntlich gemacht wird.</remarks> 
        /// <param name="intMousePositionX">X-Position des Mauszeigers</param>
        /// <param name="intMousePositionY">Y-Position des Mauszeigers</param>
        /// <seealso cref="DragAndDropPageHandler"/>
        public void dragAndDropPage(int intMousePositionX, int intMousePositionY)
        {
            // Only the mouse position is passed on. The other arguments are fixed, because a
            // NoPage carries no page address of its own.
            DragAndDropPage(intMousePositionX, intMousePositionY, 0, 255, 255, 255);
        }

        /// <summary>
        /// Zurückschreiben der Seite mit neuen Parametern oder geänderten Werten zur Zentrale.
        /// </summary>
        /// <returns>Empfangsinformation des MBus-Datentelegramms</returns> 
        /// <remarks>Für diese Page NoPage is diese Methode nicht aktiv.</remarks>
        public string getMBusData()
        {
            // Returns an empty string, so a NoPage has nothing to write back.
            return "";
        }

        /// <summary>
        /// Einzeilige textuelle Ausgabe der Page als Kopfzeile eines Reports mit einem Separator.
        /// </summary>
        /// <returns>Servicedaten</returns> 
        /// <param name="strSeparator">Wert trennenden Separator des Reports</param>
        /// <remarks>Für diese Page NoPage is diese Methode nicht aktiv.</remarks>
        public string getHeader(string strSeparator)
        {
            // Returns an empty header whatever separator is passed.
            return "";
        }

        /// <summary>
        /// Export der Page für einen Report
        /// </summary>
        /// <param name="devDataExporter">Implementation von IData.IDataExport</param>
        public void takeVisitor(IDataExport devDataExporter)
        { 
            // The exporter still receives invalid answers, so a report can account for them
            // alongside the valid pages.
            devDataExporter.collectData(this);
        }
    } //class NoPage
} //namespace MyPage
