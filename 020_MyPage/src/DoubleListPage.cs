using System;

using TalteToLanguage;

namespace MyPage
{
	/// <summary>
	/// A lists page provides two lists and a select button. The Lists are showing all available list elements. The select button is for choosing one element from one of the two lists. 
	/// </summary>
	[Serializable()]
	public class DoubleListPage : ValidPage
	{

		private string _strAssistanceText;  // Help text that will be displayed on the first associated page

		private string[] _strElementListOne; // list elements in the first list
		private string[] _strElementListTwo; // list elements in the second list

		private int _intCurrentElementTwo; // marked element in the second list
		private int _intCurrentElementOne; // marked element in the first list

		public DoubleListPage(){}

		/// <param name="strAnswer">A separated string with all necessary parameters.</param>
		public DoubleListPage(string strAnswer):base(strAnswer)
		{
			// Fields are split on ';'. Inside fields 14 and 16 the list elements are separated by
			// '¢'.
			string[] result = strAnswer.Split(";".ToCharArray());
			// Nineteen fields are required, although only indices 13 to 17 are read here.
			if(result.Length >= 19)
			{
				// from the received string the parameters for this page are read
				_strAssistanceText = result[13];

				// Split always yields at least one element, so each list has a Length of at least
				// 1 and the clamps below never produce -1.
				_strElementListOne = result[14].Split("¢".ToCharArray());
				_intCurrentElementOne = Int32.Parse(result[15]);
				// The index is clamped to 0..Length-1. With three elements, 5 becomes 2 and -3
				// becomes 0.
				if(_intCurrentElementOne < 0) _intCurrentElementOne = 0;
				if(_intCurrentElementOne > (_strElementListOne.Length - 1)) _intCurrentElementOne = (_strElementListOne.Length - 1);


				_strElementListTwo = result[16].Split("¢".ToCharArray());
				_intCurrentElementTwo = Int32.Parse(result[17]);
				if(_intCurrentElementTwo < 0) _intCurrentElementTwo = 0;
				if(_intCurrentElementTwo > (_strElementListTwo.Length - 1)) _intCurrentElementTwo = (_strElementListTwo.Length - 1);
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

	
		public string[] ElementListOne
		{
			get{return _strElementListOne;}
			set{_strElementListOne = value;}
		}

	
		public string[] ElementListTwo
		{
			get{return _strElementListTwo;}
			set{_strElementListTwo = value;}
		}

	
		/// <summary>
		/// The setter does not clamp, so getHeader depends on callers passing an index inside
		/// ElementListOne.
		/// </summary>
		public int CurrentElementOne
		{
			get{return _intCurrentElementOne;}
			set{_intCurrentElementOne = value;}
		}

	
		/// <summary>
		/// The setter does not clamp, so getHeader depends on callers passing an index inside
		/// ElementListTwo.
		/// </summary>
		public int CurrentElementTwo
		{
			get{return _intCurrentElementTwo;}
			set{_intCurrentElementTwo = value;}
		}

		#endregion

		/// <summary>
		/// Creates a string that contains all parameters of this page sorted in an table.
		/// </summary>
		/// <returns>A string that contains all parameters of this page sorted in an table.</returns>
		public override string ToString()
		{
			// Convert the element arrays into readable strings
			string strElemente1 = "[";
			string strElemente2 = "["; 

			// Every element gets ", " appended. Each list has at least one element, so removing
			// the last two characters below always strips that trailing separator. For example,
			// {"A","B"} gives "[A, B]".
			for(int ii = 0; ii < _strElementListOne.Length; ii++)
			{
				strElemente1 = strElemente1 + _strElementListOne[ii] + ", ";
			}

			for(int ii = 0; ii < _strElementListTwo.Length; ii++)
			{
				strElemente2 = strElemente2 + _strElementListTwo[ii] + ", ";
			}

			strElemente1 = strElemente1.Remove(strElemente1.Length-2, 2);
			strElemente1 += "]";

			strElemente2 = strElemente2.Remove(strElemente2.Length-2, 2);
			strElemente2 += "]";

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
				"\nElementlist 1:\t" + strElemente1 +
				"\nCurrent element 1:\t" + _intCurrentElementOne.ToString() +
				"\nElementlist 2:\t" + strElemente2 +
				"\nCurrent element 2:\t" + _intCurrentElementTwo.ToString() ;
		}

		/// <summary>
		/// Packs the data which was read from the meter into a string.
		/// </summary>
		/// <returns>MBus data for the dataheader.</returns>
		public override string getMBusData()
		{
			// Only the two indices are written, e.g. "2;0;". The list texts themselves are not
			// part of the write.
			return (_intCurrentElementOne).ToString() + ";" + (_intCurrentElementTwo).ToString() + ";";
		}

		/// <summary>
		/// Get a string that shows one line, that represents this page
		/// </summary>
		/// <param name="strSeparator">A separator that is placed between the values.</param>
		/// <returns>Returns a string that shows one line, that represents this page</returns>
		public override string getHeader(string strSeparator)
		{
			// Indexes through the public properties, so an out-of-range CurrentElementOne or
			// CurrentElementTwo throws IndexOutOfRangeException.
			return ((this.ElementListOne[this.CurrentElementOne]) + strSeparator + (this.ElementListTwo[this.CurrentElementTwo]));
		}

		/// <summary>
		/// Writes the selected values to the meter.
		/// </summary>
		/// <param name="intElementOne">current choice of the first list</param>
		/// <param name="intElementTwo">current choice of the second list</param>
		public void writeData(int intElementOne, int intElementTwo)
		{
			int intIndexOne = intElementOne;
			int intIndexTwo = intElementTwo;

			// This is the same clamp as in the constructor: below 0 becomes 0, and past the end
			// becomes the last index.
			if(intIndexOne < 0) intIndexOne = 0;
			if(intIndexTwo < 0) intIndexTwo = 0;

			if(intIndexOne >= (_strElementListOne.Length - 1)) intIndexOne = (_strElementListOne.Length - 1);
			if(intIndexTwo >= (_strElementListTwo.Length - 1)) intIndexTwo = (_strElementListTwo.Length - 1);

			_intCurrentElementOne = intIndexOne;
			_intCurrentElementTwo = intIndexTwo;

			// The clamped indices are stored before the write, so getMBusData sends them.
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
