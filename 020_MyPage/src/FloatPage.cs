using System;
using System.Globalization;

using TalteToLanguage;

namespace MyPage
{
	/// <summary>
	/// A float value is editable by the user.
	/// </summary>
	[Serializable()]
	public class FloatPage : ValidPage
	{

		private string _strAssistanceText; // help text for the user

		private string _strLowerValue; // minimum value 
		private string _strUpperValue; // maximum value 
		private string _strCurrentValue; // current value

		private string _strUnit; // unit of the value

		public FloatPage(){}

		/// <param name="strAnswer">A separated string with all necessary parameters.</param>
		public FloatPage(string strAnswer):base(strAnswer)
		{
			// Only indices 13 to 17 are read, yet 19 fields are required.
			string[] result = strAnswer.Split(";".ToCharArray());

			if(result.Length >= 19)
			{
				// from the received string the parameters for this page are read
				_strAssistanceText = result[13];

				_strLowerValue = result[14];

				_strUpperValue = result[15];

				// Spaces are stripped from the current value only. The limits keep theirs.
				_strCurrentValue = result[16].Replace(" ", "");

				_strUnit = result[17];

				
			}
			else
				throw new Exception(GetType().ToString()+": "+ResourceFormatter.CreateInstance().getString("errorparameter")+":\n"+strAnswer+"\n\n");
		}

		#region SET and GET methods

		public string AssistanceText
		{
			get{return _strAssistanceText;}
			set{_strAssistanceText = value;}
		}

	
		public string LowerValue
		{
			get{return _strLowerValue;}
			set
			{
				_strLowerValue = value;
			}
		}

	
		public string UpperValue
		{
			get{return _strUpperValue;}
			set{_strUpperValue = value;}
		}

	
		public string CurrentValue
		{
			get{return _strCurrentValue;}
			set{_strCurrentValue = value;}
		}

	
		public string Unit
		{
			get{return _strUnit;}
			set{_strUnit = value;}
		}

		#endregion

		/// <summary>
		/// Creates a string that contains all parameters of this page sorted in an table.
		/// </summary>
		/// <returns>A string that contains all parameters of this page sorted in an table.</returns>
		public override string ToString()
		{
			return "Page type:\t"+PageType.ToString() +
				"\nChange loclevel:\t"+Loclevel.ToString() +
				"\nCurrent loclevel:\t"+CurrentLoclevel.ToString() +
				"\nFlow active:\t"+FlowActive.ToString() +
				"\nMatrix:\t"+Matrix.ToString() +
				"\nChannel:\t"+Channel.ToString() +
				"\nRead row:\t"+ReadRow.ToString() +
				"\nRead column:\t"+ReadColumn.ToString() +
				"\nWrite row:\t"+WriteRow.ToString() +
				"\nWrite column:\t"+WriteColumn.ToString() +
                "\nNumber of channels:\t" + NumberOfChannels.ToString() +
                "\nControl byte:\t" + ControlByte.ToString() +
				"\nIdentifier:\t" + Identifier +
				"\nAssistance text:\t" + _strAssistanceText +
				"\nLower limit:\t" + _strLowerValue +
				"\nUpper limit:\t" + _strUpperValue +
				"\nValue:\t" + _strCurrentValue +
				"\nUnit:\t" + _strUnit;
		}

		/// <summary>
		/// Packs the data which was read from the meter into a string.
		/// </summary>
		/// <returns>MBus data for the dataheader.</returns>
		public override string getMBusData()
		{
			return _strCurrentValue + ";";
		}

		/// <summary>
		/// Get a string that shows one line, that represents this page
		/// </summary>
		/// <param name="strSeparator">A separator that is placed between the values.</param>
		/// <returns>Returns a string that shows one line, that represents this page</returns>
		public override string getHeader(string strSeparator)
		{
			return (this.CurrentValue);
		}

