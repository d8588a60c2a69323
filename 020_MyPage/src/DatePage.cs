using System;

using IData;
using TalteToLanguage;

namespace MyPage
{
    /// <summary>
    /// DatePage ist für die Darstellung des Datums bei der Melderfernwartung gedacht (siehe auch: ValidPage).
    /// </summary>
    /// <example>
    /// DatePage mfpMyPage = new DatePage(strAnswer);
    /// if (mfpMyPage.Exception != null) 
    ///   MessageBox.Show(mfpMyPage.Exception.Message);
    /// else
    ///   MessageBox.Show(mfpMyPage.AssistanceText);
    /// </example>
    /// <remarks>
    /// <p> DatePage wird ausgewertet, indem der Inhalt einer gültigen Antwort auf die Melderfernwartungsseite
    ///     mit dem Typ des Datum übergeben wird.</p>
    /// <p>Mit IPage ist es möglich auf DatePage eine Reihe von möglichen Funktionen anzuwenden.</p>
    /// </remarks> 
    /// <seealso cref="ValidPage"/>
    /// <seealso cref="IPage"/>
    [Serializable()]
    public class DatePage : ValidPage
    {
        private string _strAssistanceText;
        private DateTime _datDateAndTime;

        public DatePage()
            : base()
        {

        }

        public DatePage(string strAnswer)
            : base(strAnswer)
        {
            // Only a FormatException from int.Parse is swallowed. In that case construction
            // finishes with the fields left unset. Index and range errors, and the exceptions
            // thrown below, reach the caller.
            try
            {
                string[] strAnswers = strAnswer.Split(";".ToCharArray());
                // The answer needs at least 16 semicolon-separated fields. Field 13 holds the
                // assistance text and field 14 holds the date and time.
                if (strAnswers.Length >= 16)
                {
                    _strAssistanceText = strAnswers[13];

                    string[] strDateAndTime = strAnswers[14].Split(" ".ToCharArray());
                    if (strDateAndTime.Length >= 1)
                    {
                        string[] strDate = strDateAndTime[0].Split(".".ToCharArray());

                        // If field 14 does not end in '-', it must read as day.month.yy, a space,
                        // then hour:minute. Without the space, the index on the next line throws,
                        // and that exception is not caught.
                        if (strAnswers[14][strAnswers[14].Length-1] != '-')         //Datum wird nicht angezeigt
                        {
                            string[] strTime = strDateAndTime[1].Split(":".ToCharArray());
                            // A two-digit year yy becomes 2000 + yy, and seconds are always 0.
                            _datDateAndTime = new System.DateTime(int.Parse(strDate[2]) + 2000, int.Parse(strDate[1]), int.Parse(strDate[0]), int.Parse(strTime[0]), int.Parse(strTime[1]), 0);
                        }
                        else
                        {
                            // Without a time, only day and month are used, and the date is placed
                            // in the current year. For example, if today is 10 March, day 1 and
                            // month 1 fall before today, so the date moves to next year.
                            _datDateAndTime = new System.DateTime(System.DateTime.Today.Year, int.Parse(strDate[1]), int.Parse(strDate[0]));
                            //1. Januar ist kleiner als heute, dann um 1 Jahr in die Zukunft erhöhen
                            if (_datDateAndTime < System.DateTime.Today)  
                                _datDateAndTime = _datDateAndTime.AddYears(1);    
                        }            
                    }
                    else
                        throw new Exception(GetType().ToString() + ": " + ResourceFormatter.CreateInstance().getString("errordatetime") + ":\n" + strDateAndTime + "\n\n");
                }
                else
                    throw new Exception(GetType().ToString() + ": " + ResourceFormatter.CreateInstance().getString("errorparameter") + ":\n" + strAnswer + "\n\n");
            }
            catch (FormatException)
            {
            }
        }

