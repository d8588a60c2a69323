/*
 * Shows an info page as a single bordered label with its identifier, and turns a left-button press
 * and release on that label into a drag-and-drop request on the page data. Assigning PageData
 * refreshes the label at once, and the drag flag links the MouseDown and MouseUp handlers.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MyPage
{
	/// <summary>
	/// Summary description for InfoPageControl.
	/// </summary>
	internal class InfoPageControl : System.Windows.Forms.UserControl
	{
		#region Klassenvariable
		private InfoPage _mfpData;
		/// <summary>
		/// Set on a left MouseDown and cleared on the matching MouseUp, so a release without a
		/// preceding press on the label does nothing.
		/// </summary>
		private bool _bolDragStarted;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblIdentifier;
		#endregion

		#region Konstruktoren
		public InfoPageControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Deklarationen
		public InfoPage PageData
		{
			get {return _mfpData; }
			set 
			{ 
				// A null value throws in updateData when it reads Identifier.
				_mfpData = value; 
				updateData(); 
			}
		}
		#endregion
		
		#region Methoden
		private void updateData()
		{
			lblIdentifier.Text = _mfpData.Identifier;
		}
		#endregion

		#region Eventhandler
		private void PageMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				this.Cursor = Cursors.Hand;
				_bolDragStarted = true;
			}
		}


		private void PageMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left && _bolDragStarted)
			{
				this.Cursor = Cursors.Default;
				_bolDragStarted = false;
				int intMousePositionX, intMousePositionY;
				// Screen coordinates let the receiver locate the drop target outside this control.
				intMousePositionX = Control.MousePosition.X;
				intMousePositionY = Control.MousePosition.Y;
				// Runs after the cursor and flag are reset, so an exception from the page leaves
				// the control idle for the next drag.
				_mfpData.dragAndDropPage(intMousePositionX, intMousePositionY);
			}
		}
		#endregion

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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lblIdentifier = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblIdentifier
			// 
			this.lblIdentifier.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblIdentifier.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblIdentifier.Location = new System.Drawing.Point(3, 3);
			this.lblIdentifier.Name = "lblIdentifier";
			this.lblIdentifier.Size = new System.Drawing.Size(564, 23);
			this.lblIdentifier.TabIndex = 1;
			this.lblIdentifier.Text = "Bezeichner";
			this.lblIdentifier.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblIdentifier.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PageMouseDown);
			this.lblIdentifier.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PageMouseUp);
			// 
			// InfoPageControl
			// 
			this.Controls.Add(this.lblIdentifier);
			this.Name = "InfoPage";
			this.Size = new System.Drawing.Size(567, 29);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