		/// <summary>
		/// Cleans up the typed value, limits it to the range and writes it to the meter.
		/// </summary>
		/// <param name="strData">float value that will be written to the meter</param>
		public void writeData(string strData)
		{
			// Cleaning runs before clamping, so the range check sees only digits, points and a
			// leading minus.
			string strPointValue = checkIfNumberIsInRange(checkIfStringIsNumber(strData));

			_strCurrentValue = strPointValue;
			
			executeWritePage(ControlByte, Matrix, Channel, ReadRow, ReadColumn, WriteRow, WriteColumn, getMBusData());
		}
		
		/// <summary>
		/// Removes signs that do not belong in the textbox. The point is removed after its second occurrence and the minus sign after its first occurrence.
		/// </summary>
		/// <param name="strUncleanTextBox">Dirty string</param>
		/// <returns>Clean string</returns>
		private string checkIfStringIsNumber(string strUncleanTextBox)
		{
			// Example: "a-1.2.3-4" becomes "-1.234". Removing 'a' moves the minus to index 0,
			// where it is kept; the second point and the later minus are removed.
			string strValue = strUncleanTextBox;
			bool blnPointFound = false;
			for(int intCount = 0; intCount < strValue.Length; intCount++)
			{
				// Char.IsNumber also accepts Unicode numerals other than '0' to '9', and those are
				// kept.
				if(!Char.IsNumber(strValue[intCount]))
				{
					//If it's not a number or a sign then it doesn't belong in the string
					if(strValue[intCount] != '.' && strValue[intCount] != '-'){
						// Decrementing the counter after Remove makes the loop re-read the
						// character that has moved into this position.
						strValue = strValue.Remove(intCount, 1);
						intCount--;
					}
					else
					{
						//Remove a invalid point
						if(strValue[intCount] == '.')
						{
							if(blnPointFound)
							{
								strValue = strValue.Remove(intCount, 1);
								intCount--;
							}
						}
						//Is there a first occurrence of a point ?
						if(strValue[intCount] == '.'&& !blnPointFound)
						{
							blnPointFound = true;
						}
						//Remove a invalid minus sign
						if(strValue[intCount] == '-' && intCount != 0)
						{
							strValue = strValue.Remove(intCount, 1);
							intCount--;
						}

					}
				}
			}
			return strValue;
		}
		
		/// <summary>
		/// Checks wether the value is in the range. If not the value will be replaced with the lower or upper value.
		/// </summary>
		/// <param name="strNumber">Value that will be compared</param>
		/// <returns>value, that is in the range</returns>
		private string checkIfNumberIsInRange(string strNumber)
		{
			string strValue = strNumber;
			// An empty value becomes "0", a lone "-" becomes "-0" and a lone "." becomes "0.", so
			// the text can be parsed.
			if(strValue.Length == 0) strValue = "0";
			if(strValue.Length == 1) 
			{
				if(strValue[0] == '-') strValue = "-0";
				if(strValue[0] == '.') strValue = "0.";
			}

			// With Loclevel 0 the value is returned without clamping.
			if(this.Loclevel != 0) // If it is possible to edit the value the range has to be checked.
			{
				// A failed parse of the value or of a limit is swallowed, and the value is kept as
				// it stands at that point. If the lower check has already replaced it, that
				// replacement stays.
				try
				{
					if(Single.Parse(strValue, CultureInfo.InvariantCulture) < Single.Parse(this._strLowerValue, CultureInfo.InvariantCulture))
					{
						// The limit text replaces the value as it is. With limits "0" and "100",
						// "150" becomes "100".
						strValue = this._strLowerValue;
					}

					if(Single.Parse(strValue, CultureInfo.InvariantCulture) > Single.Parse(this._strUpperValue, CultureInfo.InvariantCulture))
					{
						strValue = this._strUpperValue;
					}
				}
				catch(Exception){}
			}
			return strValue;
		}

		/// <summary>
		/// A new channel or loclevel has been dropped on top of this page. This method asks the parent class for refreshing this page in the page overview.
		/// </summary>
		/// <param name="intMousePositionX">X coordinate of the cursor</param>
		/// <param name="intMousePositionY">Y coordinate of the cursor</param>
		public void dragAndDropPage(int intMousePositionX, int intMousePositionY)
		{
			executeDragAndDropPage(intMousePositionX, intMousePositionY, Matrix, Channel, ReadRow, ReadColumn);
		}
	}
}
