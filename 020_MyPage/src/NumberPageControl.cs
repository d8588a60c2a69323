/*
 * User control for one NumberPage row: identifier, assistance text, read-only value and unit, plus
 * an edit button. Setting PageData fills the row. The edit button opens a FloatPageEditValue
 * dialog prefilled with value, unit and limits, passes the confirmed text to writeData, then
 * redraws from the page. A left press and release on the identifier or assistance label hands the
 * screen position of the release to the page's dragAndDropPage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MyPage
{
    /// <summary>
    /// Userinterface to display a NumberPage; the user can edit its value within its limits.
    /// </summary>
    internal class NumberPageControl : UserControl
    {
        private NumberPage _mfpData;

        /// <summary>
        /// Variable zur Unterscheidung, ob das Verschieben der Grafik gestartet wurde
        /// </summary>
        private bool _bolDragStarted;

        private IContainer components;
        private Label lblAssistanceText;
        private Label lblIdentifier;
        private TextBox tbxValue;
        private Label lblUnit;
        private Button btnEdit;

        public NumberPageControl()
        {
            InitializeComponent();
        }

        public NumberPage PageData
        {
            get { return _mfpData; }
            set
            {
                _mfpData = value;
                updateData();
            }
        }

        /// <summary>
        /// Called by the PageData setter and after each confirmed edit. The edit button is hidden
        /// when CurrentLoclevel exceeds Loclevel (4 against 3 hides it, 3 against 3 keeps it). It
        /// is never made visible again here, so once hidden it stays hidden for later pages.
        /// </summary>
        private void updateData()
        {
            lblAssistanceText.Text = _mfpData.AssistanceText;
            lblIdentifier.Text = _mfpData.Identifier;
            tbxValue.Text = _mfpData.Value.ToString();
            lblUnit.Text = _mfpData.Unit;
            //Bearbeiten nur bei ausreichender Eingabeberechtigung
            if (_mfpData.CurrentLoclevel > _mfpData.Loclevel)
                btnEdit.Visible = false;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // A number has value, unit and limits like a float, so it is edited in the same dialog.
            FloatPageEditValue frmEditValue = new FloatPageEditValue(_mfpData.AssistanceText);
            Point pntButton = PointToScreen(btnEdit.Location);
            frmEditValue.SetDesktopLocation(pntButton.X - frmEditValue.Width, pntButton.Y);
            frmEditValue.tbxValue.Text = _mfpData.Value.ToString();
            frmEditValue.lblUnit.Text = _mfpData.Unit;
            // The limits are only shown, not enforced by this control. For example, LowerValue 0
            // and UpperValue 100 give "0 ... 100".
            frmEditValue.lblLimits.Text = _mfpData.LowerValue.ToString() + " ... " + _mfpData.UpperValue.ToString();
            if (frmEditValue.ShowDialog() == DialogResult.OK)
            {
                // The dialog's text goes to writeData unparsed. updateData then shows whatever
                // value the page holds afterwards.
                _mfpData.writeData(frmEditValue.tbxValue.Text);
                updateData();
            }
        }

        private void PageMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Cursor = Cursors.Hand;
                // The flag makes a drop happen only when the left button was first pressed on one
                // of the two labels wired to these handlers.
                _bolDragStarted = true;
            }
        }

        private void PageMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _bolDragStarted)
            {
                Cursor = Cursors.Default;
                _bolDragStarted = false;
                // The position is taken from Control.MousePosition in screen coordinates, because
                // e.Location would be relative to the label.
                Point pntScreen = Control.MousePosition;
                _mfpData.dragAndDropPage(pntScreen.X, pntScreen.Y);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NumberPageControl));
            lblIdentifier = new Label();
            lblAssistanceText = new Label();
            tbxValue = new TextBox();
            lblUnit = new Label();
            btnEdit = new Button();
            SuspendLayout();
            // 
            // lblIdentifier
            // 
            lblIdentifier.BorderStyle = BorderStyle.FixedSingle;
            lblIdentifier.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblIdentifier.Location = new Point(3, 3);
            lblIdentifier.Name = "lblIdentifier";
            lblIdentifier.Size = new Size(73, 23);
            lblIdentifier.TabIndex = 1;
            lblIdentifier.Text = "Bezeichner";
            lblIdentifier.TextAlign = ContentAlignment.MiddleLeft;
            lblIdentifier.MouseDown += new MouseEventHandler(PageMouseDown);
            lblIdentifier.MouseUp += new MouseEventHandler(PageMouseUp);
            // 
            // lblAssistanceText
            // 
            lblAssistanceText.BorderStyle = BorderStyle.FixedSingle;
            lblAssistanceText.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblAssistanceText.Location = new Point(82, 3);
            lblAssistanceText.Name = "lblAssistanceText";
            lblAssistanceText.Size = new Size(200, 23);
            lblAssistanceText.TabIndex = 2;
            lblAssistanceText.Text = "Hilfestext";
            lblAssistanceText.TextAlign = ContentAlignment.MiddleCenter;
            lblAssistanceText.MouseDown += new MouseEventHandler(PageMouseDown);
            lblAssistanceText.MouseUp += new MouseEventHandler(PageMouseUp);
            // 
            // tbxValue
            // 
            tbxValue.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbxValue.Location = new Point(288, 4);
            tbxValue.Name = "tbxValue";
            tbxValue.ReadOnly = true;
            tbxValue.Size = new Size(166, 21);
            tbxValue.TabIndex = 3;
            tbxValue.TextAlign = HorizontalAlignment.Right;
            // 
            // lblUnit
            // 
            lblUnit.BorderStyle = BorderStyle.FixedSingle;
            lblUnit.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblUnit.Location = new Point(460, 3);
            lblUnit.Name = "lblUnit";
            lblUnit.Size = new Size(73, 23);
            lblUnit.TabIndex = 4;
            lblUnit.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnEdit
            // 
            btnEdit.BackgroundImage = ((Image)(resources.GetObject("btnEdit.BackgroundImage")));
            btnEdit.ImageAlign = ContentAlignment.TopLeft;
            btnEdit.Location = new Point(540, 3);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(24, 23);
            btnEdit.TabIndex = 12;
            btnEdit.Click += new EventHandler(btnEdit_Click);
            // 
            // NumberPageControl
            // 
            Controls.Add(btnEdit);
            Controls.Add(tbxValue);
            Controls.Add(lblUnit);
            Controls.Add(lblAssistanceText);
            Controls.Add(lblIdentifier);
            Name = "NumberPage";
            Size = new Size(567, 29);
            ResumeLayout(false);
            PerformLayout();
        }
    } //class NumberPageControl
} //namespace MyPage
