using System;

namespace MyPage
{
	/// <summary>
	/// IndexPage enthält alle relevanten Daten einer IndexPage des P800
	/// (Ermöglicht eingabe von Ganzzhalen im vorgegebenen Wertebereich
	/// </summary>
	[Serializable()]
	public class IndexPage : ValidPage
	{
		private string	_strAssistanceText;
		private int		_intLowerValue;
		private int		_intUpperValue;
		private int		_intValue;

		/// <summary>
		/// Default constructor
		/// </summary>
		public IndexPage()
		{
		}

		/// <summary>
		/// Constructor with a specified answer string from the P800
		/// </summary>
		/// <param name="strAnswer"></param>
		public IndexPage( string strAnswer ) : base ( strAnswer )
		{
			// The answer is split on ';'. Fields 13 to 16 hold help text, lower limit, upper limit
			// and value, and an answer with fewer than 18 fields is rejected. A non-numeric limit
			// or value makes Int32.Parse throw.
			string []strParameters = strAnswer.Split(";".ToCharArray());
			
			if( strParameters.Length >= 18 )
			{
				_strAssistanceText	= strParameters[13];
				_intLowerValue		= Int32.Parse( strParameters[14] );
				_intUpperValue		= Int32.Parse( strParameters[15] );
				_intValue			= Int32.Parse( strParameters[16] );
			}
			else
			{
				throw new Exception(this.GetType().ToString() + ": " 
							+ TalteToLanguage.ResourceFormatter.CreateInstance().getString("errorparameter") 
							+ ":\n" 
							+ strAnswer + "\n\n");
			}
		}

		/// <summary>
		/// Gets and Sets the parameter
		/// </summary>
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


		/// <summary>
		/// Gets the content of the instance as a string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "Page type:\t" + PageType.ToString() + 
					"\nChange loclevel:\t" + Loclevel.ToString() + 
					"\nCurrent loclevel:\t" + CurrentLoclevel.ToString() + 
					"\nFlow active:\t" + FlowActive.ToString() + 
					"\nMatrix:\t" + Matrix.ToString() +
					"\nChannel:\t" + Channel.ToString() + 
					"\nRead row:\t" + ReadRow.ToString() + 
					"\nRead column:\t" + ReadColumn.ToString() + 
					"\nWrite row:\t" + WriteRow.ToString() + 
					"\nWrite column:\t" + WriteColumn.ToString() + 
					"\nNumber of channels:\t" + NumberOfChannels.ToString() + 
					"\nControl byte:\t" + ControlByte.ToString() + 
					"\nIdentifier:\t" + Identifier + 
					"\nAssistance text:\t" + _strAssistanceText + 
					"\nLower limit:\t" + _intLowerValue.ToString() + 
					"\nUpper limit:\t" + _intUpperValue.ToString() + 
					"\nValue:\t" + _intValue.ToString();
		}

		/// <summary>
		/// Prepares the M-Bus data for the page
		/// </summary>
		/// <returns>the M-Bus data to send to the P800</returns>
		public override string getMBusData()
		{
			// Example: value 42 gives "42;".
			return _intValue.ToString() + ";"; 
		}

		/// <summary>
		/// Prepares the header to display it in a meterreader program
		/// </summary>
		/// <param name="strSeparator">the separator between the header items</param>
		/// <returns>a list of header items</returns>
		public override string getHeader(string strSeparator)
		{
			// The separator is unused; the header is just the value.
			return Value.ToString();
		}

		/// <summary>
		/// Composes the M-Bus string for the write page and writes it to the P800 via M-Bus connection
		/// </summary>
		/// <param name="strData">the new value for this page</param>
		public void writeData( string strData )
		{
			// Cleaning runs before the range check, so the check only sees digits. Example: limits
			// 10 to 50 and input "7x" give "7", then "10".
			string strValue = checkIfNumberIsInRange( checkIfStringIsNumber( strData ) );
			_intValue = int.Parse(strValue);
			// getMBusData reads _intValue, so the value has to be stored before this call.
			executeWritePage( ControlByte, Matrix, Channel, ReadRow, ReadColumn, WriteRow, WriteColumn, getMBusData() );
		}

		/// <summary>
		/// Only accepts valid characters (numbers) as input
		/// </summary>
		/// <param name="strUncleanTextBox">the string which should be cleaned</param>
		/// <returns>a clean string</returns>
		private string checkIfStringIsNumber( string strUncleanTextBox )
		{
			string strCleanString = strUncleanTextBox;

			// After a removal the next character slides into position i, so i steps back to test
			// it. Minus signs and decimal points are stripped as well, so "-5" becomes "5" and
			// "1.5" becomes "15".
			for( int i = 0; i < strCleanString.Length; i++ )
			{
				// Prüfe auf eine Zahl
				if( !Char.IsNumber( strCleanString[i] ) )
				{
					strCleanString = strCleanString.Remove( i, 1 );
					i--;
				}
			}

			return strCleanString;
		}

		/// <summary>
		/// Prüft, ob die Zahl in den gegebenen Grenzen liegt
		/// </summary>
		/// <param name="strNumber">überprüft wird diese Übergabe</param>
		/// <returns>eine zahl innerhalb der Grenzen</returns>
		private string checkIfNumberIsInRange( string strNumber )
		{
			string strGoodNumber = strNumber;
		
			// Empty or fully stripped input counts as zero before any clamping.
			if( strGoodNumber.Length == 0 )
			{
				strGoodNumber = "0";
			}

			// With a change level of 0 no clamping is done, and the cleaned number is written as
			// it is.
			if( Loclevel != 0 )
			{
				// A digit string too large for int makes the parse throw. The catch returns the
				// string unchanged, and the int.Parse in writeData then throws.
				try
				{
					if( int.Parse(strGoodNumber) < _intLowerValue )
					{
						strGoodNumber = _intLowerValue.ToString();
					}

					if( int.Parse(strGoodNumber) > _intUpperValue )
					{
						strGoodNumber = _intUpperValue.ToString();
					}
				}
				catch(Exception)
				{
				}
			}

			return strGoodNumber;
		}

		/// <summary>
		/// Composes the M-Bus string for the drag and drop page and writes it to the P800 via M-Bus connection
		/// </summary>
		/// <param name="intMousePositionX">the x position the page should be moved</param>
		/// <param name="intMousePositionY">the y position the page should be moved</param>
		public void dragAndDropPage( int intMousePositionX, int intMousePositionY )
		{
			executeDragAndDropPage( intMousePositionX, intMousePositionY, Matrix, Channel, ReadRow, ReadColumn );
		}
	}
}
