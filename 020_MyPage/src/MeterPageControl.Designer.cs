using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MyPage
{
    //Object diagram of MeterPageControl
    //----------------------------------
    // UserControl                  = MeterPageControl
    // 
    internal class MeterPageControl : UserControl
    {
        private MeterPage _mfpData;

        /// <summary>
        /// Variable zur Unterscheidung, ob das Verschieben der Grafik gestartet wurde
        /// </summary>
        private bool _bolDragStarted;

        private IContainer components;
        private Label lblAssistanceText;
        private Label lblUnit;
        private TextBox tbxValue;
        private Label lblIdentifier;
        private Label lblVorzeichen;
        private TextBox tbxHighSolutionValue;
        private Button btnEdit;

        public MeterPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Daten der angezeigten Zählerstand-Seite
        /// </summary>
        public MeterPage PageData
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
            lblVorzeichen.Text = _mfpData.Sign;
            tbxValue.Text = _mfpData.MeterReading;
            tbxHighSolutionValue.Text = _mfpData.HighSolutionRest;
            lblUnit.Text = _mfpData.Unit;
            //Bearbeiten nur bei ausreichender Eingabeberechtigung
            if (_mfpData.CurrentLoclevel > _mfpData.Loclevel)
                btnEdit.Visible = false;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            MeterPageEditValue frmEditValue = new MeterPageEditValue(_mfpData.AssistanceText);
            Point pntButton = PointToScreen(btnEdit.Location);
            frmEditValue.SetDesktopLocation(pntButton.X - frmEditValue.Width, pntButton.Y);
            frmEditValue.lblVorzeichen.Text = _mfpData.Sign;
            frmEditValue.tbxValue.Text = _mfpData.MeterReading;
            frmEditValue.tbxHighSolutionValue.Text = _mfpData.HighSolutionRest;
            if (frmEditValue.ShowDialog() == DialogResult.OK)
            {
                _mfpData.writeData(frmEditValue.tbxValue.Text);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MeterPageControl));
            lblUnit = new Label();
            tbxValue = new TextBox();
            lblIdentifier = new Label();
            lblVorzeichen = new Label();
            tbxHighSolutionValue = new TextBox();
            lblAssistanceText = new Label();
            btnEdit = new Button();
            SuspendLayout();
            // 
            // lblUnit
            // 
            lblUnit.BorderStyle = BorderStyle.FixedSingle;
            lblUnit.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblUnit.Location = new Point(460, 3);
            lblUnit.Name = "lblUnit";
            lblUnit.Size = new Size(73, 23);
            lblUnit.TabIndex = 8;
            lblUnit.Text = "Einheit";
            lblUnit.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbxValue
            // 
            tbxValue.BackColor = SystemColors.Control;
            tbxValue.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbxValue.ForeColor = SystemColors.WindowText;
            tbxValue.Location = new Point(313, 4);
            tbxValue.MaxLength = 10;
            tbxValue.Name = "tbxValue";
            tbxValue.ReadOnly = true;
            tbxValue.Size = new Size(100, 21);
            tbxValue.TabIndex = 6;
            tbxValue.Text = "Wert 1";
            tbxValue.TextAlign = HorizontalAlignment.Right;
            // 
            // lblIdentifier
            // 
            lblIdentifier.BorderStyle = BorderStyle.FixedSingle;
            lblIdentifier.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblIdentifier.Location = new Point(3, 3);
            lblIdentifier.Name = "lblIdentifier";
            lblIdentifier.Size = new Size(73, 23);
            lblIdentifier.TabIndex = 7;
            lblIdentifier.Text = "Bezeichner";
            lblIdentifier.TextAlign = ContentAlignment.MiddleLeft;
            lblIdentifier.MouseDown += new MouseEventHandler(PageMouseDown);
            lblIdentifier.MouseUp += new MouseEventHandler(PageMouseUp);
            // 
            // lblVorzeichen
            // 
            lblVorzeichen.BorderStyle = BorderStyle.FixedSingle;
            lblVorzeichen.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblVorzeichen.Location = new Point(288, 3);
            lblVorzeichen.Name = "lblVorzeichen";
            lblVorzeichen.Size = new Size(19, 23);
            lblVorzeichen.TabIndex = 9;
            lblVorzeichen.Text = "S";
            lblVorzeichen.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // tbxHighSolutionValue
            // 
            tbxHighSolutionValue.BackColor = SystemColors.Control;
            tbxHighSolutionValue.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbxHighSolutionValue.ForeColor = SystemColors.WindowText;
            tbxHighSolutionValue.Location = new Point(413, 4);
            tbxHighSolutionValue.MaxLength = 10;
            tbxHighSolutionValue.Name = "tbxHighSolutionValue";
            tbxHighSolutionValue.ReadOnly = true;
            tbxHighSolutionValue.Size = new Size(41, 21);
            tbxHighSolutionValue.TabIndex = 10;
            tbxHighSolutionValue.Text = "Wert 2";
            // 
            // lblAssistanceText
            // 
            lblAssistanceText.BorderStyle = BorderStyle.FixedSingle;
            lblAssistanceText.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblAssistanceText.Location = new Point(82, 3);
            lblAssistanceText.Name = "lblAssistanceText";
            lblAssistanceText.Size = new Size(200, 23);
            lblAssistanceText.TabIndex = 11;
            lblAssistanceText.Text = "Hilfestext";
            lblAssistanceText.TextAlign = ContentAlignment.MiddleCenter;
            lblAssistanceText.MouseDown += new MouseEventHandler(PageMouseDown);
            lblAssistanceText.MouseUp += new MouseEventHandler(PageMouseUp);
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
            // MeterPageControl
            // 
            Controls.Add(btnEdit);
            Controls.Add(lblAssistanceText);
            Controls.Add(tbxHighSolutionValue);
            Controls.Add(lblVorzeichen);
            Controls.Add(lblUnit);
            Controls.Add(tbxValue);
            Controls.Add(lblIdentifier);
            Name = "MeterPage";
            Size = new Size(567, 29);
            ResumeLayout(false);
            PerformLayout();
        }
    } //class MeterPageControl

    //Object diagram of LinkPageControl
    //---------------------------------
    // UserControl                  = LinkPageControl
    // 
    internal class LinkPageControl : UserControl
    {
        private LinkPage _mfpData;

        /// <summary>
        /// Variable zur Unterscheidung, ob das Verschieben der Grafik gestartet wurde
        /// </summary>
        private bool _bolDragStarted;

        private IContainer components;
        private ComboBox cmbLinkList;
        private TextBox tbxLinkPage;
        private Label lblIdentifier;
        private Button btnEdit;

        public LinkPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Daten der angezeigten Link-Seite
        /// </summary>
        public LinkPage PageData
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
            lblIdentifier.Text = _mfpData.Identifier;
            cmbLinkList.Items.Clear();
            for (int intIndex = 0; intIndex < _mfpData.Elements.Length; intIndex++)
                cmbLinkList.Items.Add((intIndex + 1).ToString());
            //Bearbeiten nur bei ausreichender Eingabeberechtigung
            if (_mfpData.CurrentLoclevel > _mfpData.Loclevel)
                btnEdit.Visible = false;
            cmbLinkList.SelectedIndex = 0;
        }

        private void cmbLinkList_SelectedIndexChanged(object sender, EventArgs e)
        {
            tbxLinkPage.Text = _mfpData.getLinkPageCoordinates(cmbLinkList.SelectedIndex);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            LinkPageEditValue frmEditValue = new LinkPageEditValue(_mfpData.Identifier);
            Point pntButton = PointToScreen(btnEdit.Location);
            frmEditValue.SetDesktopLocation(pntButton.X - frmEditValue.Width, pntButton.Y);
            frmEditValue.tbxLinkNr.Text = (cmbLinkList.SelectedIndex + 1).ToString();
            frmEditValue.tbxLinkPage.Text = tbxLinkPage.Text;
            if (frmEditValue.ShowDialog() == DialogResult.OK)
            {
                _mfpData.writeData(cmbLinkList.SelectedIndex, frmEditValue.tbxLinkPage.Text);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LinkPageControl));
            lblIdentifier = new Label();
            cmbLinkList = new ComboBox();
            tbxLinkPage = new TextBox();
            btnEdit = new Button();
            SuspendLayout();
            // 
            // lblIdentifier
            // 
            lblIdentifier.BorderStyle = BorderStyle.FixedSingle;
            lblIdentifier.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblIdentifier.Location = new Point(3, 3);
            lblIdentifier.Name = "lblIdentifier";
            lblIdentifier.Size = new Size(279, 23);
            lblIdentifier.TabIndex = 11;
            lblIdentifier.Text = "Bezeichner";
            lblIdentifier.TextAlign = ContentAlignment.MiddleCenter;
            lblIdentifier.MouseDown += new MouseEventHandler(PageMouseDown);
            lblIdentifier.MouseUp += new MouseEventHandler(PageMouseUp);
            // 
            // cmbLinkList
            // 
            cmbLinkList.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cmbLinkList.Location = new Point(288, 3);
            cmbLinkList.Name = "cmbLinkList";
            cmbLinkList.Size = new Size(64, 23);
            cmbLinkList.TabIndex = 10;
            cmbLinkList.SelectedIndexChanged += new EventHandler(cmbLinkList_SelectedIndexChanged);
            // 
            // tbxLinkPage
            // 
            tbxLinkPage.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbxLinkPage.Location = new Point(358, 4);
            tbxLinkPage.Name = "tbxLinkPage";
            tbxLinkPage.ReadOnly = true;
            tbxLinkPage.Size = new Size(176, 21);
            tbxLinkPage.TabIndex = 12;
            tbxLinkPage.Text = "Link-Page";
            // 
            // btnEdit
            // 
            btnEdit.BackgroundImage = ((Image)(resources.GetObject("btnEdit.BackgroundImage")));
            btnEdit.ImageAlign = ContentAlignment.TopLeft;
            btnEdit.Location = new Point(540, 3);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(24, 23);
            btnEdit.TabIndex = 13;
            btnEdit.Click += new EventHandler(btnEdit_Click);
            // 
            // LinkPageControl
            // 
            Controls.Add(btnEdit);
            Controls.Add(tbxLinkPage);
            Controls.Add(lblIdentifier);
            Controls.Add(cmbLinkList);
            Name = "LinkPage";
            Size = new Size(567, 29);
            ResumeLayout(false);
            PerformLayout();
        }
    } //class LinkPageControl

    //Object diagram of IndexPageControl
    //----------------------------------
    // UserControl                    = IndexPageControl
    // 
    internal class IndexPageControl : UserControl
    {
        private IndexPage _mfpData;

        /// <summary>
        /// Variable zur Unterscheidung, ob das Verschieben der Grafik gestartet wurde
        /// </summary>
        private bool _bolDragStarted;

        private IContainer components;
        private Label lblAssistanceText;
        private TextBox tbxValue;
        private Label lblIdentifier;
        private Button btnEdit;

        public IndexPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Daten der angezeigten Index-Seite
        /// </summary>
        public IndexPage PageData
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
            tbxValue.Text = _mfpData.Value.ToString();
            //Bearbeiten nur bei ausreichender Eingabeberechtigung
            if (_mfpData.CurrentLoclevel > _mfpData.Loclevel)
                btnEdit.Visible = false;
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            IndexPageEditValue frmEditValue = new IndexPageEditValue(_mfpData.AssistanceText);
            Point pntButton = PointToScreen(btnEdit.Location);
            frmEditValue.SetDesktopLocation(pntButton.X - frmEditValue.Width, pntButton.Y);
            frmEditValue.tbxValue.Text = _mfpData.Value.ToString();
            frmEditValue.lblLimits.Text = _mfpData.LowerValue.ToString() + " ... " + _mfpData.UpperValue.ToString();
            if (frmEditValue.ShowDialog() == DialogResult.OK)
            {
                _mfpData.writeData(frmEditValue.tbxValue.Text);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(IndexPageControl));
            tbxValue = new TextBox();
            lblIdentifier = new Label();
            lblAssistanceText = new Label();
            btnEdit = new Button();
            SuspendLayout();
            // 
            // tbxValue
            // 
            tbxValue.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbxValue.Location = new Point(288, 4);
            tbxValue.MaxLength = 8;
            tbxValue.Name = "tbxValue";
            tbxValue.ReadOnly = true;
            tbxValue.Size = new Size(245, 21);
            tbxValue.TabIndex = 4;
            tbxValue.Text = "Wert";
            tbxValue.TextAlign = HorizontalAlignment.Right;
            // 
            // lblIdentifier
            // 
            lblIdentifier.BorderStyle = BorderStyle.FixedSingle;
            lblIdentifier.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblIdentifier.Location = new Point(3, 3);
            lblIdentifier.Name = "lblIdentifier";
            lblIdentifier.Size = new Size(73, 23);
            lblIdentifier.TabIndex = 3;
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
            lblAssistanceText.TabIndex = 7;
            lblAssistanceText.Text = "Hilfestext";
            lblAssistanceText.TextAlign = ContentAlignment.MiddleCenter;
            lblAssistanceText.MouseDown += new MouseEventHandler(PageMouseDown);
            lblAssistanceText.MouseUp += new MouseEventHandler(PageMouseUp);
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
            // IndexPageControl
            // 
            Controls.Add(btnEdit);
            Controls.Add(lblAssistanceText);
            Controls.Add(tbxValue);
            Controls.Add(lblIdentifier);
            Name = "IndexPage";
            Size = new Size(567, 29);
            ResumeLayout(false);
            PerformLayout();
        }
    } //class IndexPageControl
} //namespace MyPage
