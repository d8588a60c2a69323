using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Default
{
	/// <summary>
	/// Edit dialog for one numeric value of the meter; the caller sets the button texts, the
	/// current value and the limits text, and reads nudNewValue after DialogResult.OK.
	/// </summary>
	public class EditValue : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.NumericUpDown nudNewValue;
		public System.Windows.Forms.Label lblLimits;
		public System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.Button btnParametrise;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.nudNewValue = new System.Windows.Forms.NumericUpDown();
			this.lblLimits = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnParametrise = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudNewValue)).BeginInit();
			this.SuspendLayout();
			// 
			// nudNewValue
			// 
			// The range is the primary addresses a meter takes (0 - 250), as the plug-in shows.
			this.nudNewValue.Location = new System.Drawing.Point(12, 8);
			this.nudNewValue.Maximum = new decimal(new int[] {250, 0, 0, 0});
			this.nudNewValue.Minimum = new decimal(new int[] {0, 0, 0, 0});
			this.nudNewValue.Name = "nudNewValue";
			this.nudNewValue.Size = new System.Drawing.Size(132, 20);
			this.nudNewValue.TabIndex = 0;
			// 
			// lblLimits
			// 
			this.lblLimits.Location = new System.Drawing.Point(152, 8);
			this.lblLimits.Name = "lblLimits";
			this.lblLimits.Size = new System.Drawing.Size(132, 20);
			this.lblLimits.TabIndex = 3;
			this.lblLimits.Text = "lblLimits";
			this.lblLimits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(12, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "btnCancel";
			// 
			// btnParametrise
			// 
			this.btnParametrise.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnParametrise.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnParametrise.Location = new System.Drawing.Point(184, 40);
			this.btnParametrise.Name = "btnParametrise";
			this.btnParametrise.Size = new System.Drawing.Size(100, 23);
			this.btnParametrise.TabIndex = 1;
			this.btnParametrise.Text = "btnParametrise";
			// 
			// EditValue
			// 
			this.AcceptButton = this.btnParametrise;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 72);
			this.Controls.Add(this.nudNewValue);
			this.Controls.Add(this.lblLimits);
			this.Controls.Add(this.btnParametrise);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			((System.ComponentModel.ISupportInitialize)(this.nudNewValue)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The title names the value being edited.
		/// </summary>
		public EditValue(string strTitle)
		{
			InitializeComponent();
			this.Text = strTitle;
		}
	}
}
