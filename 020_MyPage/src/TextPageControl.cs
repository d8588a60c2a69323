/*
 * User control for one TextPage row showing one or two read-only texts, with an edit button that
 * is hidden when the current lock level is too high. Setting PageData fills the row from the page.
 * The edit button opens a TextPageEditValue dialog that limits each box to NumberOfChar
 * characters, sends both box texts to writeData on OK and redraws. A left press and release on the
 * identifier or assistance label passes the release's screen position to dragAndDropPage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MyPage
{
    /// <summary>
    /// Userinterface to display a TextPage; the user can edit its texts.
    /// </summary>
    internal class TextPageControl : UserControl
    {
        private TextPage _mfpData;

        /// <summary>
        /// Variable zur Unterscheidung, ob das Verschieben der Grafik gestartet wurde
        /// </summary>
        private bool _bolDragStarted;

        private IContainer components;
        private Label lblAssistanceText;
        private Label lblIdentifier;
        private TextBox tbxValue1;
        private TextBox tbxValue2;
        private Button btnEdit;

        public TextPageControl()
        {
            InitializeComponent();
        }

        public TextPage PageData
        {
            get { return _mfpData; }
            set
            {
                _mfpData = value;
                updateData();
            }
        }

        private void updateData()
        {
            lblAssistanceText.Text = _mfpData.AssistanceText;
            lblIdentifier.Text = _mfpData.Identifier;
            // IntNumberOfTexts decides how many entries of Text are shown. With 0 both boxes are
            // empty; with 1 only the first is filled and the second is hidden; with 2 or more both
            // are filled, and later entries are never shown. Text needs at least as many entries
            // as the boxes that get filled.
            tbxValue1.Text = (_mfpData.IntNumberOfTexts > 0) ? _mfpData.Text[0] : "";
            tbxValue2.Text = (_mfpData.IntNumberOfTexts > 1) ? _mfpData.Text[1] : "";
            tbxValue2.Visible = (_mfpData.IntNumberOfTexts > 1);
            //Bearbeiten nur bei ausreichender Eingabeberechtigung
            if (_mfpData.CurrentLoclevel > _mfpData.Loclevel)
                btnEdit.Visible = false;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            TextPageEditValue frmEditValue = new TextPageEditValue(_mfpData.AssistanceText);
            Point pntButton = PointToScreen(btnEdit.Location);
            frmEditValue.SetDesktopLocation(pntButton.X - frmEditValue.Width, pntButton.Y);
            frmEditValue.tbxValue1.MaxLength = _mfpData.NumberOfChar;
            frmEditValue.tbxValue2.MaxLength = _mfpData.NumberOfChar;
            // Prefilled from this control's boxes, which updateData filled from the page.
            frmEditValue.tbxValue1.Text = tbxValue1.Text;
            frmEditValue.tbxValue2.Text = tbxValue2.Text;
            frmEditValue.tbxValue2.Visible = (_mfpData.IntNumberOfTexts > 1);
            if (frmEditValue.ShowDialog() == DialogResult.OK)
            {
                // Both texts are always passed. With a single text, the second entry is the hidden
                // box's text, which is the empty string set by updateData unless it was changed.
                _mfpData.writeData(new string[] { frmEditValue.tbxValue1.Text, frmEditValue.tbxValue2.Text });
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
            if (e.Button == MouseButtons.Left && _bolDragStarted)
            {
                Cursor = Cursors.Default;
                _bolDragStarted = false;
                Point pntScreen = Control.MousePosition;
                // The drop uses the screen position of the release, not e.Location, which is
                // relative to the label.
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TextPageControl));
            lblIdentifier = new Label();
            lblAssistanceText = new Label();
            tbxValue1 = new TextBox();
            tbxValue2 = new TextBox();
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
            // tbxValue1
            // 
            tbxValue1.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbxValue1.Location = new Point(288, 4);
            tbxValue1.Name = "tbxValue1";
            tbxValue1.ReadOnly = true;
            tbxValue1.Size = new Size(120, 21);
            tbxValue1.TabIndex = 3;
            // 
            // tbxValue2
            // 
            tbxValue2.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbxValue2.Location = new Point(414, 4);
            tbxValue2.Name = "tbxValue2";
            tbxValue2.ReadOnly = true;
            tbxValue2.Size = new Size(120, 21);
            tbxValue2.TabIndex = 4;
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
            // TextPageControl
            // 
            Controls.Add(btnEdit);
            Controls.Add(tbxValue1);
            Controls.Add(tbxValue2);
            Controls.Add(lblAssistanceText);
            Controls.Add(lblIdentifier);
            Name = "TextPage";
            Size = new Size(567, 29);
            ResumeLayout(false);
            PerformLayout();
        }
    } //class TextPageControl
} //namespace MyPage
