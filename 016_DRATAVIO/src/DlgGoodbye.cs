/*
 * Shows the wizard's final page: a background picture with a localized end message over it, and
 * Back, Next and Exit buttons. Button clicks go to the current state object through
 * Logic.ActualState.Action. Next and Exit both send the Exit action, and Back sends Back. The
 * constructor builds the controls before LocalizeUI replaces their "#" placeholder texts, and it
 * then reparents the message label onto the picture.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRATAVIO
{
    public class DlgGoodbye : DlgBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button m_BtnExit;
        private System.Windows.Forms.Button m_BtnNext;
        private System.Windows.Forms.Label m_TxtEnd;
        private System.Windows.Forms.Button m_BtnBack;
        private System.Windows.Forms.PictureBox m_PBxBackground;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgGoodbye));
            this.m_BtnExit = new System.Windows.Forms.Button();
            this.m_BtnNext = new System.Windows.Forms.Button();
            this.m_TxtEnd = new System.Windows.Forms.Label();
            this.m_BtnBack = new System.Windows.Forms.Button();
            this.m_PBxBackground = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_PBxBackground)).BeginInit();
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
            // m_TxtEnd
            // 
            this.m_TxtEnd.BackColor = System.Drawing.Color.Transparent;
            this.m_TxtEnd.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_TxtEnd.Location = new System.Drawing.Point(399, 100);
            this.m_TxtEnd.Name = "m_TxtEnd";
            this.m_TxtEnd.Size = new System.Drawing.Size(381, 330);
            this.m_TxtEnd.TabIndex = 3;
            this.m_TxtEnd.Text = "# End Message";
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
            // m_PBxBackground
            // 
            this.m_PBxBackground.Image = global::DRATAVIO.Properties.Resources.m_ImgVelnefenHinten;
            this.m_PBxBackground.Location = new System.Drawing.Point(12, 12);
            this.m_PBxBackground.Name = "m_PBxBackground";
            this.m_PBxBackground.Size = new System.Drawing.Size(768, 500);
            this.m_PBxBackground.TabIndex = 5;
            this.m_PBxBackground.TabStop = false;
            // 
            // DlgGoodbye
            // 
            this.AcceptButton = this.m_BtnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_BtnExit;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.ControlBox = false;
            this.Controls.Add(this.m_TxtEnd);
            this.Controls.Add(this.m_BtnBack);
            this.Controls.Add(this.m_BtnNext);
            this.Controls.Add(this.m_BtnExit);
            this.Controls.Add(this.m_PBxBackground);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DlgEnd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "# End Dialog Title";
            ((System.ComponentModel.ISupportInitialize)(this.m_PBxBackground)).EndInit();
            this.ResumeLayout(false);
        }

        public DlgGoodbye()
        {
            InitializeComponent();
            LocalizeUI();
            // With the picture box as parent, the label's transparent BackColor shows the picture
            // instead of the form, and its Location of (399,100) is now measured from the picture
            // box's corner.
            m_TxtEnd.Parent = m_PBxBackground;
        }
        public override void LocalizeUI()
        {
            try
            {
                string[] uiTexts = T(new string[] {
                    "Txt_DlgEndTitle",
                    "Txt_BtnBack",
                    "Txt_BtnEnd",
                    "Txt_BtnExit",
                    "Txt_End",
                });

                // T can return null, and then the "#" placeholder texts set in InitializeComponent
                // stay. Each index matches the position of its key in the array above.
                if (null != uiTexts)
                {
                    Text = uiTexts[0];
                    m_BtnBack.Text = uiTexts[1];
                    m_BtnNext.Text = uiTexts[2];
                    m_BtnExit.Text = uiTexts[3];
                    m_TxtEnd.Text = uiTexts[4];
                }
            }
            catch (Exception err)
            {
                // The error is logged and shown, and any texts assigned before the exception
                // remain.
                Helper.Log = err.ToString();
                System.Windows.Forms.MessageBox.Show(err.ToString(), "DlgSetWizzardMode - LocalizeUI", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        public override void UpdateUI()
        {
        }
        public override void ButtonBackEnabled(bool enable)
        {
            this.m_BtnBack.Enabled = enable;
        }
        public override void ButtonNextEnabled(bool enable)
        {
            this.m_BtnNext.Enabled = enable;
        }
        private void m_BtnExit_Click(object sender, EventArgs e)
        {
            try
            {
                Logic.ActualState.Action(State.EnumAction.Exit, null);
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }
        /// <summary>
        /// Next ends the wizard the same way Exit does, by reusing the Exit handler.
        /// </summary>
        private void m_BtnNext_Click(object sender, EventArgs e)
        {
            m_BtnExit_Click(sender, e);
        }
        private void m_BtnBack_Click(object sender, EventArgs e)
        {
            try
            {
                Logic.ActualState.Action(State.EnumAction.Back, null);
            }
            catch (Exception err)
            {
                Helper.Log = err.ToString();
            }
        }
    }
}
