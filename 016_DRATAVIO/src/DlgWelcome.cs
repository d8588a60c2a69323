/*
 * Shows the first page of a wizard: a background picture with a logo and welcome text over it, the
 * program version, and Back, Next and Exit buttons. Texts are filled on the Shown event rather
 * than in the constructor. Each button only forwards its action to Logic.ActualState.Action,
 * leaving the move between pages to the state objects, which can enable or disable Back and Next
 * through the two overrides.
 */
using System;
using System.Windows.Forms;

namespace DRATAVIO
{
    /// <summary>
    /// Dialog DlgWelcome
    /// </summary>
    public class DlgWelcome : DlgBase
    {
        #region Members
        #endregion
        #region Dialog Members
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DlgWelcome()
        {
            // No texts are set here; LocalizeUI runs from DlgWelcome_Shown, so the designer
            // placeholders remain until the form is first shown.
            InitializeComponent();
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
                // The five keys map by position to title, Back, Next, Exit and the welcome text.
                string[] sText = T("Txt_DlgWelcomeTitle"
                                 , "Txt_BtnBack"
                                 , "Txt_BtnNext"
                                 , "Txt_BtnExit"
                                 , "Txt_Welcome");
                if (null != sText)
                {
                    Text                  = sText[0];
                    m_BtnBack.Text        = sText[1];
                    m_BtnNext.Text        = sText[2];
                    m_BtnExit.Text        = sText[3];
                    m_TxtWelcome.Text     = sText[4];
                }
                // This sits outside the null check, so the version shows even when no translated
                // texts come back.
                m_TBxVersion.Text = Application.ProductVersion.ToString(); 
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
                System.Windows.Forms.MessageBox.Show(exc.ToString(), "DlgWelcome - LocalizeUI", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Update the UI
        /// </summary>
        public override void UpdateUI()
        {
            // empty here
        }
        /// <summary>
        /// Button Back enabled / disabled
        /// </summary>
        /// <param name="enable"></param>
        public override void ButtonBackEnabled(bool enable)
        {
            m_BtnBack.Enabled = enable;
        }
        /// <summary>
        /// Button Next enabled / disabled
        /// </summary>
        /// <param name="enable"></param>
        public override void ButtonNextEnabled(bool enable)
        {
            m_BtnNext.Enabled = enable;
        }
        #endregion
        #region DialogEvents
        /// <summary>
        /// DlgWelcome_Shown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DlgWelcome_Shown(object sender, EventArgs e)
        {
            // Shown is raised only the first time the form is displayed, so the texts are set once
            // per form instance.
            LocalizeUI();
            // avoid transpancy bugs due to Vista/Win7
            m_TxtWelcome.Parent = m_PBxBackground;
            // Reparenting also makes Location relative to the picture box at (12,12), so the logo
            // placed at (386,0) in the designer ends up at (398,12) on the form, and the welcome
            // label shifts by 12 in each direction as well.
            m_PBxAMT.Parent = m_PBxBackground;
        }
        #endregion
        #endregion
        #region Workflow
        /// <summary>
        /// m_BtnExit_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BtnExit_Click(object sender, EventArgs e)
        {
            try
            {
                // null is passed as the parameter dictionary; of the shown states, only
                // StateShowComponents reads it, and only for SwitchAction. An exception is only
                // logged, with no message to the user.
                Logic.ActualState.Action(State.EnumAction.Exit, null);
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
        }
        /// <summary>
        /// m_BtnNext_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BtnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // The Enter key triggers this too, because this button is the form's AcceptButton.
                Logic.ActualState.Action(State.EnumAction.Next, null);
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
        }
        /// <summary>
        /// m_BtnBack_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BtnBack_Click(object sender, EventArgs e)
        {
            try
            {
                // What Back does depends on the current state; the button stays clickable unless
                // ButtonBackEnabled turns it off.
                Logic.ActualState.Action(State.EnumAction.Back, null);
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
        }
        #endregion
        #region Service
        #endregion
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// As the form's CancelButton, Esc triggers it too; ControlBox is false, so the title bar
        /// has no close box.
        /// </summary>
        private System.Windows.Forms.Button m_BtnExit;
        private System.Windows.Forms.Button m_BtnNext;
        private System.Windows.Forms.Button m_BtnBack;
        private System.Windows.Forms.Label m_TxtWelcome;
        /// <summary>
        /// Added to the form's controls last, so it sits behind the other controls in the z-order.
        /// </summary>
        private System.Windows.Forms.PictureBox m_PBxBackground;
        private System.Windows.Forms.PictureBox m_PBxAMT;
        private System.Windows.Forms.Label m_TBxVersion;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgWelcome));
            this.m_BtnExit = new System.Windows.Forms.Button();
            this.m_BtnNext = new System.Windows.Forms.Button();
            this.m_BtnBack = new System.Windows.Forms.Button();
            this.m_TxtWelcome = new System.Windows.Forms.Label();
            this.m_PBxBackground = new System.Windows.Forms.PictureBox();
            this.m_PBxAMT = new System.Windows.Forms.PictureBox();
            this.m_TBxVersion = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_PBxBackground)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PBxAMT)).BeginInit();
            this.SuspendLayout();
            // 
            // m_BtnExit
            // 
            this.m_BtnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_BtnExit.Location = new System.Drawing.Point(690, 540);
            this.m_BtnExit.Name = "m_BtnExit";
            this.m_BtnExit.Size = new System.Drawing.Size(90, 25);
            this.m_BtnExit.TabIndex = 1;
            this.m_BtnExit.Text = "# E&xit";
            this.m_BtnExit.UseVisualStyleBackColor = true;
            this.m_BtnExit.Click += new System.EventHandler(this.m_BtnExit_Click);
            // 
            // m_BtnNext
            // 
            this.m_BtnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnNext.Location = new System.Drawing.Point(570, 540);
            this.m_BtnNext.Name = "m_BtnNext";
            this.m_BtnNext.Size = new System.Drawing.Size(90, 25);
            this.m_BtnNext.TabIndex = 0;
            this.m_BtnNext.Text = "# &Next";
            this.m_BtnNext.UseVisualStyleBackColor = true;
            this.m_BtnNext.Click += new System.EventHandler(this.m_BtnNext_Click);
            // 
            // m_BtnBack
            // 
            this.m_BtnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnBack.Location = new System.Drawing.Point(470, 540);
            this.m_BtnBack.Name = "m_BtnBack";
            this.m_BtnBack.Size = new System.Drawing.Size(90, 25);
            this.m_BtnBack.TabIndex = 2;
            this.m_BtnBack.Text = "# &Back";
            this.m_BtnBack.UseVisualStyleBackColor = true;
            this.m_BtnBack.Click += new System.EventHandler(this.m_BtnBack_Click);
            // 
            // m_TxtWelcome
            // 
            this.m_TxtWelcome.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TxtWelcome.BackColor = System.Drawing.Color.Transparent;
            this.m_TxtWelcome.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_TxtWelcome.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_TxtWelcome.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_TxtWelcome.Location = new System.Drawing.Point(386, 200);
            this.m_TxtWelcome.Name = "m_TxtWelcome";
            this.m_TxtWelcome.Size = new System.Drawing.Size(381, 267);
            this.m_TxtWelcome.TabIndex = 3;
            this.m_TxtWelcome.Text = "# Welcome Message";
            // 
            // m_PBxBackground
            // 
            this.m_PBxBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_PBxBackground.Image = ((System.Drawing.Image)(resources.GetObject("m_PBxBackground.Image")));
            this.m_PBxBackground.Location = new System.Drawing.Point(12, 12);
            this.m_PBxBackground.Name = "m_PBxBackground";
            this.m_PBxBackground.Size = new System.Drawing.Size(768, 500);
            this.m_PBxBackground.TabIndex = 4;
            this.m_PBxBackground.TabStop = false;
            // 
            // m_PBxAMT
            // 
            this.m_PBxAMT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_PBxAMT.BackColor = System.Drawing.Color.Transparent;
            this.m_PBxAMT.Image = global::DRATAVIO.Properties.Resources.AMT_tranparent;
            this.m_PBxAMT.Location = new System.Drawing.Point(386, 0);
            this.m_PBxAMT.Name = "m_PBxAMT";
            this.m_PBxAMT.Size = new System.Drawing.Size(382, 184);
            this.m_PBxAMT.TabIndex = 5;
            this.m_PBxAMT.TabStop = false;
            // 
            // m_TBxVersion
            // 
            this.m_TBxVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_TBxVersion.AutoSize = true;
            this.m_TBxVersion.Location = new System.Drawing.Point(12, 540);
            this.m_TBxVersion.Name = "m_TBxVersion";
            this.m_TBxVersion.Size = new System.Drawing.Size(42, 13);
            this.m_TBxVersion.TabIndex = 6;
            this.m_TBxVersion.Text = "Version";
            // 
            // DlgWelcome
            // 
            this.AcceptButton = this.m_BtnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.m_BtnExit;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.ControlBox = false;
            this.Controls.Add(this.m_TBxVersion);
            this.Controls.Add(this.m_PBxAMT);
            this.Controls.Add(this.m_TxtWelcome);
            this.Controls.Add(this.m_BtnBack);
            this.Controls.Add(this.m_BtnNext);
            this.Controls.Add(this.m_BtnExit);
            this.Controls.Add(this.m_PBxBackground);
            this.Icon = global::DRATAVIO.Properties.Resources.m_IcoMBus;
            this.Name = "DlgWelcome";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "# Welcome Dialog Title";
            this.Shown += new System.EventHandler(this.DlgWelcome_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.m_PBxBackground)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PBxAMT)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
