using System;
using TalteToLanguage;

namespace MyPage
{
	/// <summary>
	/// This page provides information.
	/// </summary>
	[Serializable()]
	public class InfoPage : ValidPage
	{
		public InfoPage(){}

		/// <param name="strAnswer">A separated string with all necessary parameters.</param>
		public InfoPage(string strAnswer):base(strAnswer){}

		/// <summary>
		/// Packs the data which was read from the meter into a string.
		/// </summary>
		/// <returns>empty string</returns>
		public override string getMBusData()
		{
			// An info page carries no data for a page write.
			return "";
		}

		/// <summary>
		/// Get a string that shows one line, that represents this page
		/// </summary>
		/// <param name="strSeparator">A separator that is placed between the values.</param>
		/// <returns>Returns a string that represents this page</returns>
		public override string getHeader(string strSeparator)
		{
			// The separator is ignored, and the header is always Identifier.
			return Identifier;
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
