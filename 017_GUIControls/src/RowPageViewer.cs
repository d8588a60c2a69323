using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using IData;

namespace GUIControls
{
    public delegate void PageWriteHandle(int intControlByte, int intMatrix, int intChannel, int intReadRow, int intReadColumn, int intWriteRow, int intWriteColumn, string strMBusTelegram);

    public delegate void ChannelChangedHandle(int intActiveChannel);

    public partial class RowPageViewer : UserControl
    {
        /// <summary>
        /// The delegates that are called when the page has changed.
        /// </summary>
        private PageWriteHandle _eventPageWrite;
        private ChannelChangedHandle _eventChannelChanged;
        private IData.DragAndDropPageHandler _eventDragAndDropPage;
        /// <summary>
        /// The list containing the pages in a row.
        /// </summary>
        private List<IData.IPage> _arlRowPageList = new List<IData.IPage>();
        /// <summary>
        /// The currently active channel
        /// </summary>
        private int _intActiveChannel = 0;
        /// <summary>
        /// true if TabPages are cleard;false if not after TabPages cleared
        /// </summary>
        private bool _bolClearTabPage=false;

        #region Events
        /// <summary>
        /// The event which is forwarded from the pages.
        /// This event raises, when the page changes.
        /// </summary>
        public event PageWriteHandle PageWrite
        {
            add { _eventPageWrite = (PageWriteHandle)System.Delegate.Combine(_eventPageWrite, value); }
            remove { _eventPageWrite = (PageWriteHandle)System.Delegate.Remove(_eventPageWrite, value); }
        }
        public event ChannelChangedHandle ChannelChanged
        {
            add { _eventChannelChanged = (ChannelChangedHandle)System.Delegate.Combine(_eventChannelChanged, value); }
            remove { _eventChannelChanged = (ChannelChangedHandle)System.Delegate.Remove(_eventChannelChanged, value); }
        }
        public event DragAndDropPageHandler DragAndDropPage
        {
            add { _eventDragAndDropPage = (DragAndDropPageHandler)System.Delegate.Combine(_eventDragAndDropPage, value); }
            remove { _eventDragAndDropPage = (DragAndDropPageHandler)System.Delegate.Remove(_eventDragAndDropPage, value); }
        }
        #endregion // Events

        public RowPageViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Drawitem event occurs when the owner-drawn TabControl needs to 
        /// redraw a tab.
        /// To change the appearance of the tab when selected, checks whether 
        /// selected or other index.
        /// Accordingly change the BackGroundColor and the ForeColor.
        /// </summary>
        /// <param name="sender">the control that raised the event.</param>
        /// <param name="e">contains data for the System.Windows.Forms.Control.DrawItem event.</param>
        private void _tctChannel_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                Font fRelevant;
                Brush brBackground;
                Brush brText;
                // the background and foreground colors of the selected item are changed 
                // to other colors
                if (e.Index == _tctChannel.SelectedIndex)
                {
                    // A new font is created only for the selected tab, so only then is it disposed
                    // below. e.Font belongs to the caller.
                    fRelevant = new System.Drawing.Font(e.Font, FontStyle.Regular);
                    brBackground = new SolidBrush(Color.DarkGray);
                    // Brushes.White is a shared system brush, so it is never disposed here.
                    brText = Brushes.White;
                }
                else
                {
                    fRelevant = e.Font;
                    brBackground = new SolidBrush(e.BackColor);
                    brText = new SolidBrush(e.ForeColor);
                }
                // text to draw
                string sTabHeader = _tctChannel.TabPages[e.Index].Text;
                // place the text in the center of the tab
                StringFormat stf = new StringFormat();
                stf.Alignment = StringAlignment.Center;
                // draws the background color
                e.Graphics.FillRectangle(brBackground, e.Bounds);

                Rectangle rArea = e.Bounds;
                // Moves the text 3 pixels down and shrinks the height to match, keeping the bottom
                // edge in place.
                rArea = new Rectangle(rArea.X, rArea.Y + 3, rArea.Width, rArea.Height - 3);
                //draws the text in the tab
                e.Graphics.DrawString(sTabHeader, fRelevant,
                    brText, rArea, stf);
                // relesing the graphic resources.
                stf.Dispose();
                brBackground.Dispose();

