/*
 * Holds a meter-reading page parsed from the same semicolon-separated answer as ValidPage, adding
 * six fields from tokens 13 to 18. writeData cleans user input in three steps, stores it as
 * MeterReading and raises the inherited WritePage event. The event carries the page address and
 * getMBusData, which is the reading plus a trailing semicolon. dragAndDropPage forwards mouse
 * coordinates and the page's read position to the inherited drag event.
 */
using System;
using TalteToLanguage;

namespace MyPage
{
	[Serializable]
	public class MeterPage: ValidPage
	{
		#region Klassenvariable
		private string _strAssistanceText, _strSign, _strMeterReading, _strHighSolutionRest, _strUnit;
		private int _intDecimalPlace;
		#endregion
		
		#region Konstruktoren
		
		/// <summary>
		/// Keeps the base defaults of -1; XmlSerializer needs this constructor when the page is
		/// loaded from a saved list.
		/// </summary>
		public MeterPage()
			: base()
		{
		}

		public MeterPage(string strAnswer)
			: base(strAnswer)
		{
			// The base constructor has already read tokens 0 to 12, and it throws if there are
			// fewer than 13.
			string[] strAnswers = strAnswer.Split(";".ToCharArray());
			//Tokens müssen so viele oder mehr sein als wie man auslesen will
			if(strAnswers.Length >= 20)
			{
				// At least 20 tokens are required, though only indices 13 to 18 are read.
				_strAssistanceText = strAnswers[13];
				_strSign = strAnswers[14];
				// Spaces are stripped from the reading, e.g. "12 345" becomes "12345".
				_strMeterReading = strAnswers[15].Replace(" ", "");
				_strHighSolutionRest = strAnswers[16];
				_strUnit = strAnswers[17];
				// Throws FormatException if the token is not a decimal integer. A value of 0 makes
				// checkIfStringIsNumber drop every point.
				_intDecimalPlace = int.Parse(strAnswers[18]);
			}
			else
			{
				throw new Exception(this.GetType().ToString() + ": " + ResourceFormatter.CreateInstance().getString("errorparameter") + ":\n" + strAnswer + "\n\n");
			}
		}

		#endregion
		
		#region Deklarationen
		public string AssistanceText
		{
			get {return _strAssistanceText; } 
			set {_strAssistanceText = value; }
		}
		public string Sign
		{
			get {return _strSign; } 
			set {_strSign = value; }
		}
		public string MeterReading
		{
			get {return _strMeterReading; } 
			set {_strMeterReading = value; }
		}
		public string HighSolutionRest
		{
			get {return _strHighSolutionRest; } 
			set {_strHighSolutionRest = value; }
		}
		public string Unit
		{
			get {return _strUnit; } 
			set {_strUnit = value; }
		}
		public int DecimalPlace
		{
			get {return _intDecimalPlace; } 
			set {_intDecimalPlace = value; }
		}				
		#endregion
		
		#region Methoden
		/// <summary>
		/// Same labels as the base ToString, followed by the six meter fields.
		/// </summary>
		public override string ToString()
		{			
			return	"Page type:\t" + this.PageType +
				"\nChange loclevel:\t" + this.Loclevel +
				"\nCurrent loclevel:\t" + this.CurrentLoclevel +
				"\nFlow active:\t" + this.FlowActive +
				"\nMatrix:\t" + this.Matrix +
				"\nChannel:\t" + this.Channel +
				"\nRead row:\t" + this.ReadRow +
				"\nRead column:\t" + this.ReadColumn +
				"\nWrite row:\t" + this.WriteRow +
				"\nWrite column:\t" + this.WriteColumn +
				"\nNumber of channels:\t" + this.NumberOfChannels +
				"\nControl byte:\t" + this.ControlByte +
				"\nIdentifier:\t" + this.Identifier +
				"\nAssistance text:\t" + this._strAssistanceText +
				"\nSign:\t"  + this._strSign +
				"\nMeter reading:\t" + this._strMeterReading +				
				"\nHigh solution rest:\t" + this._strHighSolutionRest +				
				"\nUnit:\t" + this._strUnit +
				"\nPossible decimal places:\t" + this._intDecimalPlace;
		}

