using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace DRATAVIO
{
	public partial class DlgShowTasks
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_BtnExit = new System.Windows.Forms.Button();
			this.m_BtnNext = new System.Windows.Forms.Button();
			this.m_BtnBack = new System.Windows.Forms.Button();
			this.m_RTBxStart = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// m_BtnExit
			// 
			this.m_BtnExit.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_BtnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_BtnExit.Location = new System.Drawing.Point( 690, 540 );
			this.m_BtnExit.Name = "m_BtnExit";
			this.m_BtnExit.Size = new System.Drawing.Size( 90, 25 );
			this.m_BtnExit.TabIndex = 1;
			this.m_BtnExit.Text = "# E&xit";
			this.m_BtnExit.UseVisualStyleBackColor = true;
			this.m_BtnExit.Click += new System.EventHandler( this.m_BtnExit_Click );
			// 
			// m_BtnNext
			// 
			this.m_BtnNext.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_BtnNext.Location = new System.Drawing.Point( 570, 540 );
			this.m_BtnNext.Name = "m_BtnNext";
			this.m_BtnNext.Size = new System.Drawing.Size( 90, 25 );
			this.m_BtnNext.TabIndex = 0;
			this.m_BtnNext.Text = "# &Next";
			this.m_BtnNext.UseVisualStyleBackColor = true;
			this.m_BtnNext.Click += new System.EventHandler( this.m_BtnNext_Click );
			// 
			// m_BtnBack
			// 
			this.m_BtnBack.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_BtnBack.Location = new System.Drawing.Point( 470, 540 );
			this.m_BtnBack.Name = "m_BtnBack";
			this.m_BtnBack.Size = new System.Drawing.Size( 90, 25 );
			this.m_BtnBack.TabIndex = 2;
			this.m_BtnBack.Text = "# &Back";
			this.m_BtnBack.UseVisualStyleBackColor = true;
			this.m_BtnBack.Click += new System.EventHandler( this.m_BtnBack_Click );
			// 
			// m_RTBxStart
			// 
			this.m_RTBxStart.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
									| System.Windows.Forms.AnchorStyles.Left )
									| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.m_RTBxStart.AutoWordSelection = true;
			this.m_RTBxStart.BackColor = System.Drawing.SystemColors.Window;
			this.m_RTBxStart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_RTBxStart.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.m_RTBxStart.Font = new System.Drawing.Font( "Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.m_RTBxStart.HideSelection = false;
			this.m_RTBxStart.Location = new System.Drawing.Point( 12, 12 );
			this.m_RTBxStart.Name = "m_RTBxStart";
			this.m_RTBxStart.ReadOnly = true;
			this.m_RTBxStart.Size = new System.Drawing.Size( 768, 450 );
			this.m_RTBxStart.TabIndex = 3;
			this.m_RTBxStart.Text = "";
			// 
			// DlgShowTasks
			// 
			this.AcceptButton = this.m_BtnNext;
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_BtnExit;
			this.ClientSize = new System.Drawing.Size( 792, 573 );
			this.ControlBox = false;
			this.Controls.Add( this.m_RTBxStart );
			this.Controls.Add( this.m_BtnBack );
			this.Controls.Add( this.m_BtnNext );
			this.Controls.Add( this.m_BtnExit );
			this.Icon = global::DRATAVIO.Properties.Resources.m_IcoMBus;
			this.Name = "DlgShowTasks";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "# Start Dialog Title";
			this.ResumeLayout( false );

		}

		#endregion

		private System.Windows.Forms.RichTextBox m_RTBxStart;
		internal System.Windows.Forms.Button m_BtnNext;
		internal System.Windows.Forms.Button m_BtnExit;
		internal System.Windows.Forms.Button m_BtnBack;
	}
}
