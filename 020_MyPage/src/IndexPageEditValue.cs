/*
 * Modal dialog that takes a new value as text: up to 8 right-aligned characters in the box, a
 * limits label that starts empty, and OK or Cancel from the buttons or from Return. The value
 * stays in the public tbxValue field after ShowDialog returns, and nothing here checks it against
 * the limits.
 */
using System.Drawing;
using System.Windows.Forms;
using TalteToLanguage;

namespace MyPage
{
	/// <summary>
	/// Userinterface to edit the value of an IndexPage; the limits are shown.
	/// </summary>
	internal class IndexPageEditValue : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.TextBox tbxValue;
		public System.Windows.Forms.Label lblLimits;
		public System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.Button btnParametrieren;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnParametrieren = new System.Windows.Forms.Button();
			this.tbxValue = new System.Windows.Forms.TextBox();
			this.lblLimits = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(12, 60);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Abbrechen";
			// 
			// btnParametrieren
			// 
			this.btnParametrieren.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnParametrieren.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnParametrieren.Location = new System.Drawing.Point(184, 60);
			this.btnParametrieren.Name = "btnParametrieren";
			this.btnParametrieren.Size = new System.Drawing.Size(100, 23);
			this.btnParametrieren.TabIndex = 1;
			this.btnParametrieren.Text = "Parametrieren";
			// 
			// tbxValue
			// 
			this.tbxValue.Location = new System.Drawing.Point(12, 8);
			this.tbxValue.Name = "tbxValue";
			this.tbxValue.Size = new System.Drawing.Size(272, 21);
			this.tbxValue.TabIndex = 0;
			this.tbxValue.MaxLength = 8;
			this.tbxValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tbxValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			// 
			// lblLimits
			// 
			this.lblLimits.Location = new System.Drawing.Point(12, 33);
			this.lblLimits.Name = "lblLimits";
			this.lblLimits.Size = new System.Drawing.Size(272, 20);
			this.lblLimits.TabIndex = 3;
			this.lblLimits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// IndexPageEditValue
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 95);
			this.Controls.Add(this.tbxValue);
			this.Controls.Add(this.lblLimits);
			this.Controls.Add(this.btnParametrieren);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IndexPageEditValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public IndexPageEditValue( string strTitel )
		{
			InitializeComponent();

			// The localized texts replace the designer's German button texts. The title comes
			// from the caller.
			ResourceFormatter resourceFormatter = ResourceFormatter.CreateInstance();
			this.Text = strTitel;
			btnParametrieren.Text = resourceFormatter.getString("parameterisation");
			btnCancel.Text = resourceFormatter.getString("cancel");
		}

		/// <summary>
		/// Return confirms the dialog like the Parametrieren button.
		/// </summary>
		private void EditKeyDown(object sender, KeyEventArgs e)
		{
			// This handler is attached to the text box as well as the form. The form's own KeyDown
			// only fires while the form itself has focus, because KeyPreview is not set.
			if( e.KeyCode == Keys.Return )
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
	}
}