		public override string getMBusData()
		{
			return _strMeterReading + ";";
		}

		/// <summary>
		/// Ignores the separator and returns the current reading.
		/// </summary>
		public override string getHeader(string strSeparator)
		{
			return MeterReading;
		}

		/// <summary>
		/// Order matters: the range step counts points and expects every other non-digit to be gone
		/// already. The reading is replaced before the event fires, so getMBusData sends the
		/// cleaned value. With no WritePage subscriber, only the stored reading changes.
		/// </summary>
		public void writeData(string strData)
		{
			string strCleanNumber = checkIfStringIsNumber(strData);
			strCleanNumber = checkDecimalPlaces(strCleanNumber);
			strCleanNumber = checkIfNumberIsInRange(strCleanNumber);

			_strMeterReading = strCleanNumber;
			executeWritePage(ControlByte, Matrix, Channel, ReadRow, ReadColumn, WriteRow, WriteColumn, getMBusData());				

		}

		/// <summary>
		/// Removes every character that is not a number, except the first point when DecimalPlace
		/// is nonzero. E.g. with DecimalPlace 2, "1a.2.3" becomes "1.23", and with 0 it becomes
		/// "123". Minus signs are removed too, and input left empty becomes "0".
		/// </summary>
		private string checkIfStringIsNumber(string strUncleanTextBox)
		{
			string strTextBox = strUncleanTextBox;
			bool bolPoint = false;
			
			for(int intCounter = 0; intCounter < strTextBox.Length; intCounter++)
			{
				if(!Char.IsNumber(strTextBox[intCounter]))
				{
					if(strTextBox[intCounter] != '.' || bolPoint || _intDecimalPlace == 0)
					{//es darf nur einen Punkt geben
						strTextBox = strTextBox.Remove(intCounter, 1);
						// Stepping back keeps the index on the character that shifted into the
						// removed slot. The check below then looks at the previous character,
						// guarded against -1 when index 0 was removed.
						intCounter--;
					}												

					if(intCounter >= 0 && strTextBox[intCounter] == '.' && !bolPoint)
					{
						bolPoint = true;
					}
				}
			}
			
			if(strTextBox.Length == 0)
			{
				strTextBox = "0";
			}
			return strTextBox;
		}

		private string checkDecimalPlaces(string strNumber)
		{
			return strNumber;
		}

		/// <summary>
		/// Trims leading characters so that a reading fits eight digits plus an optional point.
		/// "123456789" becomes "23456789", "12345678.9" becomes "2345678.9", and "1234567890"
		/// becomes "34567890"; other lengths pass unchanged.
		/// </summary>
		private string checkIfNumberIsInRange(string strNumber)
		{
			//fehlende Null vorn einfügen
			int intPunktMinus = 0;
			string strNumberPunktRange = strNumber;
			for(int intCounter = 0; intCounter < strNumberPunktRange.Length; intCounter++)
			{
				if(strNumberPunktRange[intCounter] == '.' || strNumberPunktRange[intCounter] == '-')
				{//Punkt und Minus Anzahl bestimmen
					intPunktMinus++;
				}
			}

			if( intPunktMinus == 0 && strNumberPunktRange.Length == 9  ||
				intPunktMinus == 1 && strNumberPunktRange.Length == 10 )
			{//Eingabe-Länge 9 (int) bzw. 10 (float) wenn nichts führt, da dies von oben aufgefüllt wurde
				strNumberPunktRange = strNumberPunktRange.Remove(0, 1);//an ersten Stelle eine 0 setzen
			}
		
			if( intPunktMinus == 0 && strNumberPunktRange.Length == 10)
			{
				strNumberPunktRange = strNumberPunktRange.Remove(0, 2);//an erste 2 Stellen eine 0 setzen
			}
		
			return strNumberPunktRange;
		}

		/// <summary>
		/// Sends the read row and column, not the write position, along with the screen
		/// coordinates.
		/// </summary>
		public void dragAndDropPage(int intMousePositionX, int intMousePositionY)
		{
			executeDragAndDropPage(intMousePositionX, intMousePositionY, Matrix, Channel, ReadRow, ReadColumn);				
		}
		#endregion
	}
}
