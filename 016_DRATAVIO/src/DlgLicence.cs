/*
 * Provides the licence page of a setup wizard along with three wizard states. The dialog shows the
 * licence text and an accept/decline choice. Its Back, Next, Exit and accept controls do no
 * navigation themselves; each passes an action to Logic.ActualState, which decides what happens
 * next. StateSetWizzardMode records the chosen setup mode in Helper.Cfg and, on SelectMode, routes
 * to the following state or to the component list, while StateExit ends the application.
 * Exceptions are written to Helper.Log instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRATAVIO
{
    /// <summary>
    /// Adds no behaviour of its own, so its Action is the one inherited from State.
    /// </summary>
    public class StateWelcome : State
    {
        internal StateWelcome(DlgBase dialog) : base(dialog) { ; }
        internal StateWelcome(DlgBase dialog, State back, State next) : base(dialog, back, next) { ; }
    }    

    public class StateExit : State
    {
        internal StateExit(DlgBase dialog) : base(dialog) { ; }
        internal StateExit(DlgBase dialog, State back, State next) : base(dialog, back, next) { ; }

        /// <summary>
        /// Requests Application.Exit and always returns null, so no following state is produced; an
        /// exception from the exit request is only logged.
        /// </summary>
        internal override State Action(EnumAction perform, Dictionary<string, string> parameter)
        {
            State rValue = null;
            try
            {
                Application.Exit();
            }
            catch (Exception ex)
            {
                Helper.Log = ex.ToString();
            }
            return rValue;
        }
    }

    public class StateSetWizzardMode : State
    {
        internal StateSetWizzardMode(DlgBase dialog) : base(dialog) { }
        internal StateSetWizzardMode(DlgBase dialog, State back, State next) : base(dialog, back, next) { }

        internal override State Action(EnumAction perform, Dictionary<string, string> parameter)
        {
            State rValue = null;
            try
            {
                // The mode is stored before the base call and the switch, so the SettingContains
                // checks below see the value passed in this same call.
                if ((parameter != null) && (parameter.ContainsKey("SetupMode")))
                {
                    Helper.Cfg.SetParameter("SetupMode", parameter["SetupMode"]);
                }

                rValue = base.Action(perform, parameter);
                switch (perform)
                {
                    case EnumAction.SelectMode:
                        try
                        {
                            // Example: with SetupMode "AutoInstall" the Next state is entered with
                            // EnumAction.Next, and "CustomInstall" opens the component list. If
                            // none of the three modes matches, rValue keeps whatever base.Action
                            // returned.
                            if (Helper.Cfg.SettingContains("SetupMode", "AutoInstall"))
                            { rValue = Next.Enter(this, EnumAction.Next); }
                            else
                            if (Helper.Cfg.SettingContains("SetupMode", "CustomInstall"))
                            { rValue = Logic.StateShowComponents.Enter(this); }
                            else
                            if (Helper.Cfg.SettingContains("SetupMode", "Uninstall"))
                            {
                                // Uninstall empties Logic.Available before the component list is
                                // entered, so that page starts with nothing in that collection.
                                Logic.Available.Clear();
                                rValue = Logic.StateShowComponents.Enter(this);
                            }
                        }
                        catch (Exception ex) { Helper.Log = ex.ToString(); }
                        break;
                }//end switch

            }
            catch (Exception ex) { Helper.Log = ex.ToString(); }
            return rValue;
        }

    }

    public class DlgLicence : DlgBase
    {
        private IContainer components;
        private Button m_BtnExit;
        private Button m_BtnBack;
        private RichTextBox m_RTBxLicence;
        private RadioButton m_RBtnAccept;
        private RadioButton m_RBtnDecline;
        private GroupBox m_GBxAcceptance;
        internal Button m_BtnNext;

        public DlgLicence()
        {
            InitializeComponent();
        }

        public override void LocalizeUI()
        {
            try
            {
                // The position of each key must match the index read below (x[0] is the title,
                // x[5] the decline text), so reordering one means reordering the other.
                string[] x = T(new string[] {
                    "Txt_DlgLicenceTitle",
                    "Txt_BtnBack",
                    "Txt_BtnNext",
                    "Txt_BtnExit",
                    "Txt_AcceptLicence",
                    "Txt_DeclineLicence",
                });
                // When T returns null, the designer placeholder texts beginning with "#" stay on
                // the controls, but the licence text below is still loaded.
                if (x != null)
                {
                    this.Text = x[0];
                    m_BtnBack.Text = x[1];
                    m_BtnNext.Text = x[2];
                    m_BtnExit.Text = x[3];
                    m_RBtnAccept.Text = x[4];
                    m_RBtnDecline.Text = x[5];
                }
                m_RTBxLicence.Text = DlgBase.GetText("Licence");
            }
            catch (Exception ex)
            {
                Helper.Log = ex.ToString();
                MessageBox.Show(ex.ToString(), "DlgLicence - LocalizeUI", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public override void UpdateUI()
        {
            try
            {
                // Next is enabled only while accept is checked, and that state is rebuilt from the
                // stored configuration. An exception leaves both controls as they were.
                m_RBtnAccept.Checked = Helper.Cfg.GetParameter("LicenceAccepted").Equals("Yes");
                m_BtnNext.Enabled = m_RBtnAccept.Checked;
            }
            catch (Exception ex) { Helper.Log = ex.ToString(); }
        }

        public override void ButtonBackEnabled(bool enable)
        {
            m_BtnBack.Enabled = enable;
        }

        public override void ButtonNextEnabled(bool enable)
        {
            m_BtnNext.Enabled = enable;
        }

        private void m_BtnExit_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the action is forwarded; the state returned by Action is discarded here.
                Logic.ActualState.Action(State.EnumAction.Exit, null);
            }
            catch (Exception ex) { Helper.Log = ex.ToString(); }
        }

        private void m_BtnNext_Click(object sender, EventArgs e)
        {
            try
            {
                Logic.ActualState.Action(State.EnumAction.Next, null);
            }
            catch (Exception ex) { Helper.Log = ex.ToString(); }
        }

        private void m_BtnBack_Click(object sender, EventArgs e)
        {
            try
            {
                Logic.ActualState.Action(State.EnumAction.Back, null);
            }
            catch (Exception ex) { Helper.Log = ex.ToString(); }
        }

        private void m_RBtnAccept_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, string> li = new Dictionary<string, string>();
                // Runs whenever accept gains or loses its check, so choosing decline also sends
                // "No" through this handler.
                li.Add("LicenseAccepted", (m_RBtnAccept.Checked ? "Yes" : "No"));
                Logic.ActualState.Action(State.EnumAction.LicenseAccepted, li);
            }
            catch (Exception ex) { Helper.Log = ex.ToString(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Decline starts checked and Next starts disabled, so the user has to pick accept before
        /// moving on. Next is the AcceptButton and Exit the CancelButton, so Enter and Esc trigger
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_BtnExit = new Button();
            this.m_BtnBack = new Button();
            this.m_BtnNext = new Button();
            this.m_RTBxLicence = new RichTextBox();
            this.m_RBtnAccept = new RadioButton();
            this.m_RBtnDecline = new RadioButton();
            this.m_GBxAcceptance = new GroupBox();
            this.m_GBxAcceptance.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_BtnExit
            // 
            this.m_BtnExit.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_BtnExit.DialogResult = DialogResult.Cancel;
            this.m_BtnExit.Location = new Point(690, 540);
            this.m_BtnExit.Name = "m_BtnExit";
            this.m_BtnExit.Size = new Size(90, 25);
            this.m_BtnExit.TabIndex = 3;
            this.m_BtnExit.Text = "# E&xit";
            this.m_BtnExit.UseVisualStyleBackColor = true;
            this.m_BtnExit.Click += new EventHandler(this.m_BtnExit_Click);
            // 
            // m_BtnBack
            // 
            this.m_BtnBack.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_BtnBack.Location = new Point(470, 540);
            this.m_BtnBack.Name = "m_BtnBack";
            this.m_BtnBack.Size = new Size(90, 25);
            this.m_BtnBack.TabIndex = 4;
            this.m_BtnBack.Text = "# &Back";
            this.m_BtnBack.UseVisualStyleBackColor = true;
            this.m_BtnBack.Click += new EventHandler(this.m_BtnBack_Click);
            // 
            // m_BtnNext
            // 
            this.m_BtnNext.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.m_BtnNext.Enabled = false;
            this.m_BtnNext.Location = new Point(570, 540);
            this.m_BtnNext.Name = "m_BtnNext";
            this.m_BtnNext.Size = new Size(90, 25);
            this.m_BtnNext.TabIndex = 1;
            this.m_BtnNext.Text = "# &Next";
            this.m_BtnNext.UseVisualStyleBackColor = true;
            this.m_BtnNext.Click += new EventHandler(this.m_BtnNext_Click);
            // 
            // m_RTBxLicence
            // 
            this.m_RTBxLicence.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.m_RTBxLicence.BackColor = SystemColors.Window;
            this.m_RTBxLicence.Location = new Point(12, 12);
            this.m_RTBxLicence.Name = "m_RTBxLicence";
            this.m_RTBxLicence.ReadOnly = true;
            this.m_RTBxLicence.Size = new Size(768, 433);
            this.m_RTBxLicence.TabIndex = 2;
            this.m_RTBxLicence.Text = "";
            // 
            // m_RBtnAccept
            // 
            this.m_RBtnAccept.AutoSize = true;
            this.m_RBtnAccept.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_RBtnAccept.Location = new Point(67, 22);
            this.m_RBtnAccept.Name = "m_RBtnAccept";
            this.m_RBtnAccept.Size = new Size(279, 20);
            this.m_RBtnAccept.TabIndex = 2;
            this.m_RBtnAccept.Text = "I accept the terms of the licence agreement";
            this.m_RBtnAccept.UseVisualStyleBackColor = true;
            this.m_RBtnAccept.CheckedChanged += new EventHandler(this.m_RBtnAccept_CheckedChanged);
            // 
            // m_RBtnDecline
            // 
            this.m_RBtnDecline.AutoSize = true;
            this.m_RBtnDecline.Checked = true;
            this.m_RBtnDecline.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_RBtnDecline.Location = new Point(67, 45);
            this.m_RBtnDecline.Name = "m_RBtnDecline";
            this.m_RBtnDecline.Size = new Size(410, 20);
            this.m_RBtnDecline.TabIndex = 1;
            this.m_RBtnDecline.TabStop = true;
            this.m_RBtnDecline.Text = "I decline the preceding licence terms and will not use the software";
            this.m_RBtnDecline.UseVisualStyleBackColor = true;
            // 
            // m_GBxAcceptance
            // 
            this.m_GBxAcceptance.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.m_GBxAcceptance.Controls.Add(this.m_RBtnAccept);
            this.m_GBxAcceptance.Controls.Add(this.m_RBtnDecline);
            this.m_GBxAcceptance.Location = new Point(12, 451);
            this.m_GBxAcceptance.Name = "m_GBxAcceptance";
            this.m_GBxAcceptance.Size = new Size(768, 78);
            this.m_GBxAcceptance.TabIndex = 0;
            this.m_GBxAcceptance.TabStop = false;
            // 
            // DlgLicence
            // 
            this.AcceptButton = this.m_BtnNext;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_BtnExit;
            this.ClientSize = new Size(792, 573);
            this.ControlBox = false;
            this.Controls.Add(this.m_RTBxLicence);
            this.Controls.Add(this.m_BtnNext);
            this.Controls.Add(this.m_BtnBack);
            this.Controls.Add(this.m_BtnExit);
            this.Controls.Add(this.m_GBxAcceptance);
            this.Icon = DRATAVIO.Properties.Resources.m_IcoMBus;
            this.Name = "DlgLicence";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "# Licence Dialog Title";
            this.m_GBxAcceptance.ResumeLayout(false);
            this.m_GBxAcceptance.PerformLayout();
            this.ResumeLayout(false);
        }
    }  

}
