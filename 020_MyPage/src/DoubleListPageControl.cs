/*
 * Shows one DoubleListPage as a row holding its identifier, its help text and two read-only boxes
 * with the current element of each list, plus an edit button. The button opens a
 * DoubleListPageEditValue dialog whose combo boxes list both arrays. On OK the two selected
 * indices go to the page's writeData and the row is refreshed. PageData must be set before any
 * handler runs. A left press and release on a label passes the screen position of the release to
 * the page's dragAndDropPage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MyPage
{
    /// <summary>
    /// Userinterface to display a DoubleListPage; the user can choose an element of each list.
    /// </summary>
    internal class DoubleListPageControl : UserControl
    {
        /// <summary>
        /// Null until PageData is set; its two current indices choose the texts shown.
        /// </summary>
        private DoubleListPage _mfpData;

        /// <summary>
        /// Variable zur Unterscheidung, ob das Verschieben der Grafik gestartet wurde
        /// </summary>
        private bool _bolDragStarted;

        private IContainer components;
        private Label lblAssistanceText;
        private Label lblIdentifier;
        private TextBox tbxElementListOne;
        private TextBox tbxElementListTwo;
        private Button btnEdit;

        public DoubleListPageControl()
        {
            InitializeComponent();
        }

        public DoubleListPage PageData
        {
            get { return _mfpData; }
            set
            {
                _mfpData = value;
                updateData();
            }
        }

        /// <summary>
        /// CurrentElementOne and CurrentElementTwo must be valid indices into their lists, or these
        /// lookups throw. The edit button is only ever hidden here, once CurrentLoclevel exceeds
        /// Loclevel.
        /// </summary>
        private void updateData()
        {
            lblAssistanceText.Text = _mfpData.AssistanceText;
            lblIdentifier.Text = _mfpData.Identifier;
            tbxElementListOne.Text = _mfpData.ElementListOne[_mfpData.CurrentElementOne];
            tbxElementListTwo.Text = _mfpData.ElementListTwo[_mfpData.CurrentElementTwo];
            //Bearbeiten nur bei ausreichender Eingabeberechtigung
            if (_mfpData.CurrentLoclevel > _mfpData.Loclevel)
                btnEdit.Visible = false;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            DoubleListPageEditValue frmEditValue = new DoubleListPageEditValue(_mfpData.AssistanceText);
            Point pntButton = PointToScreen(btnEdit.Location);
            // The dialog's right edge meets the button's left edge: a button at screen X 900 and a
            // dialog 300 wide give X 600.
            frmEditValue.SetDesktopLocation(pntButton.X - frmEditValue.Width, pntButton.Y);
            // Items in list order, so the combo index is the element index writeData takes.
            frmEditValue.cmbElementListOne.Items.AddRange(_mfpData.ElementListOne);
            frmEditValue.cmbElementListTwo.Items.AddRange(_mfpData.ElementListTwo);
            // The indices are set only after the items are added, because SelectedIndex must point
            // at an existing item.
            frmEditValue.cmbElementListOne.SelectedIndex = _mfpData.CurrentElementOne;
            frmEditValue.cmbElementListTwo.SelectedIndex = _mfpData.CurrentElementTwo;
            if (frmEditValue.ShowDialog() == DialogResult.OK)
            {
                _mfpData.writeData(frmEditValue.cmbElementListOne.SelectedIndex, frmEditValue.cmbElementListTwo.SelectedIndex);
                // Refreshing reads the indices back from the page, so the row shows what writeData
                // stored.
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DoubleListPageControl));
            lblIdentifier = new Label();
            lblAssistanceText = new Label();
            tbxElementListOne = new TextBox();
            tbxElementListTwo = new TextBox();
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
            // tbxElementListOne
            // 
            tbxElementListOne.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbxElementListOne.Location = new Point(288, 4);
            tbxElementListOne.Name = "tbxElementListOne";
            tbxElementListOne.ReadOnly = true;
            tbxElementListOne.Size = new Size(120, 21);
            tbxElementListOne.TabIndex = 3;
            // 
            // tbxElementListTwo
            // 
            tbxElementListTwo.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbxElementListTwo.Location = new Point(414, 4);
            tbxElementListTwo.Name = "tbxElementListTwo";
            tbxElementListTwo.ReadOnly = true;
            tbxElementListTwo.Size = new Size(120, 21);
            tbxElementListTwo.TabIndex = 4;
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
            // DoubleListPageControl
            // 
            Controls.Add(btnEdit);
            Controls.Add(tbxElementListOne);
            Controls.Add(tbxElementListTwo);
            Controls.Add(lblAssistanceText);
            Controls.Add(lblIdentifier);
            Name = "DoubleListPage";
            Size = new Size(567, 29);
            ResumeLayout(false);
            PerformLayout();
        }
    } //class DoubleListPageControl
} //namespace MyPage
