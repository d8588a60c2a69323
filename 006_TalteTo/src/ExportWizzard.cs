/*
 * Three-step wizard that exports matrix data to a file. showStep switches step panels that are
 * stacked at one location and enables Back, Next and Finish by step index. The constructor
 * registers the CSV export as the only format and selects it, which loads that export's
 * configurator control. Finish requires a file name and a checked matrix, then exportData writes
 * the headers, each checked matrix and finally the file under a progress window. On success the
 * dialog closes with OK; any exception is shown in a message box and the wizard stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IData;
using MatrixAdministrator;
using TalteToLanguage;

namespace DataExportWizzard
{
    /// <summary>
    /// Exports the pages of the chosen matrices: step 1 chooses the matrices, step 2 the format
    /// (a data export and its settings), step 3 the file; Finish writes the header pages and every
    /// row of the chosen matrices through the export into the file.
    /// </summary>
    public class ExportWizzard : Form
    {
        private PageHandler _pghPageHandler;
        /// <summary>
        /// exportData requests rows 0 to _intMaxRows - 1 of each matrix.
        /// </summary>
        private int _intMaxRows;
        private int _intMaxColumns;
        /// <summary>
        /// Same order as the cmbFormat items, so list index i picks export i.
        /// </summary>
        private List<IDataExport> _arlDataExports = new List<IDataExport>();
        /// <summary>
        /// Array index equals step number: 0 choose data, 1 format, 2 save.
        /// </summary>
        private Panel[] _pnlSteps;
        private int _intStep;

        private System.ComponentModel.IContainer components = null;
        private Panel pnlChooseData;
        private Label lblChooseData;
        private CheckedListBox clbMatrices;
        private Panel pnlFormat;
        private Label lblFormat;
        private ComboBox cmbFormat;
        private GroupBox grpFormatSettings;
        private Panel pnlSave;
        private Label lblFileName;
        private TextBox tbxFileName;
        private Button btnSaveAs;
        private Button btnBack;
        private Button btnNext;
        private Button btnFinish;
        private Button btnCancel;

        public ExportWizzard(PageHandler pghPageHandler, string[] strMatrices, int intMaxRows, int intMaxColumns)
        {
            InitializeComponent();
            _pghPageHandler = pghPageHandler;
            _intMaxRows = intMaxRows;
            _intMaxColumns = intMaxColumns;

            ResourceFormatter rfrMessage = ResourceFormatter.CreateInstance();
            this.Text = rfrMessage.getString("export");
            lblChooseData.Text = rfrMessage.getString("choosedata");
            lblFormat.Text = rfrMessage.getString("format");
            grpFormatSettings.Text = rfrMessage.getString("formatsettings");
            lblFileName.Text = rfrMessage.getString("filename");
            btnSaveAs.Text = rfrMessage.getString("saveas");
            btnBack.Text = rfrMessage.getString("back");
            btnNext.Text = rfrMessage.getString("next");
            btnFinish.Text = rfrMessage.getString("finish");
            btnCancel.Text = rfrMessage.getString("cancel");

            // Every matrix is offered and chosen; the matrix number is the list index + 1.
            if (strMatrices != null)
            {
                foreach (string strMatrix in strMatrices)
                {
                    clbMatrices.Items.Add(strMatrix, true);
                }
            }

            // Must be filled before SelectedIndex is set, since the selection handler reads this
            // list.
            _arlDataExports.Add(new DataExportCSV.CSVDataExport());
            foreach (IDataExport devExport in _arlDataExports)
            {
                cmbFormat.Items.Add(devExport.Name);
            }
            // Raises SelectedIndexChanged, which places the CSV configurator into the settings
            // group.
            cmbFormat.SelectedIndex = 0;

            _pnlSteps = new Panel[] { pnlChooseData, pnlFormat, pnlSave };
            showStep(0);
        }

        /// <summary>
        /// The export the format step has chosen.
        /// </summary>
        private IDataExport DataExport
        {
            get { return _arlDataExports[cmbFormat.SelectedIndex]; }
        }

        private void showStep(int intStep)
        {
            _intStep = intStep;
            for (int i = 0; i < _pnlSteps.Length; i++)
            {
                _pnlSteps[i].Visible = (i == intStep);
            }
            // With three steps: step 0 enables only Next, step 1 enables Back and Next, step 2
            // enables Back and Finish. This keeps the step index within 0–2.
            btnBack.Enabled = intStep > 0;
            btnNext.Enabled = intStep < _pnlSteps.Length - 1;
            btnFinish.Enabled = intStep == _pnlSteps.Length - 1;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            showStep(_intStep - 1);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Without a chosen matrix there is nothing to export.
            if (_intStep == 0 && clbMatrices.CheckedIndices.Count == 0)
            {
                return;
            }
            showStep(_intStep + 1);
        }

        private void cmbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Removes the previous configurator so only the chosen export's settings show.
            grpFormatSettings.Controls.Clear();
            UserControl ctlConfigurator = DataExport.ConfiguratorControl;
            ctlConfigurator.Location = new System.Drawing.Point(8, 18);
            grpFormatSettings.Controls.Add(ctlConfigurator);
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfdSave = new SaveFileDialog();
            sfdSave.Title = ResourceFormatter.CreateInstance().getString("saveas");
            // Strips ampersands from the export name, so "&CSV" gives "CSV (*.csv)|*.csv". The
            // extension is always csv.
            sfdSave.Filter = DataExport.Name.Replace("&", "") + " (*.csv)|*.csv";
            // Starts from the typed name; a cancelled dialog leaves the text unchanged.
            sfdSave.FileName = tbxFileName.Text;
            if (sfdSave.ShowDialog() == DialogResult.OK)
            {
                tbxFileName.Text = sfdSave.FileName;
            }
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            // Rechecked here because matrices can be unchecked after leaving step 0.
            if (tbxFileName.Text.Trim() == "" || clbMatrices.CheckedIndices.Count == 0)
            {
                return;
            }
            CalculatedProgress cpgProgressWindow = new CalculatedProgress(true);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                cpgProgressWindow.MainProgressStartValue = 0;
                // One main step per checked matrix, e.g. three checked give 0 to 3 in steps of 1.
                cpgProgressWindow.MainProgressEndValue = clbMatrices.CheckedIndices.Count;
                cpgProgressWindow.MainProgressStepValue = 1;
                cpgProgressWindow.Show();

                // Runs synchronously inside the click handler, under the wait cursor.
                exportData(DataExport, cpgProgressWindow);

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ResourceFormatter.CreateInstance().getString("error"));
            }
            finally
            {
                // Runs on success and on failure alike.
                cpgProgressWindow.Close();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Header pages first, then all rows of each chosen matrix, then the file.
        /// </summary>
        private void exportData(IDataExport devExport, CalculatedProgress cpgProgressWindow)
        {
            // Built once and reused for every matrix, e.g. 4 rows give 0,1,2,3.
            List<int> arlRows = new List<int>(_intMaxRows);
            for (int intRow = 0; intRow < _intMaxRows; intRow++)
            {
                arlRows.Add(intRow);
            }

            // Headers are written once, before any matrix data.
            devExport.writeHeader(_pghPageHandler.getHeaderPages());
            // CheckedIndices runs in list order, so matrices go in ascending number into the same
            // export object.
            foreach (int intIndex in clbMatrices.CheckedIndices)
            {
                _pghPageHandler.collectData(devExport, intIndex + 1, arlRows, _intMaxColumns, cpgProgressWindow);
                // The sub-progress restarts for each matrix, then the main bar advances one step.
                cpgProgressWindow.resetSubProgress();
                cpgProgressWindow.MainProgressNextStep();
            }
            // The file is written last, after the export has collected all matrices.
            devExport.saveData(tbxFileName.Text);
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
            this.pnlChooseData = new System.Windows.Forms.Panel();
            this.lblChooseData = new System.Windows.Forms.Label();
            this.clbMatrices = new System.Windows.Forms.CheckedListBox();
            this.pnlFormat = new System.Windows.Forms.Panel();
            this.lblFormat = new System.Windows.Forms.Label();
            this.cmbFormat = new System.Windows.Forms.ComboBox();
            this.grpFormatSettings = new System.Windows.Forms.GroupBox();
            this.pnlSave = new System.Windows.Forms.Panel();
            this.lblFileName = new System.Windows.Forms.Label();
            this.tbxFileName = new System.Windows.Forms.TextBox();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlChooseData.SuspendLayout();
            this.pnlFormat.SuspendLayout();
            this.pnlSave.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlChooseData
            // 
            this.pnlChooseData.Controls.Add(this.lblChooseData);
            this.pnlChooseData.Controls.Add(this.clbMatrices);
            this.pnlChooseData.Location = new System.Drawing.Point(12, 12);
            this.pnlChooseData.Name = "pnlChooseData";
            this.pnlChooseData.Size = new System.Drawing.Size(400, 200);
            this.pnlChooseData.TabIndex = 0;
            // 
            // lblChooseData
            // 
            this.lblChooseData.Location = new System.Drawing.Point(0, 0);
            this.lblChooseData.Name = "lblChooseData";
            this.lblChooseData.Size = new System.Drawing.Size(400, 20);
            this.lblChooseData.TabIndex = 0;
            // 
            // clbMatrices
            // 
            this.clbMatrices.CheckOnClick = true;
            this.clbMatrices.Location = new System.Drawing.Point(0, 24);
            this.clbMatrices.Name = "clbMatrices";
            this.clbMatrices.Size = new System.Drawing.Size(400, 170);
            this.clbMatrices.TabIndex = 1;
            // 
            // pnlFormat
            // 
            this.pnlFormat.Controls.Add(this.lblFormat);
            this.pnlFormat.Controls.Add(this.cmbFormat);
            this.pnlFormat.Controls.Add(this.grpFormatSettings);
            this.pnlFormat.Location = new System.Drawing.Point(12, 12);
            this.pnlFormat.Name = "pnlFormat";
            this.pnlFormat.Size = new System.Drawing.Size(400, 200);
            this.pnlFormat.TabIndex = 1;
            // 
            // lblFormat
            // 
            this.lblFormat.Location = new System.Drawing.Point(0, 0);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(120, 21);
            this.lblFormat.TabIndex = 0;
            this.lblFormat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbFormat
            // 
            this.cmbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormat.Location = new System.Drawing.Point(126, 0);
            this.cmbFormat.Name = "cmbFormat";
            this.cmbFormat.Size = new System.Drawing.Size(274, 21);
            this.cmbFormat.TabIndex = 1;
            this.cmbFormat.SelectedIndexChanged += new System.EventHandler(this.cmbFormat_SelectedIndexChanged);
            // 
            // grpFormatSettings
            // 
            this.grpFormatSettings.Location = new System.Drawing.Point(0, 30);
            this.grpFormatSettings.Name = "grpFormatSettings";
            this.grpFormatSettings.Size = new System.Drawing.Size(400, 165);
            this.grpFormatSettings.TabIndex = 2;
            this.grpFormatSettings.TabStop = false;
            // 
            // pnlSave
            // 
            this.pnlSave.Controls.Add(this.lblFileName);
            this.pnlSave.Controls.Add(this.tbxFileName);
            this.pnlSave.Controls.Add(this.btnSaveAs);
            this.pnlSave.Location = new System.Drawing.Point(12, 12);
            this.pnlSave.Name = "pnlSave";
            this.pnlSave.Size = new System.Drawing.Size(400, 200);
            this.pnlSave.TabIndex = 2;
            // 
            // lblFileName
            // 
            this.lblFileName.Location = new System.Drawing.Point(0, 0);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(400, 20);
            this.lblFileName.TabIndex = 0;
            // 
            // tbxFileName
            // 
            this.tbxFileName.Location = new System.Drawing.Point(0, 24);
            this.tbxFileName.Name = "tbxFileName";
            this.tbxFileName.Size = new System.Drawing.Size(290, 20);
            this.tbxFileName.TabIndex = 1;
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Location = new System.Drawing.Point(296, 22);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(104, 23);
            this.btnSaveAs.TabIndex = 2;
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(12, 224);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 6;
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(130, 224);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(90, 23);
            this.btnBack.TabIndex = 3;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(226, 224);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(90, 23);
            this.btnNext.TabIndex = 4;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Location = new System.Drawing.Point(322, 224);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(90, 23);
            this.btnFinish.TabIndex = 5;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // ExportWizzard
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 259);
            this.Controls.Add(this.pnlChooseData);
            this.Controls.Add(this.pnlFormat);
            this.Controls.Add(this.pnlSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnFinish);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportWizzard";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.pnlChooseData.ResumeLayout(false);
            this.pnlFormat.ResumeLayout(false);
            this.pnlSave.ResumeLayout(false);
            this.pnlSave.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
