/*
 * A dialog where the user gathers macro files from a file explorer into a checked list, runs every
 * checked file through the page handler with a timeout, and sees a success or error image in each
 * row. Each added file gets a numeric id in column 0. A run stores the error list of each failed
 * row under that id. Double-clicking a row looks up its id and shows the stored errors in a
 * separate dialog. PageHandler must be set before Start is clicked, because the run calls it
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MatrixAdministrator;
using GUIControls;
using TalteToLanguage;

namespace TalteTo
{
    public class PageMacroList : System.Windows.Forms.Form
    {
        private MatrixAdministrator.PageHandler _pghPageHandler;
        /// <summary>
        /// Counter for row ids. It only goes up, so ids stay unique even after rows are deleted.
        /// </summary>
        private int _intUniqueIdentifier;
        /// <summary>
        /// Keys are row ids read from column 0, not list positions, so an entry still matches its
        /// row after earlier rows are removed.
        /// </summary>
        private Dictionary<int, List<CommunicationErrorArgument>> _arlPageMacroErrors;		//<Index,List<CommunicationErrorArgument>>
        /// <summary>
        /// Result images embedded in the list, kept so the next run can take them out again.
        /// </summary>
        private List<Control> _arlMacroResultImage;

        private System.ComponentModel.IContainer components;
        private FileExplorer fepMacroFileExplorer;
        private Button btnClose;
        private Button btnStart;
        private SplitContainer spcExplorerListContainer;
        private ListViewEx lvePageMacro;
        private Label lblTimeoutDescription;
        private Splitter sptSplitter;
        private NumericUpDown nudTimeout;

        public PageMacroList()
        {
            InitializeComponent();
            _arlPageMacroErrors = new Dictionary<Int32, List<CommunicationErrorArgument>>(10);
            _arlMacroResultImage = new List<Control>(10);
            ResourceFormatter rfmPageMacro = ResourceFormatter.CreateInstance();
            this.Text = rfmPageMacro.getString("pagemacrolisttitel");
            btnClose.Text = rfmPageMacro.getString("close");
            btnStart.Text = rfmPageMacro.getString("start");
            lblTimeoutDescription.Text = rfmPageMacro.getString("timeoutdescription");
            ColumnHeader chhExecute, chhFilename, chhError;
            chhExecute = new ColumnHeader();
            chhFilename = new ColumnHeader();
            chhError = new ColumnHeader();
            // Column 0 holds the checkbox and the row id, column 1 the file path, and column 2 is
            // where the progress bar and result image are embedded.
            lvePageMacro.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { chhExecute, chhFilename, chhError });
            chhExecute.Text = rfmPageMacro.getString("execute");
            chhExecute.Width = 70;
            chhExecute.TextAlign = HorizontalAlignment.Center;
            chhFilename.Text = rfmPageMacro.getString("filename");
            chhFilename.Width = 500;
            chhFilename.TextAlign = HorizontalAlignment.Left;
            chhError.Text = rfmPageMacro.getString("error");
            chhError.Width = 70;
            chhError.TextAlign = HorizontalAlignment.Center;
            _intUniqueIdentifier = 0;
        }

        /// <summary>
        /// Sets the PageHandler
        /// </summary>
        public PageHandler PageHandler
        {
            set { _pghPageHandler = value; }
        }

        private void btnStart_Click(object sender, System.EventArgs e)
        {
            // The value 300 is used only if reading nudTimeout throws. The control itself limits
            // the value to 10 through 5000, starting at 50.
            Int32 intTimeout = 300;
            List<CommunicationErrorArgument> arlCommunicationError = null;
            try { intTimeout = (Int32)nudTimeout.Value; } catch (Exception) { }
            // Removes the images from the previous run. A failed removal is ignored so the
            // remaining images can still be cleared.
            foreach (Control ctrControl in _arlMacroResultImage)
            {
                try { lvePageMacro.RemoveEmbeddedControl(ctrControl); }
                catch (Exception) { }
            }
            _arlMacroResultImage.Clear();
            lvePageMacro.Refresh();
            // Cleared so that a row which passes in this run no longer opens errors from an
            // earlier run.
            _arlPageMacroErrors.Clear();
            ProgressBar prgProcessBar = null;
            // Rows run one after another inside the click handler, and executeMacro returns before
            // the next row starts. The Refresh calls force a repaint between steps.
            for (Int32 i = 0; i < lvePageMacro.Items.Count; i++)
            {
                if (lvePageMacro.Items[i].Checked)
                {
                    //Fortschrittsbalken
                    prgProcessBar = new ProgressBar();
                    // The progress bar sits in column 2 of row i during the call and is passed to
                    // executeMacro, then is replaced by the result image.
                    lvePageMacro.AddEmbeddedControl(prgProcessBar, 2, i);
                    lvePageMacro.Refresh();
                    //Seite macro ausführen
                    arlCommunicationError = _pghPageHandler.executeMacro(lvePageMacro.Items[i].SubItems[1].Text, intTimeout, prgProcessBar);
                    lvePageMacro.RemoveEmbeddedControl(prgProcessBar);
                    //Ergebnis Label
                    MacroResult mlbMacroloadResult = new MacroResult();
                    // A non-empty list means the row failed. For example, if row id 3 returns two
                    // errors, key 3 maps to those two.
                    if (arlCommunicationError.Count != 0)
                    {
                        mlbMacroloadResult.DisplayImage = (int)MacroResultImage.Error;
                        // Add would throw on a duplicate key. Ids are unique and the dictionary
                        // was cleared at the start of the run.
                        _arlPageMacroErrors.Add(Int32.Parse(lvePageMacro.Items[i].SubItems[0].Text), arlCommunicationError);
                    }
                    else
                    {
                        mlbMacroloadResult.DisplayImage = (int)MacroResultImage.Success;
                    }
                    mlbMacroloadResult.Refresh();
                    _arlMacroResultImage.Add(mlbMacroloadResult);
                    lvePageMacro.AddEmbeddedControl(mlbMacroloadResult, 2, i);
                    lvePageMacro.Refresh();
                }
            }
        }

        private void fepMacroFileExplorer_AddPageMacroFile(string strFilePath)
        {
            // A new row is checked by default, so it runs on the next Start. Its error column
            // starts empty.
            ListViewItem itmItem = new ListViewItem(new string[] { _intUniqueIdentifier.ToString(), strFilePath, "" });
            itmItem.Checked = true;
            lvePageMacro.Items.Add(itmItem);
            // With three files added, the ids are 0, 1 and 2. If row 0 is deleted, the next file
            // still gets id 3.
            _intUniqueIdentifier++;
        }

        private void lviListMacro_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                foreach (ListViewItem itmDeleteItem in lvePageMacro.SelectedItems)
                {
                    lvePageMacro.Items.Remove(itmDeleteItem);
                }
            }
        }

        private void lviListMacro_DoubleClick(object sender, System.EventArgs e)
        {
            PageMakroError pmrError = null;
            try 
            {
                // The dialog title has the form "id - path".
                pmrError = new PageMakroError(lvePageMacro.SelectedItems[0].SubItems[0].Text + " - " + lvePageMacro.SelectedItems[0].SubItems[1].Text);
                ListViewItem itmPageMacroError;
                // If the row has no stored errors, or nothing is selected, this throws. The empty
                // catch then swallows it, so no dialog opens.
                List<CommunicationErrorArgument> arlErrorArguments = _arlPageMacroErrors[Int32.Parse(lvePageMacro.SelectedItems[0].SubItems[0].Text)];
                foreach (CommunicationErrorArgument cerCommunicationError in arlErrorArguments)
                {
                    // One line per error, showing channel, row, column, MBusData, error number and
                    // description.
                    itmPageMacroError = new ListViewItem(new string[] { cerCommunicationError.Channel.ToString(), cerCommunicationError.Row.ToString(), cerCommunicationError.Column.ToString(), cerCommunicationError.MBusData, cerCommunicationError.ErrorNumber.ToString(), cerCommunicationError.ErrorDescription });
                    pmrError.livPageMacroError.Items.Add(itmPageMacroError);
                }
                // The dialog opens only when at least one error was listed.
                if (pmrError.livPageMacroError.Items.Count > 0)
                    pmrError.ShowDialog();
            }
            catch (Exception) { }
            finally
            {
                // Runs whether or not the dialog was shown or an exception was swallowed.
                if (pmrError != null)
                    pmrError.Dispose();
            }
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is only non-null if a designer-created container exists.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnStart = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.spcExplorerListContainer = new System.Windows.Forms.SplitContainer();
            this.sptSplitter = new System.Windows.Forms.Splitter();
            this.fepMacroFileExplorer = new GUIControls.FileExplorer();
            this.lvePageMacro = new GUIControls.ListViewEx();
            this.lblTimeoutDescription = new System.Windows.Forms.Label();
            this.nudTimeout = new System.Windows.Forms.NumericUpDown();
            this.spcExplorerListContainer.Panel1.SuspendLayout();
            this.spcExplorerListContainer.Panel2.SuspendLayout();
            this.spcExplorerListContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // btnStart
            // 
            this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStart.Location = new System.Drawing.Point(647, 525);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(96, 23);
            this.btnStart.TabIndex = 1;
            this.btnStart.Text = "btnStart";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(10, 525);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(96, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "btnClose";
            // 
            // spcExplorerListContainer
            // 
            this.spcExplorerListContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.spcExplorerListContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.spcExplorerListContainer.Location = new System.Drawing.Point(10, 12);
            this.spcExplorerListContainer.Name = "spcExplorerListContainer";
            this.spcExplorerListContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spcExplorerListContainer.Panel1
            // 
            this.spcExplorerListContainer.Panel1.Controls.Add(this.sptSplitter);
            this.spcExplorerListContainer.Panel1.Controls.Add(this.fepMacroFileExplorer);
            // 
            // spcExplorerListContainer.Panel2
            // 
            this.spcExplorerListContainer.Panel2.Controls.Add(this.lvePageMacro);
            this.spcExplorerListContainer.Size = new System.Drawing.Size(733, 507);
            this.spcExplorerListContainer.SplitterDistance = 252;
            this.spcExplorerListContainer.TabIndex = 4;
            // 
            // sptSplitter
            // 
            this.sptSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sptSplitter.Location = new System.Drawing.Point(0, 245);
            this.sptSplitter.Name = "sptSplitter";
            this.sptSplitter.Size = new System.Drawing.Size(729, 3);
            this.sptSplitter.TabIndex = 4;
            this.sptSplitter.TabStop = false;
            // 
            // fepMacroFileExplorer
            // 
            this.fepMacroFileExplorer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fepMacroFileExplorer.Cursor = System.Windows.Forms.Cursors.Default;
            this.fepMacroFileExplorer.Location = new System.Drawing.Point(3, 3);
            this.fepMacroFileExplorer.Name = "fepMacroFileExplorer";
            this.fepMacroFileExplorer.Size = new System.Drawing.Size(723, 242);
            this.fepMacroFileExplorer.TabIndex = 3;
            this.fepMacroFileExplorer.AddPageMacroFile += new GUIControls.AddPageMacroFileHandle(this.fepMacroFileExplorer_AddPageMacroFile);
            // 
            // lvePageMacro
            // 
            this.lvePageMacro.AllowDrop = true;
            this.lvePageMacro.CheckBoxes = true;
            this.lvePageMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvePageMacro.FullRowSelect = true;
            this.lvePageMacro.GridLines = true;
            this.lvePageMacro.Location = new System.Drawing.Point(0, 0);
            this.lvePageMacro.MultiSelect = false;
            this.lvePageMacro.Name = "lvePageMacro";
            this.lvePageMacro.Size = new System.Drawing.Size(729, 247);
            this.lvePageMacro.TabIndex = 2;
            this.lvePageMacro.UseCompatibleStateImageBehavior = false;
            this.lvePageMacro.View = System.Windows.Forms.View.Details;
            this.lvePageMacro.DoubleClick += new System.EventHandler(this.lviListMacro_DoubleClick);
            this.lvePageMacro.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lviListMacro_KeyDown);
            // 
            // lblTimeoutDescription
            // 
            this.lblTimeoutDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTimeoutDescription.Location = new System.Drawing.Point(112, 525);
            this.lblTimeoutDescription.Name = "lblTimeoutDescription";
            this.lblTimeoutDescription.Size = new System.Drawing.Size(443, 23);
            this.lblTimeoutDescription.TabIndex = 7;
            this.lblTimeoutDescription.Text = "lblTimeoutDescription";
            this.lblTimeoutDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudTimeout
            // 
            this.nudTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nudTimeout.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudTimeout.Location = new System.Drawing.Point(561, 528);
            this.nudTimeout.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudTimeout.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudTimeout.Name = "nudTimeout";
            this.nudTimeout.Size = new System.Drawing.Size(80, 20);
            this.nudTimeout.TabIndex = 8;
            this.nudTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudTimeout.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // PageMacroList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(754, 560);
            this.Controls.Add(this.nudTimeout);
            this.Controls.Add(this.lblTimeoutDescription);
            this.Controls.Add(this.spcExplorerListContainer);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnStart);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PageMacroList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.spcExplorerListContainer.Panel1.ResumeLayout(false);
            this.spcExplorerListContainer.Panel2.ResumeLayout(false);
            this.spcExplorerListContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
