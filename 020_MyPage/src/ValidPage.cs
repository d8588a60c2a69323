/*
 * Base class for pages that parses the common header of an answer string, the first 13
 * semicolon-separated tokens. These give page type, lock levels, flow flag, matrix, read and write
 * cells, channel data, control byte and identifier. Subclasses read further tokens, override
 * getMBusData and getHeader, and call the protected execute methods to raise the WritePage and
 * DragAndDropPage events. The default constructor marks every field as unset with -1, and it is
 * the constructor used when pages are rebuilt from XML. Loaded pages therefore have no event
 * subscribers until handlers are attached again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TalteToLanguage;

namespace MyPage
{
	[Serializable]
	public class ValidPage: IData.IPage
	{
		#region Klassenvariable
		/// <summary>
		/// Backing delegates for the two events. They are excluded from serialization, so a
		/// deserialized page starts with no subscribers.
		/// </summary>
		[NonSerialized] private IData.DragAndDropPageHandler DragAndDropPageExecuter;		
		[NonSerialized] private IData.WritePageHandler WritePageExecuter;
		private int _intPageType;
		private int _intLoclevel;
		private int _intCurrentLoclevel;
		private bool _bolFlowActive;
		private int _intMatrix;
		private int _intChannel;
		private int _intReadRow;
		private int _intReadColumn;
		private int _intWriteRow;
		private int _intWriteColumn;
		private int _intNumberOfChannels;
		private int _intControlByte;
		private string _strIdentifier;
		#endregion

		#region Events
		/// <summary>
		/// The custom accessors update the delegate without a lock. Each one retries until
		/// Interlocked.CompareExchange confirms that no other thread replaced the delegate between
		/// the read and the write.
		/// </summary>
		public event IData.DragAndDropPageHandler DragAndDropPage
		{
			add
			{
				// Make thread safe
				IData.DragAndDropPageHandler objTemp;
				IData.DragAndDropPageHandler objTemp2;
				do 
				{
					objTemp = DragAndDropPageExecuter;				
					objTemp2 = (IData.DragAndDropPageHandler)Delegate.Combine(objTemp, value);
				}
				while(System.Threading.Interlocked.CompareExchange(ref DragAndDropPageExecuter, objTemp2, objTemp) != objTemp);
			}
			remove
			{
				// Make thread safe
				IData.DragAndDropPageHandler objTemp;
				IData.DragAndDropPageHandler objTemp2;
				do 
				{
					objTemp = DragAndDropPageExecuter;				
					objTemp2 = (IData.DragAndDropPageHandler)Delegate.Remove(objTemp, value);
				}
				while(System.Threading.Interlocked.CompareExchange(ref DragAndDropPageExecuter, objTemp2, objTemp) != objTemp);
			}

		}

		/// <summary>
		/// Same lock-free retry scheme as DragAndDropPage.
		/// </summary>
		public event IData.WritePageHandler WritePage
		{
			add
			{
				// Make thread safe
				IData.WritePageHandler objTemp;
				IData.WritePageHandler objTemp2;
				do 
				{
					objTemp = WritePageExecuter;				
					objTemp2 = (IData.WritePageHandler)Delegate.Combine(objTemp, value);
				}
				while(System.Threading.Interlocked.CompareExchange(ref WritePageExecuter, objTemp2, objTemp) != objTemp);
			}

			remove
			{
				// Make thread safe
				IData.WritePageHandler objTemp;
				IData.WritePageHandler objTemp2;
				do 
				{
					objTemp = WritePageExecuter;				
					objTemp2 = (IData.WritePageHandler)Delegate.Remove(objTemp, value);
				}
				while(System.Threading.Interlocked.CompareExchange(ref WritePageExecuter, objTemp2, objTemp) != objTemp);
			}
		}
		#endregion	

		#region Konstruktoren
		public ValidPage()
		{
			_intPageType = -1;
			_intLoclevel = -1;
			_intCurrentLoclevel = -1;
			_bolFlowActive = false;
			_intMatrix = -1;
			_intReadColumn = -1;
			_intReadRow = -1;
			_intWriteRow = -1;
			_intWriteColumn = -1;
			_intChannel = -1;
			_intNumberOfChannels = -1;
			_intControlByte = -1;
			_strIdentifier = "-1";	
		}

		/// <summary>
		/// Throws if there are fewer than 13 tokens. HexString2Int also throws when a numeric token
		/// has no hex digits or too many.
		/// </summary>
		public ValidPage(string strAnswer)
		{
			const int NORMAL_FLOW = 0x0;
			string[] strAnswers = strAnswer.Split(";".ToCharArray());
			int intPageTypeValue = -1;
			//Tokens müssen so viele oder mehr sein als wie man auslesen will
			if(strAnswers.Length >= 13)
			{
				//Page Type
				_intPageType = HexString2Int(strAnswers[0]);
			
				//Loclevel
				_intLoclevel = HexString2Int(strAnswers[1]);		
	
				//Current Loclevel
				_intCurrentLoclevel = HexString2Int(strAnswers[2]);

			
				//Flow 
				intPageTypeValue = HexString2Int(strAnswers[3]);
				// Any nonzero flow value counts as active, e.g. "01" and "FF" both set FlowActive.
				switch (intPageTypeValue)
				{
					case NORMAL_FLOW:
						_bolFlowActive = false;
						break;
					default:
						_bolFlowActive = true;
						break;
				}

				//Matrix
				_intMatrix = HexString2Int(strAnswers[4]);
				
				//Column
				_intReadColumn =  HexString2Int(strAnswers[5]);
				// Columns and rows interleave: token 5 is the read column, 6 the read row, 7 the
				// write column and 8 the write row.
				_intWriteColumn =  HexString2Int(strAnswers[7]);				

				//Row
				_intReadRow = HexString2Int(strAnswers[6]);
				_intWriteRow = HexString2Int(strAnswers[8]);
				
				//Channel
				_intChannel = HexString2Int(strAnswers[9]);
				_intNumberOfChannels = HexString2Int(strAnswers[10]);

				//Control byte
				_intControlByte = HexString2Int(strAnswers[11]);

				//Identifier
				_strIdentifier = strAnswers[12];			

			}
			else
			{
				throw new Exception(this.GetType().ToString() + ": " + ResourceFormatter.CreateInstance().getString("errorparameter") + ":\n" + strAnswer + "\n\n");
			}
		}
		#endregion

		#region Deklarationen
		public int PageType
		{
			get {return _intPageType; } 
			set {_intPageType = value; }
		}

		public int Loclevel
		{
			get {return _intLoclevel; } 
			set {_intLoclevel = value; }
		}

		public int CurrentLoclevel
		{
			get {return _intCurrentLoclevel; } 
			set {_intCurrentLoclevel = value; }
		}
		public bool FlowActive
		{
			get {return _bolFlowActive; } 
			set {_bolFlowActive = value; }
		}
		public int Matrix
		{
			get {return _intMatrix; } 
			set {_intMatrix = value; }
		}
		public int Channel
		{
			get {return _intChannel; } 
			set {_intChannel = value; }
		}
		public int ReadRow
		{
			get {return _intReadRow; } 
			set {_intReadRow = value; }
		}
		public int ReadColumn
		{
			get {return _intReadColumn; } 
			set {_intReadColumn = value; }
		}
		public int WriteRow
		{
			get {return _intWriteRow; } 
			set {_intWriteRow = value; }
		}
		public int WriteColumn
		{
			get {return _intWriteColumn; } 
			set {_intWriteColumn = value; }
		}
		public int NumberOfChannels
		{
			get {return _intNumberOfChannels; } 
			set {_intNumberOfChannels = value; }
		}
		public int ControlByte
		{
			get {return _intControlByte; } 
			set {_intControlByte = value; }
		}
		public string Identifier
		{
			get {return _strIdentifier; } 
			set {_strIdentifier = value; }
		}
		#endregion

		#region Methoden
		public override string ToString()
		{			
			return	"Page type:\t" + this._intPageType +
				"\nChange loclevel:\t" + this._intLoclevel +
				"\nCurrent loclevel:\t" + this._intCurrentLoclevel +
				"\nFlow active:\t" + this._bolFlowActive +
				"\nMatrix:\t" + this._intMatrix +
				"\nChannel:\t" + this._intChannel +
				"\nRead row:\t" + this._intReadRow +
				"\nRead column:\t" + this._intReadColumn +
				"\nWrite row:\t" + this._intWriteRow +
				"\nWrite column:\t" + this._intWriteColumn +
				"\nNumber of channels:\t" + this._intNumberOfChannels +
				"\nControl byte:\t" + this._intControlByte +
				"\nIdentifier:\t" + this._strIdentifier;					
		}

		/// <summary>
		/// Raises WritePage with the given address and telegram text; without a subscriber the call
		/// does nothing.
		/// </summary>
		protected void executeWritePage(int intControlByte, int intMatrix, int intChannel, int intReadRow, int intReadColumn, int intWriteRow, int intWriteColumn, string strMBusTelegram)
		{
			if (WritePageExecuter != null)
			{
				WritePageExecuter(intControlByte, intMatrix, intChannel, intReadRow, intReadColumn, intWriteRow, intWriteColumn, strMBusTelegram);					
			}
		}

		/// <summary>
		/// Without a subscriber this does nothing; callers pass screen coordinates followed by the
		/// page's cell address.
		/// </summary>
		protected void executeDragAndDropPage(int intMousePositionX, int intMousePositionY, int intMatrix, int intChannel, int intRow, int intColumn)
		{
			if (DragAndDropPageExecuter != null)
			{
				DragAndDropPageExecuter(intMousePositionX, intMousePositionY, intMatrix, intChannel, intRow, intColumn);					
			}
		}

		/// <summary>
		/// Visitor entry point that hands this page to the exporter's collectData.
		/// </summary>
		public void takeVisitor(IData.IDataExport devDataExporter)
		{
			devDataExporter.collectData(this);
		}

		/// <summary>
		/// Empty in the base class; MeterPage, for one, returns its reading followed by a
		/// semicolon.
		/// </summary>
		public virtual string getMBusData()
		{
			return "";
		}

		public virtual string getHeader(string strSeparator)
		{
			return "";
		}
		
		/// <summary>
		/// Keeps only hex digit characters before parsing, so "0x1F" yields "01F" = 31 and " 2a"
		/// yields 42. A token with no hex digits throws FormatException. "FFFFFFFF" parses to -1,
		/// and nine or more significant digits overflow.
		/// </summary>
		private int HexString2Int(string strHex)
		{
			string strHexValue = "";
			foreach (char c in strHex)
			{
				if (IsHexDigit(c))
				{
					strHexValue = strHexValue + c;
				}
			}
			return int.Parse(strHexValue,NumberStyles.HexNumber);
		}

		/// <summary>
		/// Compares code points after upper-casing, so '0' to '9' and 'A' to 'F' pass, and
		/// lowercase 'a' to 'f' pass as well.
		/// </summary>
		private bool IsHexDigit(char c)
		{
			int intA = Convert.ToInt32('A');
			int int0 = Convert.ToInt32('0');
			c = Char.ToUpper(c);
			int intValue = Convert.ToInt32(c);
			if (intValue >= intA && intValue < intA + 6)
				return true;
			if (intValue >= int0 && intValue < int0 + 10)
				return true;
			return false;
		}
		#endregion
	}
}
