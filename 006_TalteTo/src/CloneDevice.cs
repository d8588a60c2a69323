/*
 * A dialog that lets the user pick info pages from the matrices, export them to an XML clone file,
 * or clone a device from such a file, all through the shared PageHandler. Export and clone only
 * start a job on the handler. Each start shows a marquee bar, disables Close and enables Cancel.
 * The handler's WorkFinishedEvent resets that state and fills the error tab from the returned
 * code, page list or exception. While either bar is visible the form refuses to close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MatrixAdministrator;
using MyPage;
using TalteToLanguage;

namespace TalteTo
{
    public partial class CloneDevice : Form
    {
        #region MemberVariables
        private IContainer components;
        private TreeView tevMatrices;
        private ListView livCloneList;
        private SplitContainer spcSplitter;
        private Button btnClose;
        private Button btnExport;
        private Button btnClone;
        private ProgressBar pgbExport;
        private ProgressBar pgbClone;
        private Button btnLoad;
        private ColumnHeader cmhMatrix;
        private ColumnHeader cmhRow;
        private Timer tmrDragDropTimer;
        private Button btnChoose;
        private TextBox tbxCloneFile;
        private NumericUpDown nudTimeout;
        private Label lblTimeout;
        private Button btnCancel;
        private Label lblChooseFile;
        private TabControl tbcFunctionTab;
        private TabPage tbpExportClone;
        private TabPage tbpCloneDevice;
        private TabPage tbpError;
        private Label lblException;
        private ListView livErrorPages;
        private ColumnHeader cmhIdentifier;
        private ColumnHeader cmhReadMatrix;
        private ColumnHeader cmhReadChannel;
        private ColumnHeader cmhReadRow;
        private ColumnHeader cmhReadColumn;
        /// <summary>
        /// Used both to load pages for the tree and to run export and clone jobs; the constructor
        /// subscribes to its WorkFinishedEvent.
        /// </summary>
        private PageHandler _pghMatrixAdministartor;
        /// <summary>
        /// Passed unchanged to createCloneFile; nothing else in this form reads it.
        /// </summary>
        private int _intMaxColumns;
        /// <summary>
        /// Display names for the tree; entry i is loaded as matrix number i + 1, and null leaves
        /// the tree empty on load.
        /// </summary>
        private string[] _strMatrices;
        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because the language strings below are written into
        /// the controls it creates.
        /// </summary>
        public CloneDevice(PageHandler pghMatrixAdministartor, int intMaxColumns, string[] strMatrices)
        {
            InitializeComponent();
            _pghMatrixAdministartor = pghMatrixAdministartor;
            _intMaxColumns = intMaxColumns;
            _strMatrices = strMatrices;
            // Every export or clone result comes back through this handler, which is the only
            // place the progress bars are hidden other than Cancel.
            _pghMatrixAdministartor.WorkFinishedEvent += _pghMatrixAdministartor_WorkFinishedEvent;
            //set languagestrings
            ResourceFormatter rfmMaster = ResourceFormatter.CreateInstance();
            //title
            this.Text = rfmMaster.getString("clone");
            //description
            lblTimeout.Text = rfmMaster.getString("timeoutdescription");
            lblChooseFile.Text = rfmMaster.getString("choosedata");
            //export
            tbpExportClone.Text = rfmMaster.getString("exportfile");
            btnLoad.Text = rfmMaster.getString("load");
            cmhMatrix.Text = rfmMaster.getString("matrix");
            cmhRow.Text = rfmMaster.getString("row");
            btnExport.Text = rfmMaster.getString("export");
            //import
            tbpCloneDevice.Text = rfmMaster.getString("clone");
            btnChoose.Text = rfmMaster.getString("choose");
            btnClone.Text = rfmMaster.getString("clone");
            //general
            btnCancel.Text = rfmMaster.getString("cancel");
            btnClose.Text = rfmMaster.getString("close");
            //error
            tbpError.Text = rfmMaster.getString("error");
            cmhIdentifier.Text = rfmMaster.getString("identifier");
            cmhReadMatrix.Text = rfmMaster.getString("matrix");
            cmhReadChannel.Text = rfmMaster.getString("channel");
            cmhReadRow.Text = rfmMaster.getString("row");
            cmhReadColumn.Text = rfmMaster.getString("column");
            // The designer adds tbpError to the tab control; removing it here means the dialog
            // opens without an error tab until a job reports one.
            hideErrorTab();
        }

        #endregion Constructor

        #region DiposeAnddInitializeComponent

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// livCloneList's MouseDown and MouseUp start and stop tmrDragDropTimer, whose Tick starts
        /// the drag, so a press held past the timer's default 100 ms interval becomes a drag.
        /// Export, Clone and Cancel start disabled and both progress bars start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tevMatrices = new System.Windows.Forms.TreeView();
            this.livCloneList = new System.Windows.Forms.ListView();
            this.cmhMatrix = new System.Windows.Forms.ColumnHeader();
            this.cmhRow = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.spcSplitter = new System.Windows.Forms.SplitContainer();
            this.btnLoad = new System.Windows.Forms.Button();
            this.pgbExport = new System.Windows.Forms.ProgressBar();
            this.pgbClone = new System.Windows.Forms.ProgressBar();
            this.btnClone = new System.Windows.Forms.Button();
            this.tmrDragDropTimer = new System.Windows.Forms.Timer(this.components);
            this.btnChoose = new System.Windows.Forms.Button();
            this.tbxCloneFile = new System.Windows.Forms.TextBox();
            this.nudTimeout = new System.Windows.Forms.NumericUpDown();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblChooseFile = new System.Windows.Forms.Label();
            this.tbcFunctionTab = new System.Windows.Forms.TabControl();
            this.tbpExportClone = new System.Windows.Forms.TabPage();
            this.tbpCloneDevice = new System.Windows.Forms.TabPage();
            this.tbpError = new System.Windows.Forms.TabPage();
            this.lblException = new System.Windows.Forms.Label();
            this.livErrorPages = new System.Windows.Forms.ListView();
            this.cmhIdentifier = new System.Windows.Forms.ColumnHeader();
            this.cmhReadMatrix = new System.Windows.Forms.ColumnHeader();
            this.cmhReadChannel = new System.Windows.Forms.ColumnHeader();
            this.cmhReadRow = new System.Windows.Forms.ColumnHeader();
            this.cmhReadColumn = new System.Windows.Forms.ColumnHeader();
            this.spcSplitter.Panel1.SuspendLayout();
            this.spcSplitter.Panel2.SuspendLayout();
            this.spcSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
            this.tbcFunctionTab.SuspendLayout();
            this.tbpExportClone.SuspendLayout();
            this.tbpCloneDevice.SuspendLayout();
            this.tbpError.SuspendLayout();
            this.SuspendLayout();
            // 
            // tevMatrices
            // 
            this.tevMatrices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tevMatrices.Location = new System.Drawing.Point(0, 0);
            this.tevMatrices.Name = "tevMatrices";
            this.tevMatrices.Size = new System.Drawing.Size(448, 155);
            this.tevMatrices.TabIndex = 0;
            this.tevMatrices.DoubleClick += new System.EventHandler(this.tevMatrices_DoubleClick);
            // 
            // livCloneList
            // 
            this.livCloneList.AllowDrop = true;
            this.livCloneList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmhMatrix,
            this.cmhRow});
            this.livCloneList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.livCloneList.FullRowSelect = true;
            this.livCloneList.GridLines = true;
            this.livCloneList.Location = new System.Drawing.Point(0, 0);
            this.livCloneList.MultiSelect = false;
            this.livCloneList.Name = "livCloneList";
            this.livCloneList.Size = new System.Drawing.Size(448, 181);
            this.livCloneList.TabIndex = 1;
            this.livCloneList.UseCompatibleStateImageBehavior = false;
            this.livCloneList.View = System.Windows.Forms.View.Details;
            this.livCloneList.DragDrop += new System.Windows.Forms.DragEventHandler(this.livCloneList_DragDrop);
            this.livCloneList.DragEnter += new System.Windows.Forms.DragEventHandler(this.livCloneList_DragEnter);
            this.livCloneList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.livCloneList_KeyDown);
            this.livCloneList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.StartDragDropTimer);
            this.livCloneList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.StopDragDropTimer);
            // 
            // cmhMatrix
            // 
            this.cmhMatrix.Text = "cmhMatrix";
            this.cmhMatrix.Width = 173;
            // 
            // cmhRow
            // 
            this.cmhRow.Text = "cmhRow";
            this.cmhRow.Width = 286;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(349, 518);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(125, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Enabled = false;
            this.btnExport.Location = new System.Drawing.Point(329, 382);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(125, 23);
            this.btnExport.TabIndex = 4;
            this.btnExport.Text = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // spcSplitter
            // 
            this.spcSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.spcSplitter.Location = new System.Drawing.Point(6, 36);
            this.spcSplitter.Name = "spcSplitter";
            this.spcSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spcSplitter.Panel1
            // 
            this.spcSplitter.Panel1.Controls.Add(this.tevMatrices);
            // 
            // spcSplitter.Panel2
            // 
            this.spcSplitter.Panel2.Controls.Add(this.livCloneList);
            this.spcSplitter.Size = new System.Drawing.Size(448, 340);
            this.spcSplitter.SplitterDistance = 155;
            this.spcSplitter.TabIndex = 2;
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoad.Location = new System.Drawing.Point(329, 7);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(125, 23);
            this.btnLoad.TabIndex = 8;
            this.btnLoad.Text = "btnLoad";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // pgbExport
            // 
            this.pgbExport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbExport.Location = new System.Drawing.Point(6, 382);
            this.pgbExport.Name = "pgbExport";
            this.pgbExport.Size = new System.Drawing.Size(317, 23);
            this.pgbExport.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pgbExport.TabIndex = 5;
            this.pgbExport.Visible = false;
            // 
            // pgbClone
            // 
            this.pgbClone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbClone.Location = new System.Drawing.Point(6, 6);
            this.pgbClone.Name = "pgbClone";
            this.pgbClone.Size = new System.Drawing.Size(317, 23);
            this.pgbClone.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pgbClone.TabIndex = 8;
            this.pgbClone.Visible = false;
            // 
            // btnClone
            // 
            this.btnClone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClone.Enabled = false;
            this.btnClone.Location = new System.Drawing.Point(329, 6);
            this.btnClone.Name = "btnClone";
            this.btnClone.Size = new System.Drawing.Size(125, 23);
            this.btnClone.TabIndex = 8;
            this.btnClone.Text = "btnClone";
            this.btnClone.UseVisualStyleBackColor = true;
            this.btnClone.Click += new System.EventHandler(this.btnClone_Click);
            // 
            // tmrDragDropTimer
            // 
            this.tmrDragDropTimer.Tick += new System.EventHandler(this.StartDragDrop);
            // 
            // btnChoose
            // 
            this.btnChoose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChoose.Location = new System.Drawing.Point(349, 38);
            this.btnChoose.Name = "btnChoose";
            this.btnChoose.Size = new System.Drawing.Size(125, 23);
            this.btnChoose.TabIndex = 11;
            this.btnChoose.Text = "btnChoose";
            this.btnChoose.UseVisualStyleBackColor = true;
            this.btnChoose.Click += new System.EventHandler(this.btnChoose_Click);
            // 
            // tbxCloneFile
            // 
            this.tbxCloneFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxCloneFile.Enabled = false;
            this.tbxCloneFile.Location = new System.Drawing.Point(143, 38);
            this.tbxCloneFile.Name = "tbxCloneFile";
            this.tbxCloneFile.Size = new System.Drawing.Size(200, 20);
            this.tbxCloneFile.TabIndex = 10;
            // 
            // nudTimeout
            // 
            this.nudTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudTimeout.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudTimeout.Location = new System.Drawing.Point(349, 12);
            this.nudTimeout.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudTimeout.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudTimeout.Name = "nudTimeout";
            this.nudTimeout.Size = new System.Drawing.Size(125, 20);
            this.nudTimeout.TabIndex = 12;
            this.nudTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudTimeout.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // lblTimeout
            // 
            this.lblTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTimeout.Location = new System.Drawing.Point(18, 12);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(325, 20);
            this.lblTimeout.TabIndex = 13;
            this.lblTimeout.Text = "lblTimeout";
            this.lblTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new System.Drawing.Point(12, 518);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(125, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblChooseFile
            // 
            this.lblChooseFile.Location = new System.Drawing.Point(18, 35);
            this.lblChooseFile.Name = "lblChooseFile";
            this.lblChooseFile.Size = new System.Drawing.Size(119, 23);
            this.lblChooseFile.TabIndex = 15;
            this.lblChooseFile.Text = "lblChoosFile";
            this.lblChooseFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbcFunctionTab
            // 
            this.tbcFunctionTab.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbcFunctionTab.Controls.Add(this.tbpExportClone);
            this.tbcFunctionTab.Controls.Add(this.tbpCloneDevice);
            this.tbcFunctionTab.Controls.Add(this.tbpError);
            this.tbcFunctionTab.Location = new System.Drawing.Point(12, 64);
            this.tbcFunctionTab.Name = "tbcFunctionTab";
            this.tbcFunctionTab.SelectedIndex = 0;
            this.tbcFunctionTab.Size = new System.Drawing.Size(468, 437);
            this.tbcFunctionTab.TabIndex = 16;
            // 
            // tbpExportClone
            // 
            this.tbpExportClone.Controls.Add(this.pgbExport);
            this.tbpExportClone.Controls.Add(this.btnLoad);
            this.tbpExportClone.Controls.Add(this.btnExport);
            this.tbpExportClone.Controls.Add(this.spcSplitter);
            this.tbpExportClone.Location = new System.Drawing.Point(4, 22);
            this.tbpExportClone.Name = "tbpExportClone";
            this.tbpExportClone.Padding = new System.Windows.Forms.Padding(3);
            this.tbpExportClone.Size = new System.Drawing.Size(460, 411);
            this.tbpExportClone.TabIndex = 0;
            this.tbpExportClone.Text = "tbpExportClone";
            this.tbpExportClone.UseVisualStyleBackColor = true;
            // 
            // tbpCloneDevice
            // 
            this.tbpCloneDevice.Controls.Add(this.pgbClone);
            this.tbpCloneDevice.Controls.Add(this.btnClone);
            this.tbpCloneDevice.Location = new System.Drawing.Point(4, 22);
            this.tbpCloneDevice.Name = "tbpCloneDevice";
            this.tbpCloneDevice.Padding = new System.Windows.Forms.Padding(3);
            this.tbpCloneDevice.Size = new System.Drawing.Size(460, 411);
            this.tbpCloneDevice.TabIndex = 1;
            this.tbpCloneDevice.Text = "tbpCloneDevice";
            this.tbpCloneDevice.UseVisualStyleBackColor = true;
            // 
            // tbpError
            // 
            this.tbpError.Controls.Add(this.lblException);
            this.tbpError.Controls.Add(this.livErrorPages);
            this.tbpError.Location = new System.Drawing.Point(4, 22);
            this.tbpError.Name = "tbpError";
            this.tbpError.Size = new System.Drawing.Size(460, 411);
            this.tbpError.TabIndex = 2;
            this.tbpError.Text = "tbpError";
            this.tbpError.UseVisualStyleBackColor = true;
            // 
            // lblException
            // 
            this.lblException.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblException.BackColor = System.Drawing.Color.Gray;
            this.lblException.ForeColor = System.Drawing.Color.White;
            this.lblException.Location = new System.Drawing.Point(4, 276);
            this.lblException.Name = "lblException";
            this.lblException.Size = new System.Drawing.Size(453, 135);
            this.lblException.TabIndex = 21;
            // 
            // livErrorPages
            // 
            this.livErrorPages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.livErrorPages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmhIdentifier,
            this.cmhReadMatrix,
            this.cmhReadChannel,
            this.cmhReadRow,
            this.cmhReadColumn});
            this.livErrorPages.FullRowSelect = true;
            this.livErrorPages.GridLines = true;
            this.livErrorPages.Location = new System.Drawing.Point(3, 3);
            this.livErrorPages.Name = "livErrorPages";
            this.livErrorPages.Size = new System.Drawing.Size(454, 270);
            this.livErrorPages.TabIndex = 19;
            this.livErrorPages.UseCompatibleStateImageBehavior = false;
            this.livErrorPages.View = System.Windows.Forms.View.Details;
            this.livErrorPages.KeyDown += new System.Windows.Forms.KeyEventHandler(this.livErrorPages_KeyDown);
            // 
            // cmhIdentifier
            // 
            this.cmhIdentifier.Text = "cmhIdentifier";
            this.cmhIdentifier.Width = 240;
            // 
            // cmhReadMatrix
            // 
            this.cmhReadMatrix.Text = "cmhReadMatrix";
            this.cmhReadMatrix.Width = 50;
            // 
            // cmhReadChannel
            // 
            this.cmhReadChannel.Text = "cmhReadChannel";
            this.cmhReadChannel.Width = 50;
            // 
            // cmhReadRow
            // 
            this.cmhReadRow.Text = "cmhReadRow";
            this.cmhReadRow.Width = 50;
            // 
            // cmhReadColumn
            // 
            this.cmhReadColumn.Text = "cmhReadColumn";
            this.cmhReadColumn.Width = 50;
            // 
            // CloneDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 553);
            this.Controls.Add(this.tbcFunctionTab);
            this.Controls.Add(this.lblChooseFile);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblTimeout);
            this.Controls.Add(this.nudTimeout);
            this.Controls.Add(this.btnChoose);
            this.Controls.Add(this.tbxCloneFile);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 550);
            this.Name = "CloneDevice";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CloneDevice";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CloneDevice_FormClosing);
            this.spcSplitter.Panel1.ResumeLayout(false);
            this.spcSplitter.Panel2.ResumeLayout(false);
            this.spcSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
            this.tbcFunctionTab.ResumeLayout(false);
            this.tbpExportClone.ResumeLayout(false);
            this.tbpCloneDevice.ResumeLayout(false);
            this.tbpError.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion DiposeAnddInitializeComponent

        #region EventHandlers

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Both bars are stopped because the form does not record which job is running; hiding
            // them also re-enables Close and lets FormClosing pass.
            stopMarquee(pgbClone);
            stopMarquee(pgbExport);
            _pghMatrixAdministartor.stopWork();
            btnCancel.Enabled = false;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CloneDevice_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A visible progress bar is the only sign that a job is running, so closing by any
            // means is refused until WorkFinishedEvent or Cancel hides the bars.
            if (pgbExport.Visible ||  pgbClone.Visible)
            {
                e.Cancel = true;
            }
        }

        private void btnChoose_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgFiledialog = new OpenFileDialog();
            // The file need not exist, so a new name can be typed as an export target; clone is
            // still gated on existence below.
            dlgFiledialog.CheckFileExists = false;
            dlgFiledialog.CheckPathExists = true;
            dlgFiledialog.Filter = "xml files (*.xml)|*.xml";
            dlgFiledialog.Multiselect = false;
            if (tbxCloneFile.Text != null && tbxCloneFile.Text != "")
            {
                dlgFiledialog.FileName = tbxCloneFile.Text;
            }
            else
            {
                // With no earlier choice, the suggested name is built from the handler's
                // SecondaryAddress.
                dlgFiledialog.FileName = "VELNEFEN energy master "+_pghMatrixAdministartor.SecondaryAddress.ToString()+".xml";
            }
            if (dlgFiledialog.ShowDialog() == DialogResult.OK)
            {
                tbxCloneFile.Text = dlgFiledialog.FileName;
                // Clone is reset first so a newly chosen file that does not exist leaves it
                // disabled.
                btnClone.Enabled = false;
                if (System.IO.File.Exists(tbxCloneFile.Text))
                {
                    btnClone.Enabled = true;
                }
                // Export needs both a file name and at least one page in the clone list.
                if (livCloneList.Items.Count > 0)
                {
                    btnExport.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Lists every matrix with its rows (the valid info pages of column 0 from row 0 on, up to
        /// the first position without a page); the row nodes carry their info page.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            // The row scan calls loadPage once per row plus once more to stop, so it can take a
            // while.
            this.Cursor = Cursors.WaitCursor;
            tevMatrices.Nodes.Clear();
            if (_strMatrices != null)
            {
                for (int intMatrix = 0; intMatrix < _strMatrices.Length; intMatrix++)
                {
                    TreeNode tnMatrix = new TreeNode(_strMatrices[intMatrix]);
                    // The loop has no bound; it ends only when loadPage returns something that is
                    // not a ValidPage, since the as cast turns that into null.
                    for (int intRow = 0; ; intRow++)
                    {
                        // Matrix numbers are one-based here: with two names, loadPage is called
                        // with 1 and then 2 as the first argument.
                        ValidPage vapInfoPage = _pghMatrixAdministartor.loadPage(intMatrix + 1, 0, intRow, 0) as ValidPage;
                        if (vapInfoPage == null)
                        {
                            break;
                        }
                        TreeNode tnRow = new TreeNode(vapInfoPage.Identifier);
                        tnRow.Tag = vapInfoPage;
                        tnMatrix.Nodes.Add(tnRow);
                    }
                    tevMatrices.Nodes.Add(tnMatrix);
                    tnMatrix.Expand();
                }
            }
            this.Cursor = Cursors.Default;
        }

        private void tevMatrices_DoubleClick(object sender, EventArgs e)
        {
            // Only row nodes have a Parent, so double-clicking a matrix node adds nothing; the
            // same row can be added more than once.
            if (tevMatrices.SelectedNode != null && tevMatrices.SelectedNode.Parent != null)
            {
                // Export is enabled only if the file name is longer than three characters, for
                // example "a.xml".
                if (tbxCloneFile.Text != "" && tbxCloneFile.Text.Length > 3)
                {
                    btnExport.Enabled = true;
                }
                ListViewItem livItem = new ListViewItem(tevMatrices.SelectedNode.Parent.Text);
                livItem.SubItems.Add(tevMatrices.SelectedNode.Text);
                livItem.Tag = tevMatrices.SelectedNode.Tag;
                livCloneList.Items.Add(livItem);
            }
        }

        private void livCloneList_KeyDown(object sender, KeyEventArgs e)
        {
            // MultiSelect is false, so at most one item is removed per key press.
            if (e.KeyCode == Keys.Delete)
            {
                if (livCloneList.SelectedItems != null && livCloneList.SelectedItems.Count > 0)
                {
                    foreach (ListViewItem livItem in livCloneList.SelectedItems)
                    {
                        livCloneList.Items.Remove(livItem);
                    }
                }
                // Export is disabled once the list is empty, matching the check in
                // btnChoose_Click.
                if (livCloneList.Items.Count <= 0)
                {
                    btnExport.Enabled = false;
                }
            }
        }

        private void StartDragDropTimer(object sender, MouseEventArgs e)
        {
            tmrDragDropTimer.Start();
        }

        private void StopDragDropTimer(object sender, MouseEventArgs e)
        {
            tmrDragDropTimer.Stop();
        }

        private void StartDragDrop(object sender, EventArgs e)
        {
            // Stopping the timer first keeps another Tick from starting a second drag once
            // DoDragDrop returns.
            tmrDragDropTimer.Stop();
            livCloneList.DoDragDrop(livCloneList.SelectedItems, DragDropEffects.Move);
        }

        private void livCloneList_DragEnter(object sender, DragEventArgs e)
        {
            // Only drags carrying a ListView selection collection, which is what StartDragDrop
            // sends, get Move; any other data leaves Effect at None, so DragDrop is not raised.
            int formatslength = e.Data.GetFormats().Length - 1;
            for (int i = 0; i <= formatslength; i++)
            {
                if (e.Data.GetFormats()[i].Equals("System.Windows.Forms.ListView+SelectedListViewItemCollection"))
                {
                    //can move items to another listview
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Reorders the list by dropping the selection on another item. With A,B,C,D, dropping A on
        /// C gives index 3, insert makes A,B,C,A',D, removal leaves B,C,A',D. Dropping D on B gives
        /// index 1 and leaves A,D',B,C. A drop on empty space or with nothing selected does
        /// nothing.
        /// </summary>
        private void livCloneList_DragDrop(object sender, DragEventArgs e)
        {
            Point ptMouse;
            ListViewItem lviTarget;
            //get mouse position
            ptMouse = this.livCloneList.PointToClient(new Point(e.X, e.Y));
            //get current item
            lviTarget = this.livCloneList.GetItemAt(ptMouse.X, ptMouse.Y);

            //check if items have been dropped on an item
            if (this.livCloneList.SelectedItems.Count > 0 && lviTarget != null)
            {
                int intFocusedIndex = lviTarget.Index;
                ListViewItem[] arrSelectedListViewItems = new ListViewItem[this.livCloneList.SelectedItems.Count];
                for (int i = 0; i <= this.livCloneList.SelectedItems.Count - 1; i++)
                {
                    // The selection is copied into an array because inserting and removing items
                    // below changes SelectedItems while the loop runs.
                    arrSelectedListViewItems[i] = this.livCloneList.SelectedItems[i];
                }

                for (int i = 0; i < arrSelectedListViewItems.GetLength(0); i++)
                {
                    ListViewItem selectionItem = arrSelectedListViewItems[i];
                    int intNewListViewIndex = intFocusedIndex;
                    if (selectionItem.Index == intNewListViewIndex)
                    {
                        // Dropping an item on itself ends the whole handler, so no later item in
                        // the selection is moved.
                        return;
                    }

                    if (selectionItem.Index < intNewListViewIndex)
                    {
                        // Moving down, the target is one past the drop item, because removing the
                        // original afterwards shifts everything above it up by one.
                        intNewListViewIndex = intNewListViewIndex + 1;
                    }
                    else
                    {
                        intNewListViewIndex = intFocusedIndex + i;
                    }

                    // The copy is inserted before the original is removed, so the index computed
                    // from the old positions still points at the intended slot.
                    ListViewItem lviItem = (ListViewItem)selectionItem.Clone();
                    this.livCloneList.Items.Insert(intNewListViewIndex, lviItem);
                    this.livCloneList.Items.Remove(selectionItem);
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // The bar, Cancel and the cleared error tab stay in this state until WorkFinishedEvent
            // or Cancel resets them.
            startMarquee(pgbExport);
            btnCancel.Enabled = true;
            hideErrorTab();
            List<ValidPage> objPages = new List<ValidPage>(20);
            // Pages are collected in list order, so a drag reorder changes the order handed to
            // createCloneFile; a Tag that fails the cast is skipped.
            foreach (ListViewItem lviItem in livCloneList.Items)
            {
                try
                {
                    objPages.Add((ValidPage)lviItem.Tag);
                }
                catch (Exception) {}
            }
            // The timeout comes from nudTimeout, which ranges from 5 to 1000 in steps of 10 with a
            // default of 100.
            _pghMatrixAdministartor.createCloneFile(tbxCloneFile.Text,objPages,_intMaxColumns,(int)nudTimeout.Value);
        }

        private void btnClone_Click(object sender, EventArgs e)
        {
            // This is the fallback value if the page at position 0,0,0,0 cannot be read.
            int intLoclevel = 3;
            startMarquee(pgbClone);
            btnCancel.Enabled = true;
            hideErrorTab();
            //get loclevel
            try
            {
                // A null result or one that is not a ValidPage throws here, and the catch keeps
                // the fallback of 3.
                intLoclevel = ((ValidPage)_pghMatrixAdministartor.loadPage(0, 0, 0, 0)).CurrentLoclevel;
            }
            catch (Exception) {}
            _pghMatrixAdministartor.createCloneDevice(tbxCloneFile.Text, intLoclevel, (int)nudTimeout.Value);
        }

        private void livErrorPages_KeyDown(object sender, KeyEventArgs e)
        {
            //copy to clipboard
            if (e.Control && e.KeyCode == System.Windows.Forms.Keys.C)
            {
                ResourceFormatter rfmMaster = ResourceFormatter.CreateInstance();
                ValidPage objPage = null;
                StringBuilder sbOutput = new StringBuilder(300);
                //append names of columns to string
                sbOutput.Append(rfmMaster.getString("identifier") + "\t"
                    + rfmMaster.getString("matrix") + "\t"
                    + rfmMaster.getString("channel") + "\t"
                    + rfmMaster.getString("row") + "\t"
                    + rfmMaster.getString("column") + Environment.NewLine);
                //append data lines to output string
                foreach (ListViewItem lviItem in livErrorPages.SelectedItems)
                {
                    try
                    {
                        // Rows whose Tag is not a ValidPage are skipped by the empty catch; each
                        // data line ends with a tab before the newline.
                        objPage=(ValidPage)lviItem.Tag;
                        sbOutput.Append(objPage.Identifier + "\t"
                            + objPage.Matrix.ToString() + "\t"
                            + objPage.Channel.ToString() + "\t"
                            + objPage.ReadRow.ToString() + "\t"
                            + objPage.ReadColumn.ToString() + "\t"
                            + Environment.NewLine);
                    }
                    catch(Exception) { }
                }
                //write string to clipboard
                Clipboard.SetData(DataFormats.Text, sbOutput.ToString());
            }
        }

        #endregion EventHandlers

        #region WorkMethods

        private void startMarquee(ProgressBar pgbProgress)
        {
            // Close is disabled while a job runs, and the bar's visibility is what FormClosing
            // checks.
            this.btnClose.Enabled = false;
            //set progressbar to marquee style
            //starts progressbar
            pgbProgress.Style = ProgressBarStyle.Marquee;
            pgbProgress.MarqueeAnimationSpeed = 100;
            pgbProgress.Visible = true;
        }

        private void stopMarquee(ProgressBar pgbProgress)
        {
            this.btnClose.Enabled = true;
            //stops progressbar
            pgbProgress.Style = ProgressBarStyle.Continuous;
            // Speed 0 and Continuous style stop the animation, so a bar hidden mid-job does not
            // keep animating when shown again.
            pgbProgress.MarqueeAnimationSpeed = 0;
            pgbProgress.Visible = false;
        }

        /// <summary>
        /// objError is an Int32 error code, a List&lt;ValidPage&gt; of failed pages, or null when the job threw. Any
        /// exception text is appended after the code text, so both can show at once.
        /// </summary>
        void _pghMatrixAdministartor_WorkFinishedEvent(object objError, Exception excExcpetion)
        {
            //stop progressbars
            stopMarquee(pgbClone);
            // Both bars are stopped because one event serves both export and clone.
            stopMarquee(pgbExport);
            btnCancel.Enabled = false;
            //clone emable clonebutton if file exists
            if (System.IO.File.Exists(tbxCloneFile.Text))
            {
                btnClone.Enabled = true;
            }
            //check if error returned is an error code
            if (objError is System.Int32)
            {
                int intErrorCode = (int)objError;
                // Code 0 means no error, and the error tab stays hidden.
                if (intErrorCode != 0)
                {
                    showErrorTab();
                    lblException.Text = ResourceFormatter.CreateInstance().getString("error") + "\t" + intErrorCode.ToString();
                }
            }
            //check if a list of error pages return and is not an empty list.
            else if (objError is List<ValidPage>)
            {
                List<ValidPage> objErrorPages = (List<ValidPage>)objError;
                // The list was emptied by hideErrorTab when the job started, so it shows only this
                // run's failed pages; an empty list shows no tab.
                if (objErrorPages != null && objErrorPages.Count > 0)
                {
                    showErrorTab();
                    ListViewItem livItem = null;
                    foreach (ValidPage objPage in objErrorPages)
                    {
                        livItem = new ListViewItem(objPage.Identifier);
                        livItem.Tag = objPage;
                        livItem.SubItems.Add(objPage.Matrix.ToString());
                        livItem.SubItems.Add(objPage.Channel.ToString());
                        livItem.SubItems.Add(objPage.ReadRow.ToString());
                        livItem.SubItems.Add(objPage.ReadColumn.ToString());
                        livErrorPages.Items.Add(livItem);
                    }
                    livErrorPages.Refresh();
                }
            }

            //check if an exception was thrown
            if (excExcpetion != null)
            {
                // The exception is appended after any code text, so with no code the label starts
                // with a blank line.
                lblException.Text = lblException.Text+Environment.NewLine+excExcpetion.ToString();
                showErrorTab();
            }
        }
        #endregion WorkMethods

        #region HelpMethods

        private void showErrorTab()
        {
            // The tab is added and selected only once; later calls leave the user's current tab
            // selection alone.
            if (!tbcFunctionTab.TabPages.Contains(tbpError))
            {
                tbcFunctionTab.TabPages.Add(tbpError);
                tbcFunctionTab.SelectedTab = tbpError;
            }
        }

        private void hideErrorTab()
        {
            // The list and label are cleared along with the tab, so each new job starts with empty
            // error content.
            livErrorPages.Items.Clear();
            lblException.Text = "";
            tbcFunctionTab.TabPages.Remove(tbpError);
        }

        #endregion HelpMethods
    }
}
