/*
 * Small modal dialog with two drop-down lists and OK and cancel buttons. The calling control fills
 * both lists, sets their selection and the dialog position, and reads the two selected indices
 * after ShowDialog returns OK. Pressing Return in either list or on the form also closes it with
 * OK.
 */
using System.Drawing;
using System.Windows.Forms;
using TalteToLanguage;

namespace MyPage
{
	/// <summary>
	/// Userinterface to choose one element of each list of a DoubleListPage.
	/// </summary>
	internal class DoubleListPageEditValue : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		public System.Windows.Forms.ComboBox cmbElementListOne;
		public System.Windows.Forms.ComboBox cmbElementListTwo;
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
		/// <summary>
		/// DropDownList lets the user pick only existing items, so each selection stays a position
		/// in the list the caller added. StartPosition Manual lets the caller's SetDesktopLocation
		/// take effect. The tab order runs list one, OK, cancel, list two.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnParametrieren = new System.Windows.Forms.Button();
			this.cmbElementListOne = new System.Windows.Forms.ComboBox();
			this.cmbElementListTwo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(12, 37);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Abbrechen";
			// 
			// btnParametrieren
			// 
			this.btnParametrieren.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnParametrieren.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnParametrieren.Location = new System.Drawing.Point(184, 37);
			this.btnParametrieren.Name = "btnParametrieren";
			this.btnParametrieren.Size = new System.Drawing.Size(100, 23);
			this.btnParametrieren.TabIndex = 1;
			this.btnParametrieren.Text = "Parametrieren";
			// 
			// cmbElementListOne
			// 
			this.cmbElementListOne.Location = new System.Drawing.Point(12, 8);
			this.cmbElementListOne.Name = "cmbElementListOne";
			this.cmbElementListOne.Size = new System.Drawing.Size(132, 21);
			this.cmbElementListOne.TabIndex = 0;
			this.cmbElementListOne.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbElementListOne.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			// 
			// cmbElementListTwo
			// 
			this.cmbElementListTwo.Location = new System.Drawing.Point(152, 8);
			this.cmbElementListTwo.Name = "cmbElementListTwo";
			this.cmbElementListTwo.Size = new System.Drawing.Size(132, 21);
			this.cmbElementListTwo.TabIndex = 3;
			this.cmbElementListTwo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbElementListTwo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			// 
			// DoubleListPageEditValue
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 72);
			this.Controls.Add(this.cmbElementListOne);
			this.Controls.Add(this.cmbElementListTwo);
			this.Controls.Add(this.btnParametrieren);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DoubleListPageEditValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public DoubleListPageEditValue( string strTitel )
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
			if( e.KeyCode == Keys.Return )
			{
				// DialogResult is set before Close so that ShowDialog returns OK to the caller.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
	}
}
