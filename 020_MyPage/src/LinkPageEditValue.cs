/*
 * A small modal dialog for a LinkPage with a disabled link-number box, a link-page box, and
 * confirm and cancel buttons. The caller fills the public text boxes, calls ShowDialog, and reads
 * tbxLinkPage when the result is OK. Pressing Enter in either box closes the dialog with OK. The
 * button captions from the designer are replaced with localized strings in the constructor.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace MyPage
{
	/// <summary>
	/// Userinterface to edit LinkNr and LinkPage of a LinkPage
	/// </summary>
	internal class LinkPageEditValue : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// These fields are public so the caller can prefill them and read them back. The designer
		/// disables tbxLinkNr, so it only displays the number.
		/// </summary>
		public System.Windows.Forms.TextBox tbxLinkNr;
		public System.Windows.Forms.TextBox tbxLinkPage;
		public System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.Button btnParametrieren;

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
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

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnParametrieren = new System.Windows.Forms.Button();
			this.tbxLinkPage = new System.Windows.Forms.TextBox();
			this.tbxLinkNr = new System.Windows.Forms.TextBox();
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
			this.btnParametrieren.Location = new System.Drawing.Point(174, 37);
			this.btnParametrieren.Name = "btnParametrieren";
			this.btnParametrieren.Size = new System.Drawing.Size(100, 23);
			this.btnParametrieren.TabIndex = 1;
			this.btnParametrieren.Text = "Parametrieren";
			// 
			// tbxLinkPage
			// 
			this.tbxLinkPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbxLinkPage.Location = new System.Drawing.Point(88, 8);
			this.tbxLinkPage.Name = "tbxLinkPage";
			this.tbxLinkPage.Size = new System.Drawing.Size(186, 20);
			this.tbxLinkPage.TabIndex = 14;
			this.tbxLinkPage.Text = "Link-Page";
			this.tbxLinkPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			// 
			// tbxLinkNr
			// 
			this.tbxLinkNr.Enabled = false;
			this.tbxLinkNr.Location = new System.Drawing.Point(12, 8);
			this.tbxLinkNr.Name = "tbxLinkNr";
			this.tbxLinkNr.Size = new System.Drawing.Size(68, 20);
			this.tbxLinkNr.TabIndex = 15;
			this.tbxLinkNr.Text = "Link-Nr";
			this.tbxLinkNr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			// 
			// LinkPageEditValue
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(286, 72);
			this.Controls.Add(this.tbxLinkNr);
			this.Controls.Add(this.tbxLinkPage);
			this.Controls.Add(this.btnParametrieren);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LinkPageEditValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public LinkPageEditValue( string strTitel )
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			TalteToLanguage.ResourceFormatter resourceFormatter = TalteToLanguage.ResourceFormatter.CreateInstance();
			// This must run after InitializeComponent, which creates the buttons whose captions
			// are overwritten here.
			this.Text = strTitel;
		    btnParametrieren.Text = resourceFormatter.getString("parameterisation");
		    btnCancel.Text = resourceFormatter.getString("cancel");
		}

		/// <summary>
		/// Checks if Enter is pressed and confirms the dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EditKeyDown(object sender, KeyEventArgs e)
		{
			if( e.KeyCode == Keys.Return )
			{
				// Setting DialogResult before Close makes ShowDialog return OK, the same result as
				// clicking btnParametrieren.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
	}
}
