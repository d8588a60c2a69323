/*
 * Shows one FloatPage as a row with its identifier, assistance text, current value in a read-only
 * box, and unit, and lets the user edit the value and drag the row. Assigning PageData fills the
 * row through updateData. The edit button opens a FloatPageEditValue dialog filled from the page,
 * sends the accepted text to the page's writeData, and then refreshes the row. A left press on the
 * identifier or assistance label starts a drag. Releasing it passes the cursor's screen position
 * to the page's dragAndDropPage. PageData must be set before any handler runs, because each one
 * reads _mfpData without checking for null.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace MyPage
{
	/// <summary>
	/// Userinterface to display all relevant data for a FloatPage
	/// The user have the possibility to edit the currentvalue
	/// </summary>
	internal class FloatPageControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Null until PageData is set; every method that uses it relies on that having happened.
		/// </summary>
		private MyPage.FloatPage _mfpData;
		/// <summary>
		/// Only a left press on one of the two labels sets this, and only a left release that finds
		/// it set triggers the drag-and-drop.
		/// </summary>
		private bool _bolDragStarted = false;
		private System.Windows.Forms.Label lblAssistanceText;
		private System.Windows.Forms.Label lblIdentifier;
		private System.Windows.Forms.TextBox tbxValue;
		private System.Windows.Forms.Label lblUnit;
		private System.Windows.Forms.Button btnEdit;
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public FloatPageControl()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		/// <summary>
		/// Gets and Sets the Page Data which should be displayed
		/// </summary>
		public MyPage.FloatPage PageData
		{
			get
			{
				return _mfpData;
			}
			set
			{
				_mfpData = value;
				// Refreshing straight away keeps the row in step with the page that was just
				// assigned.
				updateData();
			}
		}

		/// <summary>
		/// Update the Userinterface
		/// </summary>
		private void updateData()
		{
			lblAssistanceText.Text = _mfpData.AssistanceText;
			lblIdentifier.Text = _mfpData.Identifier;
			tbxValue.Text = _mfpData.CurrentValue;
			lblUnit.Text = _mfpData.Unit;

			// Nothing in this class sets Visible back to true, so once the button is hidden it
			// stays hidden for this control instance.
			if( _mfpData.CurrentLoclevel > _mfpData.Loclevel )
			{
				btnEdit.Visible = false;
			}
		}

		/// <summary>
		/// Display the EditValue dialog and manage the user input
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			FloatPageEditValue editForm = new FloatPageEditValue( _mfpData.AssistanceText );
			Point newPosition;
			
			// btnEdit.Location is relative to this control, so it is converted to screen
			// coordinates. Subtracting the dialog width then puts the dialog's right edge at the
			// button's left edge. For example, a button at screen (900, 300) with a dialog 250
			// wide places the dialog at (650, 300).
			newPosition = this.PointToScreen( btnEdit.Location );
			editForm.SetDesktopLocation( newPosition.X - editForm.Width, newPosition.Y );
			editForm.tbxValue.Text = _mfpData.CurrentValue;
			editForm.lblUnit.Text = _mfpData.Unit;
			// The limits are shown as text only, for example "0 ... 100". The dialog does not
			// enforce them.
			editForm.lblLimits.Text = _mfpData.LowerValue + " ... " + _mfpData.UpperValue;

			if( editForm.ShowDialog() == DialogResult.OK )
			{
				// The dialog text is passed on unchanged, so any checking of it happens inside
				// writeData.
				_mfpData.writeData( editForm.tbxValue.Text );

				updateData();
			}
		}

		/// <summary>
		/// Starts the PointToPoint process
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PageMouseDown(object sender, MouseEventArgs e)
		{
			if( e.Button == System.Windows.Forms.MouseButtons.Left )
			{
				this.Cursor = Cursors.Hand;
				_bolDragStarted = true;
			}
		}

		/// <summary>
		/// End the PointToPoint process
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PageMouseUp(object sender, MouseEventArgs e)
		{
			// A release without a preceding press on a label, for example after a drag that
			// started elsewhere, is ignored.
			if( e.Button == System.Windows.Forms.MouseButtons.Left && _bolDragStarted == true ) 
			{
				this.Cursor = Cursors.Default;
				_bolDragStarted = false;
				int intMousePositionX;
				int intMousePositionY;

				// The release point is passed in screen pixels: the cursor's (under Mono, e.Location of
				// a release left of the label has a wrong Y).
				Point theLabelPoint =  Control.MousePosition;
				intMousePositionX = theLabelPoint.X;
				intMousePositionY = theLabelPoint.Y;

				_mfpData.dragAndDropPage( intMousePositionX, intMousePositionY );
			}
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FloatPageControl));
			this.lblIdentifier = new System.Windows.Forms.Label();
			this.tbxValue = new System.Windows.Forms.TextBox();
			this.lblUnit = new System.Windows.Forms.Label();
			this.lblAssistanceText = new System.Windows.Forms.Label();
			this.btnEdit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblIdentifier
			// 
			this.lblIdentifier.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblIdentifier.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblIdentifier.Location = new System.Drawing.Point(3, 3);
			this.lblIdentifier.Name = "lblIdentifier";
			this.lblIdentifier.Size = new System.Drawing.Size(73, 23);
			this.lblIdentifier.TabIndex = 0;
			this.lblIdentifier.Text = "Bezeichner";
			this.lblIdentifier.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblIdentifier.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PageMouseDown);
			this.lblIdentifier.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PageMouseUp);
			// 
			// tbxValue
			// 
			this.tbxValue.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbxValue.Location = new System.Drawing.Point(288, 4);
			this.tbxValue.MaxLength = 10;
			this.tbxValue.Name = "tbxValue";
			this.tbxValue.ReadOnly = true;
			this.tbxValue.Size = new System.Drawing.Size(166, 21);
			this.tbxValue.TabIndex = 0;
			this.tbxValue.Text = "Wert";
			this.tbxValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblUnit
			// 
			this.lblUnit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblUnit.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblUnit.Location = new System.Drawing.Point(460, 3);
			this.lblUnit.Name = "lblUnit";
			this.lblUnit.Size = new System.Drawing.Size(73, 23);
			this.lblUnit.TabIndex = 1;
			this.lblUnit.Text = "Einheit";
			this.lblUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAssistanceText
			// 
			this.lblAssistanceText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblAssistanceText.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAssistanceText.Location = new System.Drawing.Point(82, 3);
			this.lblAssistanceText.Name = "lblAssistanceText";
			this.lblAssistanceText.Size = new System.Drawing.Size(200, 23);
			this.lblAssistanceText.TabIndex = 6;
			this.lblAssistanceText.Text = "Hilfestext";
			this.lblAssistanceText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblAssistanceText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PageMouseDown);
			this.lblAssistanceText.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PageMouseUp);
			// 
			// btnEdit
			// 
			this.btnEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnEdit.BackgroundImage")));
			this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnEdit.Location = new System.Drawing.Point(540, 3);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(24, 23);
			this.btnEdit.TabIndex = 12;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// FloatPageControl
			// 
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.lblAssistanceText);
			this.Controls.Add(this.lblUnit);
			this.Controls.Add(this.tbxValue);
			this.Controls.Add(this.lblIdentifier);
			this.Name = "FloatPage";
			this.Size = new System.Drawing.Size(567, 29);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