        /// <summary>
        /// Hier wird der Zusatztext zur Bedienungserklärung (z.B. Zeitumstellung von Winterzeit auf Sommerzeit) geliefert.
        /// </summary>
        public string AssistanceText
        {
            get { return _strAssistanceText; }
            set { _strAssistanceText = value; }
        }

        /// <summary>
        /// Uhrzeit und Datum des Gerätes.
        /// </summary>
        public DateTime DateAndTime
        {
            get { return _datDateAndTime; }
            set { _datDateAndTime = value; }
        }

        public override string ToString()
        {
            return "Page type:\t" + PageType +
                   "\nChange loclevel:\t" + Loclevel +
                   "\nCurrent loclevel:\t" + CurrentLoclevel +
                   "\nFlow active:\t" + FlowActive +
                   "\nMatrix:\t" + Matrix +
                   "\nChannel:\t" + Channel +
                   "\nRead row:\t" + ReadRow +
                   "\nRead column:\t" + ReadColumn +
                   "\nWrite row:\t" + WriteRow +
                   "\nWrite column:\t" + WriteColumn +
                   "\nNumber of channels:\t" + NumberOfChannels +
                   "\nControl byte:\t" + ControlByte +
                   "\nIdentifier:\t" + Identifier +
                   "\nAssistance text:\t" + _strAssistanceText +
                   "\nDate:\t" + _datDateAndTime.ToShortDateString();
        }

        public override string getMBusData()
        {
            string strDay = _datDateAndTime.ToString("dd"); 
            string strMonth = _datDateAndTime.ToString("MM"); 
            string strYear = _datDateAndTime.ToString("yy");
            string strHour = _datDateAndTime.ToString("HH");
            string strMinute = _datDateAndTime.ToString("mm");
            if (strDay.Length < 2)
                strDay = strDay.Insert(0, "0"); 
            if (strMonth.Length < 2)
                strMonth = strMonth.Insert(0, "0"); 
            if (strHour.Length < 2)
                strHour = strHour.Insert(0, "0"); 
            if (strMinute.Length < 2)
                strMinute = strMinute.Insert(0, "0"); 

            // Produces "dd.MM.yy HH:mm;", the same layout the constructor parses, plus a
            // terminating semicolon.
            return strDay + "." + strMonth + "." + strYear + " " + strHour + ":" + strMinute + ";";
        }

        public override string getHeader(string strSeparator)
        {
            // The separator is ignored. The header uses the short date format of the current
            // culture.
            return DateAndTime.ToShortDateString();
        }

        /// <summary>
        /// Schreiben der Uhrzeit/Datum
        /// </summary>
        /// <remarks>Schreiben ist nur möglich, wenn das Änderungsloclevel größer der aktuellen Eingabeberechtigung ist.</remarks>
        /// <param name="datData">DateTime: Uhrzeit/Datum des Melders, die der Melder setzen soll</param>
        public void writeData(DateTime datData)
        {
            // The new value must be stored first, because getMBusData builds the outgoing payload
            // from this field.
            _datDateAndTime = datData;

            executeWritePage(ControlByte, Matrix, Channel, ReadRow, ReadColumn, WriteRow, WriteColumn, getMBusData());
        }

        /// <summary>
        /// Methode zum Versenden von DragAndDropPage-Ereignisse für das Verschieben der Grafik (siehe auch: DragAndDropPageHandler).
        /// </summary>
        /// <param name="intMousePositionX">X-Position des Mauszeigers</param>
        /// <param name="intMousePositionY">Y-Position des Mauszeigers</param>
        /// <seealso cref="DragAndDropPageHandler"/>
        public void dragAndDropPage(int intMousePositionX, int intMousePositionY)
        {
            // Matrix, Channel, ReadRow and ReadColumn identify which page is being dragged.
            executeDragAndDropPage(intMousePositionX, intMousePositionY, Matrix, Channel, ReadRow, ReadColumn);
        }

    } //class DatePage
} //namespace MyPage
