/*
 * User control for a position that has no valid page. A grey label shows the NoPage object's
 * ToString text, and a localized details button opens a NoPageError dialog with the exception
 * stored on that object. PageData has to be set before the button is clicked, because the click
 * handler reads _mfpData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalteToLanguage;

namespace MyPage
{
    /// <summary>
    /// Shows a position without a valid page; the details button shows the error a failed read left.
    /// </summary>
    internal class NoPageControl : UserControl
    {
        private NoPage _mfpData;
        private IContainer components;
        private Label lblIdentifier;
        private Button btnDetails;

        public NoPageControl()
        {
            InitializeComponent();
            btnDetails.Text = ResourceFormatter.CreateInstance().getString("details");
        }

        public NoPage PageData
        {
            get { return _mfpData; }
            set
            {
                _mfpData = value;
                // The new value must not be null, since its ToString fills the label.
                lblIdentifier.Text = _mfpData.ToString();
            }
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            // The exception may be set after PageData (GUIMatrixPageBuilder), so it is read here.
            if (_mfpData.Exception != null)
            {
                NoPageError frmError = new NoPageError(ResourceFormatter.CreateInstance().getString("pageerror"), _mfpData.Exception);
                Point pntButton = PointToScreen(btnDetails.Location);
                // Puts the dialog's right edge at the button's left edge and its top level with
                // the button. For example, a button at screen (900, 300) and a dialog 400 wide
                // give the dialog a position of (500, 300).
                frmError.SetDesktopLocation(pntButton.X - frmError.Width, pntButton.Y);
                frmError.ShowDialog();
                // ShowDialog does not dispose the form when it closes, so it is disposed here.
                frmError.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblIdentifier = new Label();
            btnDetails = new Button();
            SuspendLayout();
            // 
            // lblIdentifier
            // 
            lblIdentifier.BorderStyle = BorderStyle.FixedSingle;
            lblIdentifier.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblIdentifier.ForeColor = SystemColors.GrayText;
            lblIdentifier.Location = new Point(3, 3);
            lblIdentifier.Name = "lblIdentifier";
            lblIdentifier.Size = new Size(449, 23);
            lblIdentifier.TabIndex = 1;
            lblIdentifier.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnDetails
            // 
            btnDetails.Location = new Point(458, 3);
            btnDetails.Name = "btnDetails";
            btnDetails.Size = new Size(106, 23);
            btnDetails.TabIndex = 2;
            btnDetails.Click += new EventHandler(btnDetails_Click);
            // 
            // NoPageControl
            // 
            Controls.Add(btnDetails);
            Controls.Add(lblIdentifier);
            Name = "NoPage";
            Size = new Size(567, 29);
            ResumeLayout(false);
        }
    } //class NoPageControl
} //namespace MyPage
