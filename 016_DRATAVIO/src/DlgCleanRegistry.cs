/*
 * Shows a dialog where the user picks one of seven named entries from an always-open combo list,
 * or types text into it, and presses Clean to pass a matching code string to Cleanup.Remove. The
 * constructor fills the list and keeps each entry's index in a field, and CleanRegistry compares
 * the current selection against those fields to choose the code. The log text that Cleanup.Remove
 * returns through its ref argument then replaces the contents of the log box.
 */
using System;
using System.ComponentModel;
using System.Media;
using System.Windows.Forms;

namespace DRATAVIO
{
    /// <summary>
    /// Dialog CleanRegistry
    /// </summary>
    public class DlgCleanRegistry : DlgBase
    {
        /// <summary>
        /// Index of the combo box item
        /// </summary>
        int m_IndexTalriliaWinII;
        /// <summary>
        /// Index of the combo box item
        /// </summary>
        int m_IndexDRATAVIO;
        /// <summary>
        /// Index of the combo box item
        /// </summary>
        int m_IndexDefault;
        /// <summary>
        /// Index of the combo box item
        /// </summary>
        int m_IndexEM;
        /// <summary>
        /// Index of the combo box item
        /// </summary>
        int m_IndexMB;
        /// <summary>
        /// Index of the combo box item
        /// </summary>
        int m_IndexAMBUSIS;
        /// <summary>
        /// Index of the combo box item
        /// </summary>
        int m_IndexAquadata;
        #region Dialog Members
        #region Constructor
        /// <summary>
        /// Constructor : DlgCleanRegistry
        /// </summary>
        public DlgCleanRegistry()
        {
            // The controls must exist before LocalizeUI sets their texts and before items are
            // added; InitializeComponent adds no items, so the list starts empty.
            InitializeComponent();
            LocalizeUI();

            // Items.Add returns the new item's position, so these seven calls store 0 through 6 in
            // order; CleanRegistry compares against these fields, not fixed numbers, so reordering
            // entries here needs no change there.
            m_IndexTalriliaWinII = m_CBxClean.Items.Add("TalriliaWinII");
            m_IndexDRATAVIO = m_CBxClean.Items.Add("Dradatia Installation Manager (DRATAVIO)");
            m_IndexDefault = m_CBxClean.Items.Add("Default");
            m_IndexEM = m_CBxClean.Items.Add("VELNEFEN Energy Master");
            m_IndexMB = m_CBxClean.Items.Add("Velnefen MB");
            m_IndexAMBUSIS = m_CBxClean.Items.Add("AMBUSIS");
            m_IndexAquadata = m_CBxClean.Items.Add("Aquadata");
        }
        #endregion
        #region DialogAPI
        /// <summary>
        /// Localize the UI
        /// </summary>
        public override void LocalizeUI()
        {
            try
            {
                // The returned array is read by position, so index 0 is the title, 1 the Exit
                // button and 2 the Clean button; a new key needs a matching assignment.
                string[] sText = T("Txt_DlgCustomizeTitle"
                                 , "Txt_BtnExit"
                                 , "Txt_Clean");
                // On a null array the designer placeholder texts such as "#Clean" stay visible.
                if (null != sText)
                {
                    Text = sText[0];
                    m_BtnExit.Text = sText[1];
                    m_BtnClean.Text = sText[2];
                }
            }
            catch (Exception exc)
            {
                // A failure is both logged and shown in a message box, and the dialog keeps
                // whatever texts were already set.
                Helper.Log = exc.ToString();
                System.Windows.Forms.MessageBox.Show(exc.ToString(), "DlgCleanRegistry - LocalizeUI", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion
        #endregion
        #region Workflow
        /// <summary>
        /// m_BtnClean_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BtnClean_Click(object sender, EventArgs e)
        {
            // The call runs on the UI thread, so the dialog takes no input until Cleanup.Remove
            // returns.
            CleanRegistry();
        }
        #endregion
        #region Service
        /// <summary>
        /// Clean the Windows registry of the selected product
        /// </summary>
        /// <returns>true on success, false otherwise</returns>
        private bool CleanRegistry()
        {
            bool bSuccess = false;
            // SelectedIndex is -1 when no list entry is selected; that case uses the typed text
            // below.
            int nChoosen = m_CBxClean.SelectedIndex;
            string sLog = "";
            if (-1 < nChoosen)
            {
                // Each branch passes one fixed code string, so a new entry needs both an Add in
                // the constructor and a branch here; an index matching no branch leaves bSuccess
                // false and the log box empty.
                if (nChoosen == m_IndexTalriliaWinII)
                {
                    bSuccess = Cleanup.Remove("{2360086A-2B70-4CCB-8552-0DA9DCF49A62}", ref sLog);
                }
                else if (nChoosen == m_IndexDRATAVIO)
                {
                    bSuccess = Cleanup.Remove("{E5EE44F4-48AF-4513-BBB2-244E67ED1403}", ref sLog);
                }
                else if (nChoosen == m_IndexDefault)
                {
                    bSuccess = Cleanup.Remove("{B810B4A9-5D33-45C6-B6C7-69AFE33FD6C0}", ref sLog);
                }
                else if (nChoosen == m_IndexEM)
                {
                    bSuccess = Cleanup.Remove("{99431CED-4560-4C57-8698-E0E785244D2B}", ref sLog);
                }
                else if (nChoosen == m_IndexMB)
                {
                    bSuccess = Cleanup.Remove("{8EFF9E65-EF68-4DFA-B903-E9EBC9DC4238}", ref sLog);
                }
                else if (nChoosen == m_IndexAMBUSIS)
                {
                    // AMBUSIS = {38127AD6-4217-498C-8DFC-2EDFEFE51898}
                    bSuccess = Cleanup.Remove("{38127AD6-4217-498C-8DFC-2EDFEFE51898}", ref sLog);
                }
                else if (nChoosen == m_IndexAquadata)
                {
                    // Aquadata = {BF699790-E4D1-4129-92E2-9159B36FB761}
                    bSuccess = Cleanup.Remove("{BF699790-E4D1-4129-92E2-9159B36FB761}", ref sLog);
                }
            }
            // Use the Text in Combo if no item was selected
            else
            {
                // Whatever is typed in the edit part is passed unchanged as the code, so a code
                // not in the list can still be given.
                bSuccess = Cleanup.Remove(m_CBxClean.Text, ref sLog);
            }
            // This replaces rather than appends, so the output of an earlier run is lost.
            m_TBxLog.Text = sLog;
            return bSuccess;
        }
        #endregion
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button m_BtnClean;
        /// <summary>
        /// Internal, unlike the other controls; its DialogResult of Cancel closes the dialog with
        /// Cancel when it is shown modally.
        /// </summary>
        internal System.Windows.Forms.Button m_BtnExit;
        /// <summary>
        /// The Simple style keeps the list permanently open and its text part editable.
        /// </summary>
        private System.Windows.Forms.ComboBox m_CBxClean;
        private System.Windows.Forms.TextBox m_TBxLog;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.m_BtnClean = new System.Windows.Forms.Button();
            this.m_BtnExit = new System.Windows.Forms.Button();
            this.m_CBxClean = new System.Windows.Forms.ComboBox();
            this.m_TBxLog = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_BtnClean
            // 
            this.m_BtnClean.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_BtnClean.Location = new System.Drawing.Point(12, 370);
            this.m_BtnClean.Name = "m_BtnClean";
            this.m_BtnClean.Size = new System.Drawing.Size(100, 23);
            this.m_BtnClean.TabIndex = 1;
            this.m_BtnClean.Text = "#Clean";
            this.m_BtnClean.UseVisualStyleBackColor = true;
            this.m_BtnClean.Click += new System.EventHandler(this.m_BtnClean_Click);
            // 
            // m_BtnExit
            // 
            this.m_BtnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_BtnExit.Location = new System.Drawing.Point(404, 370);
            this.m_BtnExit.Name = "m_BtnExit";
            this.m_BtnExit.Size = new System.Drawing.Size(90, 25);
            this.m_BtnExit.TabIndex = 2;
            this.m_BtnExit.Text = "# E&xit";
            this.m_BtnExit.UseVisualStyleBackColor = true;
            // 
            // m_CBxClean
            // 
            this.m_CBxClean.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CBxClean.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.m_CBxClean.FormattingEnabled = true;
            this.m_CBxClean.Location = new System.Drawing.Point(12, 12);
            this.m_CBxClean.Name = "m_CBxClean";
            this.m_CBxClean.Size = new System.Drawing.Size(482, 176);
            this.m_CBxClean.TabIndex = 3;
            // 
            // m_TBxLog
            // 
            this.m_TBxLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TBxLog.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_TBxLog.Location = new System.Drawing.Point(12, 194);
            this.m_TBxLog.Multiline = true;
            this.m_TBxLog.Name = "m_TBxLog";
            this.m_TBxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_TBxLog.Size = new System.Drawing.Size(482, 170);
            this.m_TBxLog.TabIndex = 4;
            // 
            // DlgCleanRegistry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(506, 407);
            this.Controls.Add(this.m_TBxLog);
            this.Controls.Add(this.m_CBxClean);
            this.Controls.Add(this.m_BtnExit);
            this.Controls.Add(this.m_BtnClean);
            this.Name = "DlgCleanRegistry";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DlgCleanRegistry";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
