/*
 * Asks for a verification period in years through a spinner limited to 1–99 and preset to 5. The
 * caller may preset Periode before showing the dialog and reads it after OK. Captions come from
 * resource keys, and the OK button reuses the "calibration" key. Enter and Escape map to OK and
 * Cancel.
 */
using System;
using System.Windows.Forms;
using TalteToLanguage;

namespace TalteTo
{
    /// <summary>
    /// Asks for the verification period (in years) of a calibration.
    /// </summary>
    public class Calibration : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblPeriode;
        private NumericUpDown nudPeriode;
        private Button btnOK;
        private Button btnCancel;

        public Calibration()
        {
            InitializeComponent();
            ResourceFormatter rfrMessage = ResourceFormatter.CreateInstance();
            this.Text = rfrMessage.getString("calibration");
            lblPeriode.Text = rfrMessage.getString("periode");
            btnOK.Text = rfrMessage.getString("calibration");
            btnCancel.Text = rfrMessage.getString("cancel");
        }

        /// <summary>
        /// The verification period in years.
        /// </summary>
        public int Periode
        {
            get { return (int)nudPeriode.Value; }
            // A value outside 1–99 makes NumericUpDown throw ArgumentOutOfRangeException, so
            // presets must stay in range.
            set { nudPeriode.Value = value; }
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
            this.lblPeriode = new System.Windows.Forms.Label();
            this.nudPeriode = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriode)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPeriode
            // 
            this.lblPeriode.Location = new System.Drawing.Point(12, 12);
            this.lblPeriode.Name = "lblPeriode";
            this.lblPeriode.Size = new System.Drawing.Size(150, 20);
            this.lblPeriode.TabIndex = 0;
            this.lblPeriode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudPeriode
            // 
            this.nudPeriode.Location = new System.Drawing.Point(168, 12);
            this.nudPeriode.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.nudPeriode.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPeriode.Name = "nudPeriode";
            this.nudPeriode.Size = new System.Drawing.Size(80, 20);
            this.nudPeriode.TabIndex = 1;
            this.nudPeriode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudPeriode.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(148, 45);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 23);
            this.btnOK.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(12, 45);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 23);
            this.btnCancel.TabIndex = 3;
            // 
            // Calibration
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(260, 80);
            this.Controls.Add(this.lblPeriode);
            this.Controls.Add(this.nudPeriode);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Calibration";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.nudPeriode)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
