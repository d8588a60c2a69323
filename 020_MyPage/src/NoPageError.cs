/*
 * Shows an exception's full ToString text, with its type, message and stack trace, in a read-only
 * scrolling box under a caller-given caption. A single localized button closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalteToLanguage;

namespace MyPage
{
	/// <summary>
	/// Summary description for NoPageError.
	/// </summary>
	internal class NoPageError : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.TextBox tbxErrorMessage;

		public NoPageError(string strCaption, Exception excError)
		{
			InitializeComponent();

			ResourceFormatter language = ResourceFormatter.CreateInstance();

			// Einfügen von Konstruktorcode nach dem InitializeComponent()-Aufruf.
			this.Text = strCaption;
			// excError is used without a null check, so a null argument throws here.
			tbxErrorMessage.Text = excError.ToString();
			btnClose.Text = language.getString("close");
		}

		/// <summary>
		/// The button has no DialogResult, so closing goes through this handler or the window's own
		/// close box.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Close window
			this.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is never created in InitializeComponent, so the null check is what keeps
			// this from failing.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung -
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.tbxErrorMessage = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnClose.Location = new System.Drawing.Point(232, 156);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(100, 23);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// tbxErrorMessage
			// 
			this.tbxErrorMessage.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.tbxErrorMessage.Location = new System.Drawing.Point(13, 13);
			this.tbxErrorMessage.Multiline = true;
			this.tbxErrorMessage.Name = "tbxErrorMessage";
			this.tbxErrorMessage.ReadOnly = true;
			this.tbxErrorMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbxErrorMessage.Size = new System.Drawing.Size(319, 137);
			this.tbxErrorMessage.TabIndex = 1;
			this.tbxErrorMessage.Text = "tbxErrorMessage";
			// 
			// NoPageError
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(344, 191);
			this.Controls.Add(this.tbxErrorMessage);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NoPageError";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
