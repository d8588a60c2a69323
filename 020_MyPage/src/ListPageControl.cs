using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace MyPage
{
	/// <summary>
	/// Userinterface to display all relevant data for a ListPage
	/// The user have the possibility to edit the currentpage
	/// </summary>
	internal class ListPageControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblAssistanceText;
		private System.Windows.Forms.Label lblIdentifier;
		private System.Windows.Forms.TextBox tbxElementList;
		private System.Windows.Forms.Button btnEdit;
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private MyPage.ListPage _mfpData;
		private bool _bolDragStarted = false;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListPageControl));
			this.lblIdentifier = new System.Windows.Forms.Label();
			this.lblAssistanceText = new System.Windows.Forms.Label();
			this.btnEdit = new System.Windows.Forms.Button();
			this.tbxElementList = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblIdentifier
			// 
			this.lblIdentifier.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblIdentifier.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblIdentifier.Location = new System.Drawing.Point(3, 3);
			this.lblIdentifier.Name = "lblIdentifier";
			this.lblIdentifier.Size = new System.Drawing.Size(73, 23);
			this.lblIdentifier.TabIndex = 1;
			this.lblIdentifier.Text = "Bezeichner";
			this.lblIdentifier.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblIdentifier.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PageMouseDown);
			this.lblIdentifier.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PageMouseUp);
			// 
			// lblAssistanceText
			// 
			this.lblAssistanceText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblAssistanceText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAssistanceText.Location = new System.Drawing.Point(82, 3);
			this.lblAssistanceText.Name = "lblAssistanceText";
			this.lblAssistanceText.Size = new System.Drawing.Size(200, 23);
			this.lblAssistanceText.TabIndex = 8;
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
			this.btnEdit.TabIndex = 13;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// tbxElementList
			// 
			this.tbxElementList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbxElementList.Location = new System.Drawing.Point(288, 4);
			this.tbxElementList.Name = "tbxElementList";
			this.tbxElementList.ReadOnly = true;
			this.tbxElementList.Size = new System.Drawing.Size(246, 21);
			this.tbxElementList.TabIndex = 14;
			this.tbxElementList.Text = "Aktives Element";
			// 
			// ListPage
			// 
			this.Controls.Add(this.tbxElementList);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.lblAssistanceText);
			this.Controls.Add(this.lblIdentifier);
			this.Name = "ListPage";
			this.Size = new System.Drawing.Size(567, 29);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public ListPageControl()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		/// <summary>
		/// Gets and Sets the Page Data which should be displayed
		/// </summary>
		public MyPage.ListPage PageData
		{
			get
			{
				return _mfpData;
			}
			set
			{
				_mfpData = value;
				// Assigning redraws at once; a null page throws in updateData.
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
			// ListPage clamps CurrentElement into Elements, so this index is in range for pages
			// built from a device answer.
			tbxElementList.Text = _mfpData.Elements[ _mfpData.CurrentElement ];

			// Editing is hidden when the current lock level is above the page's change level. Once
			// hidden, the button stays hidden for this control, because updateData never sets it
			// visible.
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
			ListPageEditValue editForm = new ListPageEditValue( _mfpData.AssistanceText );
			Point newPosition;

			// The dialog's right edge is placed on the button's left edge. Example: button at
			// screen x 900 and dialog width 300 give dialog x 600.
			newPosition = this.PointToScreen( btnEdit.Location );
			editForm.SetDesktopLocation( newPosition.X - editForm.Width, newPosition.Y );

			// Items are added in Elements order, so the combo index and the element index are the
			// same number; writeData relies on that.
			for( int i = 0; i < _mfpData.Elements.Length; i++ )
			{ 
				editForm.cmbElementList.Items.Add( _mfpData.Elements[ i ] );
			}

			editForm.cmbElementList.SelectedIndex = _mfpData.CurrentElement;

			// Only OK writes and refreshes; a cancelled dialog changes nothing.
			if( editForm.ShowDialog() == DialogResult.OK )
			{
				_mfpData.writeData( editForm.cmbElementList.SelectedIndex );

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
	}
}
