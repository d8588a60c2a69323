using System;
using System.Text;
using TalteToLanguage;

namespace MyPage
{
	/// <summary>
	/// A link page holds a list of links to other pages (used by the main screen). Each element is
	/// the address of the linked page as "matrix.channel.row.column"; an empty element is a free link.
	/// </summary>
	[Serializable]
	public class LinkPage : ValidPage
	{
		private string[] _strElements; // the links

		public LinkPage(){}

		/// <param name="strAnswer">A separated string with all necessary parameters.</param>
		public LinkPage(string strAnswer):base(strAnswer)
		{
			// Field 13 holds the links, separated by '¢'.
			string[] result = strAnswer.Split(";".ToCharArray());
			if(result.Length >= 15)
			{
				_strElements = result[13].Split("¢".ToCharArray());
			}
			else
				throw new Exception(GetType().ToString()+": "+ResourceFormatter.CreateInstance().getString("errorparameter")+":\n"+strAnswer+"\n\n");
		}

		public string[] Elements
		{
			get{return _strElements;}
			set{_strElements = value;}
		}

		/// <summary>
		/// The address of the linked page, e.g. "1.0.2.3"; empty for a free link.
		/// </summary>
		public string getLinkPageCoordinates(int intIndex)
		{
			return _strElements[intIndex];
		}

		/// <summary>
		/// Packs the links into a string, each followed by ';'.
		/// </summary>
		public override string getMBusData()
		{
			StringBuilder sbResult = new StringBuilder(50);
			foreach(string strElement in _strElements)
			{
				sbResult.Append(strElement + ";");
			}
			return sbResult.ToString();
		}

		public override string getHeader(string strSeparator)
		{
			return String.Join(strSeparator, _strElements);
		}

		/// <summary>
		/// Sets one link and writes all links to the meter.
		/// </summary>
		public void writeData(int intIndex, string strCoordinates)
		{
			_strElements[intIndex] = strCoordinates.Trim();
			executeWritePage(ControlByte, Matrix, Channel, ReadRow, ReadColumn, WriteRow, WriteColumn, getMBusData());
		}

		public void dragAndDropPage(int intMousePositionX, int intMousePositionY)
		{
			executeDragAndDropPage(intMousePositionX, intMousePositionY, Matrix, Channel, ReadRow, ReadColumn);
		}
	}
}
