/*
 * Declares two callback signatures: an error number with its description text, and a parameterless
 * notification.
 */
using System.Windows.Forms;
using GUIControls;
using MyPage;
using PluginInterface;

namespace TalteTo
{
	public delegate void LinkPageErrorHandler(int intErrorNumber,string strErrorDescription);
	public delegate void MainScreenClosingHandle();
}
