using System.Collections.Generic;
using System.Windows.Forms;

namespace IData
{
	/// <summary>
	/// A page was dragged and released at the screen position; the page is given by its address.
	/// </summary>
	public delegate void DragAndDropPageHandler(int intMousePositionX, int intMousePositionY, int intMatrix, int intChannel, int intRow, int intColumn);

	/// <summary>
	/// A page wants its new data written; the control byte tells the receiver what follows the write.
	/// </summary>
	public delegate void WritePageHandler(int intControlByte, int intMatrix, int intChannel, int intReadRow, int intReadColumn, int intWriteRow, int intWriteColumn, string strMBusTelegram);

	/// <summary>
	/// A page of the matrix as the GUI, the page handler and the data exports see it.
	/// </summary>
	public interface IPage
	{
		event DragAndDropPageHandler DragAndDropPage;
		event WritePageHandler WritePage;

		string getMBusData();
		string getHeader(string strSeparator);
		void takeVisitor(IDataExport devDataExporter);
	}

	/// <summary>
	/// A data export visiting the pages (e.g. DataExportCSV.CSVDataExport).
	/// </summary>
	public interface IDataExport
	{
		string Name { get; }
		UserControl ConfiguratorControl { get; }

		void writeHeader(List<IPage> cmpHeaderData);
		void collectData(IPage cmpGetDataFromPage);
		void startNewGroup();
		void saveData(string strPathAndFileName);
	}
}
