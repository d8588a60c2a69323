using System;
using System.Text;

using TalteToLanguage;

namespace MyPage
{
	/// <summary>
	/// A text page contains text messages.
	/// </summary>
	[Serializable]
	public class TextPage : ValidPage
	{

		private string _strAssistanceText; // help text for the user

		private int _intNumberOfChar; // maximum length of the displayed text

		private int _intNumberOfTexts; // number of texts in a text page
		
		private string[] _strText; // included texts

		public TextPage(){}
		
		/// <param name="strAnswer">A separated string with all necessary parameters.</param>
		public TextPage(string strAnswer):base(strAnswer)
		{
			// The answer is split on ';' only. Fields from index 13 on belong to this page, and a
			// text that contains ';' would shift every field after it.
			string[] result = strAnswer.Split(";".ToCharArray());

			// Eighteen fields hold exactly two texts, at indices 16 and 17. Each further text
			// counted in field 15 needs one more field, or the loop below runs past the end of the
			// array.
			if(result.Length >= 18)
			{
				// from the received string the parameters for this page are read
				_strAssistanceText = result[13];
				// Int32.Parse throws FormatException on a non-numeric field, so a malformed count
				// fails here rather than at the length check.
				_intNumberOfChar = Int32.Parse(result[14]);
				
				_intNumberOfTexts = Int32.Parse(result[15]);
				
				_strText = new string[_intNumberOfTexts];
				for(int ii = 0; ii < _intNumberOfTexts; ii++)
				{
					_strText[ii] = result[16+ii];
				}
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


		public int NumberOfChar
		{
			get{return _intNumberOfChar;}
			set{_intNumberOfChar = value;}
		}

	
		public int IntNumberOfTexts
		{
			get{return _intNumberOfTexts;}
			set{_intNumberOfTexts = value;}
		}

	
		public string[] Text
		{
			get{return _strText;}
			set{_strText = value;}
		}

		#endregion

		/// <summary>
		/// Creates a string that contains all parameters of this page sorted in an table.
		/// </summary>
		/// <returns>A string that contains all parameters of this page sorted in an table.</returns>
		public override string ToString()
		{
			StringBuilder sbResult = new StringBuilder(60);

            for (int i = 0; i < _intNumberOfTexts; i++)
            {
                // Display numbering starts at 1, e.g. "Text1", "Text2".
                sbResult.Append("\nText" + (i + 1).ToString() + ":\t" + _strText[i]);
            }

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
				"\nMaximum characters count:\t" + _intNumberOfChar.ToString() +
				"\nNumber of text:\t" + _intNumberOfTexts.ToString() + 
                sbResult.ToString();
		}

		/// <summary>
		/// Packs the data which was read from the meter into a string.
		/// </summary>
		/// <returns>MBus data for the dataheader.</returns>
		public override string getMBusData()
		{
            StringBuilder sbResult = new StringBuilder(50);

			// Each text is followed by ';', so the texts "A" and "B" become "A;B;".
			for(int ii = 0; ii < _intNumberOfTexts; ii++)
			{
                sbResult.Append(_strText[ii] + ";");
			}
			return sbResult.ToString();
		}

		/// <summary>
		/// Get a string that shows one line, that represents this page
		/// </summary>
		/// <param name="strSeparator">A separator that is placed between the values.</param>
		/// <returns>Returns a string that shows one line, that represents this page</returns>
		public override string getHeader(string strSeparator)
		{
            StringBuilder sbResult = new StringBuilder(40);

            // Walks the whole Text array, which can differ from IntNumberOfTexts when either is
            // set on its own. The line ends with a trailing separator.
            foreach(string item in Text)
            {
                sbResult.Append(item + strSeparator);
            }
			
			return sbResult.ToString();
		}

		/// <summary>
		/// Writes the text array to the meter.
		/// </summary>
		/// <param name="strValue">text, that will be written to the meter</param>
		public void writeData(string[] strValue)
		{
			// strValue needs at least IntNumberOfTexts entries, and none of them may be null.
			for(int ii = 0; ii < _intNumberOfTexts; ii++)
			{
				// Example: with NumberOfChar 8, "Heat meter 1" becomes "Heat met". The shortened
				// text is also written back into the caller's array.
				if(strValue[ii].Length > _intNumberOfChar) // If the entered text is longer than the maximum length it will be truncated after the maximum number of characters
				{
					strValue[ii] = strValue[ii].Remove(_intNumberOfChar, strValue[ii].Length - _intNumberOfChar);
				}
				_strText[ii] = strValue[ii];
			}
			// Sent once, after all texts are stored, so one page write carries every text.
			executeWritePage(ControlByte, Matrix, Channel, ReadRow, ReadColumn, WriteRow, WriteColumn, getMBusData());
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
