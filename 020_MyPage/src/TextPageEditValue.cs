/*
 * Small dialog with two text boxes of up to eight characters, which the caller can read through
 * the public fields. The OK and Cancel buttons set DialogResult through their designer properties,
 * and pressing Enter in either text box also confirms with OK and closes. The caller supplies the
 * title, and the button captions come from the localized resources, replacing the designer texts.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TalteToLanguage;

namespace MyPage
{
	/// <summary>
	/// Summary description for TextPageEditValue.
	/// </summary>
	internal class TextPageEditValue : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.TextBox tbxValue1;
		public System.Windows.Forms.TextBox tbxValue2;
		public System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.Button btnParametrieren;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Designer generated code
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnParametrieren = new System.Windows.Forms.Button();
			this.tbxValue2 = new System.Windows.Forms.TextBox();
			this.tbxValue1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(8, 37);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Abbrechen";
			// 
			// btnParametrieren
			// 
			this.btnParametrieren.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
			this.btnParametrieren.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnParametrieren.Location = new System.Drawing.Point(184, 37);
			this.btnParametrieren.Name = "btnParametrieren";
			this.btnParametrieren.Size = new System.Drawing.Size(100, 23);
			this.btnParametrieren.TabIndex = 1;
			this.btnParametrieren.Text = "Parametrieren";
			// 
			// tbxValue2
			// 
			this.tbxValue2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			this.tbxValue2.Location = new System.Drawing.Point(152, 8);
			this.tbxValue2.MaxLength = 8;
			this.tbxValue2.Name = "tbxValue2";
			this.tbxValue2.Size = new System.Drawing.Size(135, 20);
			this.tbxValue2.TabIndex = 5;
			this.tbxValue2.Text = "Wert 2";
			this.tbxValue2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			// 
			// tbxValue1
			// 
			this.tbxValue1.Location = new System.Drawing.Point(8, 8);
			this.tbxValue1.MaxLength = 8;
			this.tbxValue1.Name = "tbxValue1";
			this.tbxValue1.Size = new System.Drawing.Size(135, 20);
			this.tbxValue1.TabIndex = 4;
			this.tbxValue1.Text = "Wert 1";
			this.tbxValue1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			// 
			// TextPageEditValue
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 72);
			this.Controls.Add(this.tbxValue2);
			this.Controls.Add(this.tbxValue1);
			this.Controls.Add(this.btnParametrieren);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TextPageEditValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Konstruktoren
		public TextPageEditValue(string strTitel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			ResourceFormatter objResource;
			objResource = ResourceFormatter.CreateInstance();
			this.Text = strTitel;
			btnParametrieren.Text = objResource.getString("parameterisation");
			btnCancel.Text = objResource.getString("cancel");
		}
		#endregion

		#region EventHandler
		private void EditKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Return confirms; other keys pass through to normal text editing.
			if ((int)e.KeyCode == (int)Keys.Return)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		#endregion
	}
}
