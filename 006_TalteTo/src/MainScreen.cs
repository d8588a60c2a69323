using System;
using System.Drawing;
using System.Windows.Forms;
using IData;
using MatrixAdministrator;
using MyPage;
using TalteToLanguage;

namespace TalteTo
{
    /// <summary>
    /// The main screen: the pages the device's main screen link page points to, shown with their
    /// controls. A page dropped onto this window is linked into a free link of that page.
    /// </summary>
    public class MainScreen : Form
    {
        // The main screen link page of the device (matrix 0, channel 0, row 12, column 9)
        private const int LINKPAGEROW = 12;
        private const int LINKPAGECOLUMN = 9;

        private PageHandler _pghPageHandler;
        private PluginInterface.IPluginHost _iphHost;
        private LinkPage _lpaLinkPage;

        private System.ComponentModel.IContainer components = null;
        private Panel pnlPages;

        public event LinkPageErrorHandler LinkPageError;
        public event MainScreenClosingHandle MainScreenClosing;

        public MainScreen(PageHandler pghPageHandler, PluginInterface.IPluginHost iphHost)
        {
            InitializeComponent();
            _pghPageHandler = pghPageHandler;
            _iphHost = iphHost;
            updateLanguage();
        }

        /// <summary>
        /// Relabels the window in the current culture.
        /// </summary>
        public void updateLanguage()
        {
            this.Text = ResourceFormatter.CreateInstance().getString("mainscreen");
        }

        /// <summary>
        /// Reads the link page and shows every linked page ("matrix.channel.row.column").
        /// </summary>
        public void loadMainScreen()
        {
            pnlPages.Controls.Clear();
            IPage ipgLinkPage = _pghPageHandler.loadPage(0, 0, LINKPAGEROW, LINKPAGECOLUMN);
            if (!(ipgLinkPage is LinkPage))
            {
                _lpaLinkPage = null;
                onLinkPageError(4000, ResourceFormatter.CreateInstance().getString("pageerror") + "\n" + ipgLinkPage.ToString());
                return;
            }
            _lpaLinkPage = (LinkPage)ipgLinkPage;
            _lpaLinkPage.WritePage += new WritePageHandler(page_WritePage);

            int intTop = 5;
            foreach (string strLink in _lpaLinkPage.Elements)
            {
                if (strLink.Trim() == "")
                {
                    continue;
                }
                string[] strCoordinates = strLink.Split('.');
                int intMatrix, intChannel, intRow, intColumn;
                if (strCoordinates.Length != 4 || !int.TryParse(strCoordinates[0], out intMatrix) || !int.TryParse(strCoordinates[1], out intChannel)
                    || !int.TryParse(strCoordinates[2], out intRow) || !int.TryParse(strCoordinates[3], out intColumn))
                {
                    onLinkPageError(4001, ResourceFormatter.CreateInstance().getString("errorparameter") + ": " + strLink);
                    continue;
                }
                IPage ipgPage = _pghPageHandler.loadPage(intMatrix, intChannel, intRow, intColumn);
                ipgPage.WritePage += new WritePageHandler(page_WritePage);
                Control ctlPage = GUIMatrixPageBuilder.getPageControl(ipgPage);
                ctlPage.Location = new Point(2, intTop);
                intTop += ctlPage.Height;
                pnlPages.Controls.Add(ctlPage);
            }
        }

        /// <summary>
        /// A page was dragged to the screen position (x, y). Dropped onto this window, it is linked
        /// into the first free link of the link page and shown.
        /// </summary>
        public void PageDropped(int intMousePositionX, int intMousePositionY, int intMatrix, int intChannel, int intRow, int intColumn)
        {
            if (_lpaLinkPage == null || !this.Bounds.Contains(intMousePositionX, intMousePositionY))
            {
                return;
            }
            string strLink = intMatrix + "." + intChannel + "." + intRow + "." + intColumn;
            if (Array.IndexOf(_lpaLinkPage.Elements, strLink) >= 0)
            {
                return;
            }
            int intFree = Array.IndexOf(_lpaLinkPage.Elements, "");
            if (intFree < 0)
            {
                onLinkPageError(4002, ResourceFormatter.CreateInstance().getString("pageerror") + ": " + strLink);
                return;
            }
            // The write comes back through page_WritePage, which reloads the screen.
            _lpaLinkPage.writeData(intFree, strLink);
        }

        /// <summary>
        /// A page on the main screen (or the link page) was changed: write it and show the new state.
        /// </summary>
        private void page_WritePage(int intControlByte, int intMatrix, int intChannel, int intReadRow, int intReadColumn, int intWriteRow, int intWriteColumn, string strMBusTelegram)
        {
            _pghPageHandler.writePage(intChannel, intWriteRow, intWriteColumn, strMBusTelegram);
            loadMainScreen();
        }

        private void onLinkPageError(int intErrorNumber, string strErrorDescription)
        {
            if (LinkPageError != null)
            {
                LinkPageError(intErrorNumber, strErrorDescription);
            }
        }

        private void MainScreen_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (MainScreenClosing != null)
            {
                MainScreenClosing();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlPages = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlPages
            // 
            this.pnlPages.AutoScroll = true;
            this.pnlPages.BackColor = System.Drawing.Color.DarkGray;
            this.pnlPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPages.Location = new System.Drawing.Point(0, 0);
            this.pnlPages.Name = "pnlPages";
            this.pnlPages.Size = new System.Drawing.Size(592, 266);
            this.pnlPages.TabIndex = 0;
            // 
            // MainScreen
            // 
            this.ClientSize = new System.Drawing.Size(592, 266);
            this.Controls.Add(this.pnlPages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainScreen";
            this.ShowInTaskbar = false;
            this.Size = new System.Drawing.Size(600, 300);
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainScreen_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
