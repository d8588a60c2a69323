/*
 * Holds an integer page setting with its bounds, assistance text and unit, read from a
 * semicolon-separated answer string. writeData strips non-numeric characters, clamps the result to
 * the bounds when Loclevel is nonzero, stores it and sends it through executeWritePage using
 * getMBusData's text.
 */
using System;
using TalteToLanguage;

namespace MyPage
{
	[Serializable()]
	public class NumberPage : ValidPage
	{
		private string	_strAssistanceText;
		private int		_intValue = 0;
		private int		_intLowerValue = 0;
		private int		_intUpperValue;
        private string _strUnit;

        public NumberPage()
        {
        }
		public NumberPage(string strAnswer) : base(strAnswer)
		{
			// At least 19 fields are required, but only fields 13 to 17 are read here. A
			// non-integer in 14 to 16 makes Int32.Parse throw.
			String[] strAnswers = strAnswer.Split(";".ToCharArray());
			if (strAnswers.Length >= 19)
			{
				_strAssistanceText	= strAnswers[13];
				_intLowerValue		= Int32.Parse(strAnswers[14]);
				_intUpperValue		= Int32.Parse(strAnswers[15]);
				_intValue			= Int32.Parse(strAnswers[16]);
                _strUnit            = strAnswers[17];
                
			}
			else
				throw new System.Exception(GetType().ToString() + ": " + ResourceFormatter.CreateInstance().getString("errorparameter") + ":\n" + strAnswer + "\n\n");
		}
		public string AssistanceText
		{
			get
			{
				return _strAssistanceText;
			}
            set
            {
                _strAssistanceText = value;
            }
		}
		public int LowerValue
		{
			get
			{
				return _intLowerValue;
			}
			set
			{
				_intLowerValue = value;
			}
		}
		public int UpperValue
		{
			get
			{
				return _intUpperValue;
			}
			set
			{
				_intUpperValue = value;
			}
		}
		public int Value
		{
			get
			{
				return _intValue;
			}
			set
			{
				_intValue = value;
			}
		}
        public string Unit
        {
            get
            {
                return _strUnit;
            }
            set
            {
                _strUnit = value;
            }
        }

		public override string ToString()
		{
			return ("Page type:\t" + PageType
				+ "\nChange loclevel:\t" + Loclevel
				+ "\nCurrent loclevel:\t" + CurrentLoclevel
				+ "\nFlow active:\t" + FlowActive
				+ "\nMatrix:\t" + Matrix 
				+ "\nChannel:\t" + Channel
				+ "\nRead row:\t" + ReadRow 
				+ "\nRead column:\t" + ReadColumn
				+ "\nWrite row:\t" + WriteRow 
				+ "\nWrite column:\t" + WriteColumn
				+ "\nNumber of channels:\t" + NumberOfChannels
				+ "\nControl byte:\t" + ControlByte
				+ "\nIdentifier:\t" + Identifier
				+ "\nAssistance text:\t" + _strAssistanceText
				+ "\nLower limit:\t" + _intLowerValue
				+ "\nUpper limit:\t" + _intUpperValue
                + "\nValue:\t" + _intValue
                + "\nUnit:\t" + _strUnit);
		}
		/// <summary>
		/// Yields the value followed by a semicolon, e.g. "100;".
		/// </summary>
		public override string getMBusData()
		{
			return (Value.ToString() + ";");
		}
		/// <summary>
		/// The separator is ignored, so the header is just the value.
		/// </summary>
		public override string getHeader(string strSeparator)
		{
			return (Value.ToString());
		}

		public void writeData(string strData)
		{
 			// Any character for which Char.IsNumber is false is removed, so "-12a5" becomes "125".
 			// A minus sign is dropped too, so no negative value gets through.
 			string strUncleanTextBox	= checkIfStringIsNumber(strData);
			string strUncheckedNumber	= checkIfNumberIsInRange(strUncleanTextBox);
			
			// A digit string too long for Int32 comes back unchanged from the range check and
			// throws here.
			_intValue = Int32.Parse(strUncheckedNumber);

			executeWritePage(ControlByte,Matrix,Channel,ReadRow,ReadColumn,WriteRow,WriteColumn,getMBusData());
		}
		private string checkIfStringIsNumber(string strUncleanTextBox)
		{
			string strCleanTextString = strUncleanTextBox;
			for(int intIndex = 0; intIndex < strCleanTextString.Length; intIndex++)
			{
				if(!Char.IsNumber(strCleanTextString[intIndex]))
				{
					strCleanTextString = strCleanTextString.Remove(intIndex,1);
					// Removing a character shifts the next one into this index, so the index steps
					// back to test it again.
					intIndex--;
				}
			}
			return strCleanTextString;
		}

		private string checkIfNumberIsInRange(string strNumber)
		{
			String strReturn = strNumber;
			// Input with no numeric characters becomes "0", which is then still clamped, so it may
			// become the lower limit.
			if(strReturn.Length == 0)
			{
				strReturn = "0";
			}
			// With Loclevel 0 no clamping happens. With lower 0, upper 100 and Loclevel 1, "125"
			// becomes "100".
			if(Loclevel != 0)
			{
				try
				{
					if( Int32.Parse(strReturn) < _intLowerValue )
					{
						strReturn = _intLowerValue.ToString();
					}
					if( Int32.Parse(strReturn) > _intUpperValue)
					{
						strReturn = _intUpperValue.ToString();
					}
				}
				catch (System.Exception)
				{
				}
			}
			return strReturn;
		}
		public void dragAndDropPage(int intMousePositionX, int intMousePositionY)
		{
			executeDragAndDropPage(intMousePositionX, intMousePositionY, Matrix, Channel, ReadRow, ReadColumn);
		}
	}
}
