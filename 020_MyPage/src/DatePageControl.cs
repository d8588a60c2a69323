/*
 * Shows one DatePage as a row holding its identifier, its help text and a read-only date box, plus
 * an edit button. The button opens a DatePageEditValue dialog and writes the picked date back
 * through the page. Setting PageData fills the row, so it must be set before the button or a drag
 * is used. A left press and release on either label passes the screen position of the release to
 * the page's dragAndDropPage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MyPage
{
    /// <summary>
    /// Userinterface to display a DatePage; the user can set its date and time.
    /// </summary>
    internal class DatePageControl : UserControl
    {
        /// <summary>
        /// Null until PageData is set; every handler reads it.
        /// </summary>
        private DatePage _mfpData;

        /// <summary>
        /// Variable zur Unterscheidung, ob das Verschieben der Grafik gestartet wurde
        /// </summary>
        private bool _bolDragStarted;

        private IContainer components;
        private Label lblAssistanceText;
        private Label lblIdentifier;
        private TextBox tbxValue;
        private Button btnEdit;

        public DatePageControl()
        {
            InitializeComponent();
        }

        public DatePage PageData
        {
            get { return _mfpData; }
            set
            {
                _mfpData = value;
                updateData();
            }
        }

        /// <summary>
        /// Runs on every PageData assignment and after each edit. The button is only ever hidden
        /// here, never shown again, so it stays hidden once CurrentLoclevel has exceeded Loclevel.
        /// </summary>
        private void updateData()
        {
            lblAssistanceText.Text = _mfpData.AssistanceText;
            lblIdentifier.Text = _mfpData.Identifier;
            // Day, month and two-digit year, then two spaces and the time in 24-hour form.
            tbxValue.Text = _mfpData.DateAndTime.ToString("dd.MM.yy  HH:mm");
            //Bearbeiten nur bei ausreichender Eingabeberechtigung
            if (_mfpData.CurrentLoclevel > _mfpData.Loclevel)
                btnEdit.Visible = false;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            DatePageEditValue frmEditValue = new DatePageEditValue(_mfpData.AssistanceText);
            Point pntButton = PointToScreen(btnEdit.Location);
            // The dialog's right edge meets the button's left edge: a button at screen X 900 and a
            // dialog 300 wide give a dialog at X 600.
            frmEditValue.SetDesktopLocation(pntButton.X - frmEditValue.Width, pntButton.Y);
            // DateTimePicker rejects values below MinDate, so an older date leaves the picker at
            // its own default.
            if (_mfpData.DateAndTime >= frmEditValue.dtpDate.MinDate)
                frmEditValue.dtpDate.Value = _mfpData.DateAndTime;
            if (frmEditValue.ShowDialog() == DialogResult.OK)
            {
                _mfpData.writeData(frmEditValue.dtpDate.Value);
                updateData();
            }
        }

        private void PageMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Cursor = Cursors.Hand;
                _bolDragStarted = true;
            }
        }

        private void PageMouseUp(object sender, MouseEventArgs e)
        {
            // The flag ignores releases that did not follow a left press on a label.
            if (e.Button == MouseButtons.Left && _bolDragStarted)
            {
                Cursor = Cursors.Default;
                _bolDragStarted = false;
                // Control.MousePosition is in screen coordinates, the point where the button was
                // released.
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DatePageControl));
            lblIdentifier = new Label();
            lblAssistanceText = new Label();
            tbxValue = new TextBox();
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
            tbxValue.Size = new Size(246, 21);
            tbxValue.TabIndex = 3;
            tbxValue.TextAlign = HorizontalAlignment.Right;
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
            // DatePageControl
            // 
            Controls.Add(btnEdit);
            Controls.Add(tbxValue);
            Controls.Add(lblAssistanceText);
            Controls.Add(lblIdentifier);
            Name = "DatePage";
            Size = new Size(567, 29);
            ResumeLayout(false);
            PerformLayout();
        }
    } //class DatePageControl
} //namespace MyPage
