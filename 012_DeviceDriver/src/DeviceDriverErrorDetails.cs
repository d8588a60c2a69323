/*
 * A small read-only dialog that shows the error code and message passed to its constructor, with
 * caption and labels taken from the resource strings; Close returns OK and is the accept button,
 * so Enter closes it.
 */
using System;
using System.Windows.Forms;
using CyteLor;

namespace DeviceDriver
{
	/// <summary>
	/// Zeigt Fehlercode und -beschreibung, die ein Plug-In gemeldet hat.
	/// </summary>
	public class DeviceDriverErrorDetails : Form
	{
		private Label lblErrorCode;
		private Label lblActiveErrorCode;
		private Label lblErrorDescription;
		private TextBox tbxActiveErrorDescription;
		private Button btnClose;

		public DeviceDriverErrorDetails(int intErrorCode, String strErrorMessage)
		{
			InitializeComponent();
			ResourceFormatter rs = ResourceFormatter.CreateInstance();
			Text = rs.getString("errordetails");
			lblErrorCode.Text = rs.getString("errorcode") + ":";
			lblErrorDescription.Text = rs.getString("errordescription") + ":";
			btnClose.Text = rs.getString("close");
			// The code is shown as a plain decimal number.
			lblActiveErrorCode.Text = intErrorCode.ToString();
			tbxActiveErrorDescription.Text = strErrorMessage;
		}

		private void InitializeComponent()
		{
			this.lblErrorCode = new Label();
			this.lblActiveErrorCode = new Label();
			this.lblErrorDescription = new Label();
			this.tbxActiveErrorDescription = new TextBox();
			this.btnClose = new Button();
			this.SuspendLayout();
			this.lblErrorCode.Location = new System.Drawing.Point(8, 8);
			this.lblErrorCode.Size = new System.Drawing.Size(140, 20);
			this.lblActiveErrorCode.BorderStyle = BorderStyle.Fixed3D;
			this.lblActiveErrorCode.Location = new System.Drawing.Point(152, 8);
			this.lblActiveErrorCode.Name = "lblActiveErrorCode";
			this.lblActiveErrorCode.Size = new System.Drawing.Size(232, 20);
			this.lblErrorDescription.Location = new System.Drawing.Point(8, 36);
			this.lblErrorDescription.Size = new System.Drawing.Size(140, 20);
			this.tbxActiveErrorDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tbxActiveErrorDescription.Location = new System.Drawing.Point(152, 36);
			this.tbxActiveErrorDescription.Multiline = true;
			this.tbxActiveErrorDescription.Name = "tbxActiveErrorDescription";
			this.tbxActiveErrorDescription.ReadOnly = true;
			this.tbxActiveErrorDescription.Size = new System.Drawing.Size(232, 72);
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.DialogResult = DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(304, 116);
			this.btnClose.Size = new System.Drawing.Size(80, 23);
			this.AcceptButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(392, 147);
			this.Controls.Add(this.lblErrorCode);
			this.Controls.Add(this.lblActiveErrorCode);
			this.Controls.Add(this.lblErrorDescription);
			this.Controls.Add(this.tbxActiveErrorDescription);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name = "DeviceDriverErrorDetails";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
