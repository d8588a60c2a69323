/*
 * Dialog that lets the user pick a date and time with an up/down spinner, shown as dd.MM.yy HH:mm,
 * and then confirm or cancel. The buttons carry DialogResult OK and Cancel. Pressing Return sets
 * OK and closes the form, so the caller gets the same result as a click on Parametrieren. Button
 * captions are replaced with localized strings after the designer layout runs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalteToLanguage;

namespace MyPage
{
	/// <summary>
	/// Zusammenfassung für DatePageEditValue.
	/// </summary>
	internal class DatePageEditValue : System.Windows.Forms.Form
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Public, so code outside the form can set and read the chosen date directly.
		/// </summary>
		public System.Windows.Forms.DateTimePicker dtpDate;
		public System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.Button btnParametrieren;

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is never assigned in InitializeComponent, so this check keeps Dispose
			// from failing on null.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnParametrieren = new System.Windows.Forms.Button();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(8, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Abbrechen";
			// 
			// btnParametrieren
			// 
			this.btnParametrieren.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnParametrieren.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnParametrieren.Location = new System.Drawing.Point(132, 40);
			this.btnParametrieren.Name = "btnParametrieren";
			this.btnParametrieren.Size = new System.Drawing.Size(100, 23);
			this.btnParametrieren.TabIndex = 1;
			this.btnParametrieren.Text = "Parametrieren";
			// 
			// dtpDate
			// 
			this.dtpDate.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.dtpDate.CustomFormat = "dd.MM.yy  HH:mm";
			this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.dtpDate.Location = new System.Drawing.Point(8, 8);
			this.dtpDate.Name = "dtpDate";
			this.dtpDate.ShowUpDown = true;
			this.dtpDate.Size = new System.Drawing.Size(228, 20);
			this.dtpDate.TabIndex = 0;
			this.dtpDate.KeyDown += new KeyEventHandler(this.EditKeyDown);
			// 
			// DatePageEditValue
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(244, 72);
			this.Controls.Add(this.dtpDate);
			this.Controls.Add(this.btnParametrieren);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DatePageEditValue";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.KeyDown += new KeyEventHandler(this.EditKeyDown);
			this.ResumeLayout(false);
		}
		#endregion

		public DatePageEditValue(string strTitel)
		{
			//
			// Erforderlich für die Unterstützung des Windows Form-Designers.
			//
			InitializeComponent();
			ResourceFormatter language = ResourceFormatter.CreateInstance();

			// Einfügen von Konstruktorcode nach dem InitializeComponent()-Aufruf.
			this.Text = strTitel;
			// Must run after InitializeComponent, which otherwise would overwrite these localized
			// captions with its German defaults.
			btnParametrieren.Text = language.getString("parameterisation");
			btnCancel.Text = language.getString("cancel");
		}

		private void EditKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == System.Windows.Forms.Keys.Return) // Wenn Return gedrückt wird, wird die Eingabe genauso verarbeitet, wie bei der Maus
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
				// DialogResult is set before Close so the caller sees OK, as if the confirm button
				// had been clicked.
				Close();
			}
		}
	}
}
