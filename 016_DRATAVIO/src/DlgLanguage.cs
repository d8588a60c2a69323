using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRATAVIO
{
    /// <summary>
    /// First page: the language of the wizard. A choice is sent to the state as SetLCID.
    /// </summary>
    public class DlgLanguage : DlgBase
    {
        /// <summary>
        /// False while UpdateUI sets Checked in code, so the handlers send nothing back.
        /// </summary>
        private bool m_bUserAction = true;

        public DlgLanguage()
        {
            InitializeComponent();
            m_RBtnGerman.Tag = "1031";
            m_RBtnEnglish.Tag = "1033";
        }

        public override void LocalizeUI()
        {
            try
            {
                string[] sText = T("Txt_DlgLanguageTitle"
                                 , "Txt_BtnBack"
                                 , "Txt_BtnNext"
                                 , "Txt_BtnExit");
                if (null != sText)
                {
                    Text = sText[0];
                    m_BtnBack.Text = sText[1];
                    m_BtnNext.Text = sText[2];
                    m_BtnExit.Text = sText[3];
                }
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
                MessageBox.Show(exc.ToString(), "DlgLanguage - LocalizeUI", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        public override void UpdateUI()
        {
            try
            {
                m_bUserAction = false;
                string sLCID = Helper.Cfg.GetParameter("Language");
                m_RBtnGerman.Checked = ((string)m_RBtnGerman.Tag == sLCID);
                m_RBtnEnglish.Checked = ((string)m_RBtnEnglish.Tag == sLCID);
                // The texts follow the chosen language at once.
                LocalizeUI();
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
            finally
            {
                m_bUserAction = true;
            }
        }

        public override void ButtonBackEnabled(bool enable)
        {
            m_BtnBack.Enabled = enable;
        }

        public override void ButtonNextEnabled(bool enable)
        {
            m_BtnNext.Enabled = enable;
        }

        private void m_RBtnLanguage_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RadioButton button = (RadioButton)sender;
                if (m_bUserAction && button.Checked)
                {
                    Dictionary<string, string> parameter = new Dictionary<string, string>();
                    parameter.Add("LCID", (string)button.Tag);
                    Logic.ActualState.Action(State.EnumAction.SetLCID, parameter);
                }
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
        }

        private void m_BtnExit_Click(object sender, EventArgs e)
        {
            try
            {
                Logic.ActualState.Action(State.EnumAction.Exit, null);
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
        }

        private void m_BtnNext_Click(object sender, EventArgs e)
        {
            try
            {
                Logic.ActualState.Action(State.EnumAction.Next, null);
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
        }

        private void m_BtnBack_Click(object sender, EventArgs e)
        {
            try
            {
                Logic.ActualState.Action(State.EnumAction.Back, null);
            }
            catch (Exception exc)
            {
                Helper.Log = exc.ToString();
            }
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private Button m_BtnExit;
        private Button m_BtnNext;
        private Button m_BtnBack;
        private GroupBox m_GBxLanguage;
        private RadioButton m_RBtnGerman;
        private RadioButton m_RBtnEnglish;
        private PictureBox m_PBxLogo;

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
            this.m_BtnExit = new Button();
            this.m_BtnNext = new Button();
            this.m_BtnBack = new Button();
            this.m_GBxLanguage = new GroupBox();
            this.m_RBtnGerman = new RadioButton();
            this.m_RBtnEnglish = new RadioButton();
            this.m_PBxLogo = new PictureBox();
            this.m_GBxLanguage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PBxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // m_BtnExit
            // 
            this.m_BtnExit.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_BtnExit.DialogResult = DialogResult.Cancel;
            this.m_BtnExit.Location = new Point(690, 540);
            this.m_BtnExit.Name = "m_BtnExit";
            this.m_BtnExit.Size = new Size(90, 25);
            this.m_BtnExit.TabIndex = 2;
            this.m_BtnExit.Text = "# E&xit";
            this.m_BtnExit.UseVisualStyleBackColor = true;
            this.m_BtnExit.Click += new EventHandler(this.m_BtnExit_Click);
            // 
            // m_BtnNext
            // 
            this.m_BtnNext.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_BtnNext.Location = new Point(570, 540);
            this.m_BtnNext.Name = "m_BtnNext";
            this.m_BtnNext.Size = new Size(90, 25);
            this.m_BtnNext.TabIndex = 0;
            this.m_BtnNext.Text = "# &Next";
            this.m_BtnNext.UseVisualStyleBackColor = true;
            this.m_BtnNext.Click += new EventHandler(this.m_BtnNext_Click);
            // 
            // m_BtnBack
            // 
            this.m_BtnBack.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_BtnBack.Location = new Point(470, 540);
            this.m_BtnBack.Name = "m_BtnBack";
            this.m_BtnBack.Size = new Size(90, 25);
            this.m_BtnBack.TabIndex = 3;
            this.m_BtnBack.Text = "# &Back";
            this.m_BtnBack.UseVisualStyleBackColor = true;
            this.m_BtnBack.Click += new EventHandler(this.m_BtnBack_Click);
            // 
            // m_RBtnGerman
            // 
            this.m_RBtnGerman.AutoSize = true;
            this.m_RBtnGerman.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_RBtnGerman.Location = new Point(67, 30);
            this.m_RBtnGerman.Name = "m_RBtnGerman";
            this.m_RBtnGerman.Size = new Size(200, 20);
            this.m_RBtnGerman.TabIndex = 0;
            this.m_RBtnGerman.Text = "Deutsch";
            this.m_RBtnGerman.UseVisualStyleBackColor = true;
            this.m_RBtnGerman.CheckedChanged += new EventHandler(this.m_RBtnLanguage_CheckedChanged);
            // 
            // m_RBtnEnglish
            // 
            this.m_RBtnEnglish.AutoSize = true;
            this.m_RBtnEnglish.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_RBtnEnglish.Location = new Point(67, 60);
            this.m_RBtnEnglish.Name = "m_RBtnEnglish";
            this.m_RBtnEnglish.Size = new Size(200, 20);
            this.m_RBtnEnglish.TabIndex = 1;
            this.m_RBtnEnglish.Text = "English";
            this.m_RBtnEnglish.UseVisualStyleBackColor = true;
            this.m_RBtnEnglish.CheckedChanged += new EventHandler(this.m_RBtnLanguage_CheckedChanged);
            // 
            // m_GBxLanguage
            // 
            this.m_GBxLanguage.Controls.Add(this.m_RBtnGerman);
            this.m_GBxLanguage.Controls.Add(this.m_RBtnEnglish);
            this.m_GBxLanguage.Location = new Point(399, 200);
            this.m_GBxLanguage.Name = "m_GBxLanguage";
            this.m_GBxLanguage.Size = new Size(381, 100);
            this.m_GBxLanguage.TabIndex = 1;
            this.m_GBxLanguage.TabStop = false;
            this.m_GBxLanguage.Text = "Sprache / Language";
            // 
            // m_PBxLogo
            // 
            this.m_PBxLogo.Image = global::DRATAVIO.Properties.Resources.m_ImgVelnefenLinks;
            this.m_PBxLogo.Location = new Point(12, 12);
            this.m_PBxLogo.Name = "m_PBxLogo";
            this.m_PBxLogo.Size = new Size(370, 500);
            this.m_PBxLogo.TabIndex = 4;
            this.m_PBxLogo.TabStop = false;
            // 
            // DlgLanguage
            // 
            this.AcceptButton = this.m_BtnNext;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_BtnExit;
            this.ClientSize = new Size(792, 573);
            this.ControlBox = false;
            this.Controls.Add(this.m_PBxLogo);
            this.Controls.Add(this.m_GBxLanguage);
            this.Controls.Add(this.m_BtnBack);
            this.Controls.Add(this.m_BtnNext);
            this.Controls.Add(this.m_BtnExit);
            this.Icon = global::DRATAVIO.Properties.Resources.m_IcoMBus;
            this.Name = "DlgLanguage";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "# Language Dialog Title";
            this.m_GBxLanguage.ResumeLayout(false);
            this.m_GBxLanguage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PBxLogo)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