                if (e.Index == _tctChannel.SelectedIndex)
                {
                    fRelevant.Dispose();
                }
                else
                {
                    brText.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                // exception occured ,popping up a warning message.
                MessageBox.Show(ex.Message.ToString(), "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Sets the Pages of the row from the matrix.
        /// </summary>
        /// <param name="arlRowPage">the pages to place in the row</param>
        /// <param name="intStartIndex">the position in the row of the first page</param>
        public void setRowPageList(List<IData.IPage> arlRowPage, int intStartIndex)
        {
            for (int i = 0; i < arlRowPage.Count; i++)
            {
                // Replaces the entry at this position. The old page's handlers are removed first
                // so it stops forwarding events. Past the end of the list, the page is appended
                // instead. intStartIndex must not exceed the current count, or Insert throws.
                // Example: with 3 pages, start 2 and two new pages, index 2 is replaced and index
                // 3 is appended.
                if (intStartIndex + i < _arlRowPageList.Count)
                {
                    _arlRowPageList[intStartIndex + i].WritePage -= new WritePageHandler(cmpPage_writePage);
                    _arlRowPageList[intStartIndex + i].DragAndDropPage -= new DragAndDropPageHandler(cmpPage_DragAndDropPage);
                    _arlRowPageList.RemoveAt(intStartIndex + i);
                }
                arlRowPage[i].WritePage += new WritePageHandler(cmpPage_writePage);
                arlRowPage[i].DragAndDropPage += new DragAndDropPageHandler(cmpPage_DragAndDropPage);

                _arlRowPageList.Insert(intStartIndex + i, arlRowPage[i]);
            }
            // Rebuilds all page controls and channel tabs, not just the changed positions.
            showPages();
        }

        public String Caption
        {
            set
            {
                this.lblCaption.Text = value;
            }
        }

        public Int32 ActiveChannel
        {
            get
            {
                return _intActiveChannel;
            }
            set
            {
                // Only stores the value. The tab selection follows on the next showChannels call.
                _intActiveChannel = value;
            }
        }

        /// <summary>
        /// Clears the panel control
        /// </summary>
        public void clearPanel()
        {
            // Leaves the stored page list and the tabs as they are. The next showPages call
            // rebuilds the controls from the list.
            this._pnlRowPageList.Controls.Clear();
            this._pnlRowPageList.Refresh();
            this._tctChannel.Refresh();
        }

        /// <summary>
        /// Clears the TabPage controls
        /// </summary>
        public void clearChannel()
        {
            // Guards the Click handler in the same way as showChannels.
            _bolClearTabPage = true;
            this._tctChannel.Controls.Clear();
            this._tctChannel.Refresh();
            _bolClearTabPage = false;
        }

        /// <summary>
        /// Invokes the WritePage Handle from the page when a page has changed.
        /// </summary>
        private void cmpPage_writePage(Int32 intControlByte, Int32 intMatrix, Int32 intChannel, Int32 intReadRow, Int32 intReadColumn,
            Int32 intWriteRow, Int32 intWriteColumn, string strMBusTelegram)
        {
            // Passes the page's arguments on unchanged.
            _eventPageWrite(intControlByte, intMatrix, intChannel, intReadRow, intReadColumn,
                intWriteRow, intWriteColumn, strMBusTelegram);
        }

        private void cmpPage_DragAndDropPage(Int32 intMousePositionX, Int32 intMousePositionY, Int32 intMatrix, Int32 intChannel, Int32 intRow, Int32 intColumn)
        {
            _eventDragAndDropPage(intMousePositionX,intMousePositionY, intMatrix, intChannel, intRow, intColumn);
        }

        /// <summary>
        /// Calls the draw function of each page to visualise them.
        /// </summary>
        private void showPages()
        {
            Control ctrActualPage = null;
            Int32 intChannelCount = 0;
            this._pnlRowPageList.Controls.Clear();
            for (int i = 0; i < _arlRowPageList.Count; i++)
            {
                try
                {
                    // Pages that are not MyPage.ValidPage throw here, and the empty catch skips
                    // them, so they add no channels. The tab count is the largest count across the
                    // pages: pages with 2, 4 and 3 channels give 4 tabs.
                    if (((MyPage.ValidPage)_arlRowPageList[i]).NumberOfChannels > intChannelCount)
                    {
                        intChannelCount = ((MyPage.ValidPage)_arlRowPageList[i]).NumberOfChannels;
                    }
                }
                catch (Exception)
                {
                }
                ctrActualPage = MyPage.GUIMatrixPageBuilder.getPageControl((_arlRowPageList[i]));


                // Pages are stacked vertically with a 5-pixel top margin. With a height of 100,
                // they sit at y = 5, 105 and 205.
                ctrActualPage.Location = new Point(2, i * ctrActualPage.Size.Height + 5);
                this._pnlRowPageList.Controls.Add(ctrActualPage);
            }
            showChannels(intChannelCount);
        }

        /// <summary>
        /// Displays the no.of channels in Tabcontrols view and 
        /// highlights the tab based on channel in display.
        /// </summary>
        /// <param name="ChannelCount">no. of channels</param>
        private void showChannels(Int32 ChannelCount)
        {
            TabPage tpgTemp = null;
            // While this flag is true, _tctChannel_Clicked raises no ChannelChanged, so rebuilding
            // the tabs is not reported as the user picking a channel. It is reset at the end of
            // this method.
            _bolClearTabPage = true;
            this._tctChannel.Controls.Clear();
            for (Int32 intCounter = 0; intCounter < ChannelCount; intCounter++)
            {
                // Tabs are labelled from 1, while their indexes and the active channel count from
                // 0.
                tpgTemp = new TabPage();
                //setting the text for each tab
                tpgTemp.Text = (intCounter + 1).ToString();
                this._tctChannel.Controls.Add(tpgTemp);
            }

            // setting the seleted tab
            if (_tctChannel.Controls.Count > _intActiveChannel)
            {
                _tctChannel.SelectedIndex = _intActiveChannel;
            }
            else
            {
                _tctChannel.SelectedIndex = _tctChannel.Controls.Count - 1;
            }
            _bolClearTabPage = false;
        }

        /// <summary>
        /// Tab clicked event
        /// </summary>
        /// <param name="sender">the control that raised the event.</param>
        /// <param name="e">contains data for the System.EventArgs event.</param>
        private void _tctChannel_Clicked(object sender, EventArgs e)
        {
            // Ignores clicks that arrive while the tabs are being cleared or rebuilt.
            if (!_bolClearTabPage)
            {
                // sets the selected channel 
                _intActiveChannel = _tctChannel.SelectedIndex;
                // Reports the zero-based tab index, not the 1-based tab text.
                _eventChannelChanged(_intActiveChannel);
            }
        }

    }
}
