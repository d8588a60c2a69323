using System;

namespace MyPage
{
	/// <summary>
	/// ListPage enthält alle relevanten Daten einer ListPage des P800
	/// (Ermöglicht die Eingange der Seitennummer in einer Liste)
	/// </summary>
	[Serializable()]
	public class ListPage : ValidPage
	{
		private string	_strAssistanceText;
		private string[]	_strElements;
		private int		_intCurrentElement;

		/// <summary>
		/// Default constructor
		/// </summary>
		public ListPage()
		{
		}

		/// <summary>
		/// Constructor with a specified answer string from the P800
		/// </summary>
		/// <param name="strAnswer"></param>
		public ListPage( string strAnswer ) : base ( strAnswer )
		{
			string []strParameters = strAnswer.Split(";".ToCharArray());
			
			// Field 13 is the help text, field 14 the element names and field 15 the selected
			// index. An answer with fewer than 17 fields is rejected.
			if( strParameters.Length >= 17 )
			{
				_strAssistanceText	= strParameters[13];
				// Split always returns at least one item, so an empty field still gives one empty
				// element, and the clamp below yields index 0.
				_strElements		= strParameters[14].Split("¢".ToCharArray());
				_intCurrentElement	= Int32.Parse( strParameters[15] );

				// An out-of-range index from the device is clamped to the first or last element.
				// Example: 7 with three elements becomes 2.
				if( _intCurrentElement < 0 )
				{
					_intCurrentElement = 0;
				}
				else if( _intCurrentElement > _strElements.Length-1 )
				{
					_intCurrentElement = _strElements.Length-1;
				}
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
		public string[] Elements
		{
			get
			{
				return _strElements;
			}
			set
			{
				_strElements = value;
			}
		}
		public int CurrentElement
		{
			get
			{
				return _intCurrentElement;
			}
			set
			{
				_intCurrentElement = value;
			}
		}


		/// <summary>
		/// Gets the content of the instance as a string
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			string strElements = "[";
			for( int i = 0; i < _strElements.Length; i++ )
			{
					strElements += _strElements[i] + ", ";
			}
			// Drops the trailing ", ". Example: elements a and b give "[a, b]".
			strElements = strElements.Remove( strElements.Length-2, 2 );
			strElements += "]";

			return  "Page type:\t" + PageType.ToString() + 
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
					"\nElementlist:\t" + strElements + 
					"\nCurrent element:\t" + _intCurrentElement.ToString();
		}

		/// <summary>
		/// Prepares the M-Bus data for the page
		/// </summary>
		/// <returns>the M-Bus data to send to the P800</returns>
		public override string getMBusData()
		{
			// The index is sent, not the element text. Example: index 2 gives "2;".
			return _intCurrentElement.ToString() + ";"; 
		}

		/// <summary>
		/// Prepares the header to display it in a meterreader program
		/// </summary>
		/// <param name="strSeparator">the separator between the header items</param>
		/// <returns>a list of header items</returns>
		public override string getHeader(string strSeparator)
		{
			// Shows the selected element's text; the separator is unused.
			return Elements[CurrentElement];
		}


		/// <summary>
		/// Composes the M-Bus string for the write page and writes it to the P800 via M-Bus connection
		/// </summary>
		/// <param name="intElement">the new value for this page</param>
		public void writeData( int intElement )
		{
			// Clamped the same way as in the constructor, so CurrentElement stays a valid index
			// after a write.
			if( intElement < 0 )
			{
				intElement = 0;
			}
			else if( intElement > _strElements.Length-1 )
			{
				intElement = _strElements.Length-1;
			}

			// getMBusData reads this field, so it is stored before sending.
			_intCurrentElement = intElement;

			executeWritePage( ControlByte, Matrix, Channel, ReadRow, ReadColumn, WriteRow, WriteColumn, getMBusData() );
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
