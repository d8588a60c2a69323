/*
 * A small modal dialog for choosing the current element of a ListPage from a drop-down list. The
 * caller adds the items, sets SelectedIndex, calls ShowDialog, and reads SelectedIndex when the
 * result is OK. Pressing Enter confirms with the current selection. The button captions are
 * replaced with localized strings in the constructor.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace MyPage
{
	/// <summary>
	/// Userinterface to edit the currentpage for a ListPage
	/// </summary>
	internal class ListPageEditValue : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The DropDownList style allows only existing items to be chosen, so SelectedIndex is a
		/// position in the list the caller added.
		/// </summary>
		public System.Windows.Forms.ComboBox cmbElementList;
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
			this.cmbElementList = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(12, 35);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Abbrechen";
			// 
			// btnParametrieren
			// 
			this.btnParametrieren.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnParametrieren.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnParametrieren.Location = new System.Drawing.Point(144, 35);
			this.btnParametrieren.Name = "btnParametrieren";
			this.btnParametrieren.Size = new System.Drawing.Size(100, 23);
			this.btnParametrieren.TabIndex = 1;
			this.btnParametrieren.Text = "Parametrieren";
			// 
			// cmbElementList
			// 
			this.cmbElementList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cmbElementList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbElementList.Location = new System.Drawing.Point(12, 8);
			this.cmbElementList.Name = "cmbElementList";
			this.cmbElementList.Size = new System.Drawing.Size(232, 21);
			this.cmbElementList.TabIndex = 5;
			this.cmbElementList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			// 
			// ListPageEditValue
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(256, 72);
			this.Controls.Add(this.cmbElementList);
			this.Controls.Add(this.btnParametrieren);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ListPageEditValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditKeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		public ListPageEditValue( string strTitel )
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			TalteToLanguage.ResourceFormatter resourceFormatter = TalteToLanguage.ResourceFormatter.CreateInstance();
			this.Text = strTitel;
		    // This must run after InitializeComponent, which creates the buttons. The German
		    // designer captions are overwritten with localized ones.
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
				// This gives the same OK result as btnParametrieren, so Enter in the combo box
				// confirms whatever item is currently selected.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
	}
}
