/*
 * Lets the user choose how devices are searched for, and keeps a shared SearchConditionSettings
 * object in step with that choice. Assigning Settings stores the object and calls updateLanguage,
 * which fills the captions and combo items and then loads the stored mode, radio choice and
 * addresses into the controls. After that, the combo, radio and number handlers write each user
 * change straight back into the same object, picking primary or secondary fields by the selected
 * mode. The _bolIgnoreEvents flag brackets the control's own value assignments so they are not
 * taken as user edits.
 */
namespace Device
{
    using CyteLor;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    public class SearchCondition : UserControl
    {
        private IContainer components;
        private GroupBox gpbSearch;
        private Label lblFrom;
        private RadioButton robSingleDevice;
        private Label lblTo;
        private RadioButton robAllDevices;
        private ComboBox cmbSearchMode;
        private Button btnSearch;
        private NumericUpDown nudTo;
        private NumericUpDown nudFrom;
        private NumericUpDown nudSingleAddress;
        /// <summary>
        /// Backing delegate for SearchForDevices; it stays null until a handler is added.
        /// </summary>
        private SearchForDevicesHandler SearchForDevicesEvent;
        /// <summary>
        /// The handlers below dereference this directly, so Settings must be assigned before the
        /// user can change the mode, radios or numbers.
        /// </summary>
        private SearchConditionSettings _scsSettings;
        /// <summary>
        /// True while the control sets its own number values, so AddressValueChanged skips those
        /// changes.
        /// </summary>
        private bool _bolIgnoreEvents;

        /// <summary>
        /// Each accessor reads the current delegate, builds the extended or reduced list, and swaps
        /// it in with CompareExchange only if the field still holds what was read; if another
        /// thread changed it meanwhile, the loop retries with the newer value, so concurrent adds
        /// and removes are not lost.
        /// </summary>
        public event SearchForDevicesHandler SearchForDevices
        {
            add
            {
                SearchForDevicesHandler handler2;
                SearchForDevicesHandler searchForDevicesEvent = this.SearchForDevicesEvent;
                do
                {
                    handler2 = searchForDevicesEvent;
                    SearchForDevicesHandler handler = (SearchForDevicesHandler) Delegate.Combine(handler2, value);
                    searchForDevicesEvent = Interlocked.CompareExchange<SearchForDevicesHandler>(ref this.SearchForDevicesEvent, handler, handler2);
                }
                while (searchForDevicesEvent != handler2);
            }
            remove
            {
                SearchForDevicesHandler handler2;
                SearchForDevicesHandler searchForDevicesEvent = this.SearchForDevicesEvent;
                do
                {
                    handler2 = searchForDevicesEvent;
                    SearchForDevicesHandler handler = (SearchForDevicesHandler)Delegate.Remove(handler2, value);
                    searchForDevicesEvent = Interlocked.CompareExchange<SearchForDevicesHandler>(ref this.SearchForDevicesEvent, handler, handler2);
                }
                while (searchForDevicesEvent != handler2);
            }
        }

        public SearchCondition()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Serves all three number inputs and tells them apart by sender. Combo index 2 routes
        /// values to the secondary fields, and any other index routes them to the primary ones. For
        /// example, with index 1 selected and nudFrom changed to 17, PrimaryLowerValue becomes 17
        /// and SecondaryLowerValue is untouched.
        /// </summary>
        private void AddressValueChanged(object sender, EventArgs e)
        {
            // Without this check, lowering Maximum during a mode switch would clamp a value and
            // store it in the wrong field: a secondary lower value of 12345678 drops to 250 when
            // switching to index 1, and would then overwrite PrimaryLowerValue.
            if (!this._bolIgnoreEvents)
            {
                if (this.cmbSearchMode.SelectedIndex == 2)
                {
                    if (this.nudSingleAddress.Equals(sender))
                    {
                        this._scsSettings.SingleSecondary = (int)this.nudSingleAddress.Value;
                    }
                    if (this.nudFrom.Equals(sender))
                    {
                        this._scsSettings.SecondaryLowerValue = (int)this.nudFrom.Value;
                    }
                    if (this.nudTo.Equals(sender))
                    {
                        this._scsSettings.SecondaryUpperValue = (int)this.nudTo.Value;
                    }
                }
                else
                {
                    if (this.nudSingleAddress.Equals(sender))
                    {
                        this._scsSettings.SinglePrimary = (int)this.nudSingleAddress.Value;
                    }
                    if (this.nudFrom.Equals(sender))
                    {
                        this._scsSettings.PrimaryLowerValue = (int)this.nudFrom.Value;
                    }
                    if (this.nudTo.Equals(sender))
                    {
                        this._scsSettings.PrimaryUpperValue = (int)this.nudTo.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Raises SearchForDevices with no arguments, so search parameters reach listeners only
        /// through the Settings object. At least one handler must be attached, because invoking a
        /// null delegate throws.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            this.SearchForDevicesEvent();
        }

        /// <summary>
        /// Records the chosen mode as ConnectionType and enables and limits the inputs to match.
        /// Index 0 and any unexpected index disable every input. Indices 1 and 2 enable both radio
        /// buttons and the inputs for whichever one is checked, then reload the numbers from the
        /// primary or secondary fields.
        /// </summary>
        private void cmbSearchMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This is set before Maximum and Value change, so the ValueChanged events those
            // changes raise are not written back into the settings.
            this._bolIgnoreEvents = true;
            switch (this.cmbSearchMode.SelectedIndex)
            {
                case 0:
                    this.robAllDevices.Enabled = false;
                    this.robSingleDevice.Enabled = false;
                    this.nudSingleAddress.Enabled = false;
                    this.nudFrom.Enabled = false;
                    this.nudTo.Enabled = false;
                    this._scsSettings.ConnectionType = (int)connCondition.complete;
                    break;

                case 1:
                    this.robAllDevices.Enabled = true;
                    this.robSingleDevice.Enabled = true;
                    // Maximum is set before Value so that a stored address up to the new limit is
                    // accepted; a stored value outside 0 to Maximum would make the Value
                    // assignment throw.
                    this.nudSingleAddress.Maximum = 250M;
                    this.nudFrom.Maximum = 250M;
                    this.nudTo.Maximum = 250M;
                    this.nudSingleAddress.Value = this._scsSettings.SinglePrimary;
                    this.nudFrom.Value = this._scsSettings.PrimaryLowerValue;
                    this.nudTo.Value = this._scsSettings.PrimaryUpperValue;
                    if (this.robAllDevices.Checked)
                    {
                        this.nudFrom.Enabled = true;
                        this.nudTo.Enabled = true;
                    }
                    if (this.robSingleDevice.Checked)
                    {
                        this.nudSingleAddress.Enabled = true;
                    }
                    this._scsSettings.ConnectionType = (int)connCondition.primary;
                    break;

                case 2:
                    this.robAllDevices.Enabled = true;
                    this.robSingleDevice.Enabled = true;
                    this.nudSingleAddress.Maximum = 99999999M;
                    this.nudFrom.Maximum = 99999999M;
                    this.nudTo.Maximum = 99999999M;
                    this.nudSingleAddress.Value = this._scsSettings.SingleSecondary;
                    this.nudFrom.Value = this._scsSettings.SecondaryLowerValue;
                    this.nudTo.Value = this._scsSettings.SecondaryUpperValue;
                    if (this.robAllDevices.Checked)
                    {
                        this.nudFrom.Enabled = true;
                        this.nudTo.Enabled = true;
                    }
                    if (this.robSingleDevice.Checked)
                    {
                        this.nudSingleAddress.Enabled = true;
                    }
                    this._scsSettings.ConnectionType = (int)connCondition.secondary;
                    break;

                default:
                    this.robAllDevices.Enabled = false;
                    this.robSingleDevice.Enabled = false;
                    this.nudSingleAddress.Enabled = false;
                    this.nudFrom.Enabled = false;
                    this.nudTo.Enabled = false;
                    this._scsSettings.ConnectionType = (int)connCondition.complete;
                    break;
            }
            this._bolIgnoreEvents = false;
        }

        /// <summary>
        /// Disposes the components container only on an explicit Dispose, then lets the base class
        /// release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gpbSearch = new GroupBox();
            this.nudTo = new NumericUpDown();
            this.nudFrom = new NumericUpDown();
            this.nudSingleAddress = new NumericUpDown();
            this.lblFrom = new Label();
            this.robSingleDevice = new RadioButton();
            this.lblTo = new Label();
            this.robAllDevices = new RadioButton();
            this.cmbSearchMode = new ComboBox();
            this.btnSearch = new Button();
            this.gpbSearch.SuspendLayout();
            this.nudTo.BeginInit();
            this.nudFrom.BeginInit();
            this.nudSingleAddress.BeginInit();
            base.SuspendLayout();
            this.gpbSearch.Controls.Add(this.nudTo);
            this.gpbSearch.Controls.Add(this.nudFrom);
            this.gpbSearch.Controls.Add(this.nudSingleAddress);
            this.gpbSearch.Controls.Add(this.lblFrom);
            this.gpbSearch.Controls.Add(this.robSingleDevice);
            this.gpbSearch.Controls.Add(this.lblTo);
            this.gpbSearch.Controls.Add(this.robAllDevices);
            this.gpbSearch.Controls.Add(this.cmbSearchMode);
            this.gpbSearch.Controls.Add(this.btnSearch);
            this.gpbSearch.Dock = DockStyle.Fill;
            this.gpbSearch.Font = new Font("Arial", 9.75f);
            this.gpbSearch.Location = new Point(0, 0);
            this.gpbSearch.Name = "gpbSearch";
            this.gpbSearch.Size = new Size(0xdd, 0xc0);
            this.gpbSearch.TabIndex = 10;
            this.gpbSearch.TabStop = false;
            this.gpbSearch.Text = "gpbSearch";
            this.nudTo.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.nudTo.Location = new Point(140, 0x87);
            int[] bits = new int[] { 0x5f5e0ff, 0, 0, 0 };
            this.nudTo.Maximum = new decimal(bits);
            this.nudTo.Name = "nudTo";
            this.nudTo.Size = new Size(0x4b, 0x16);
            this.nudTo.TabIndex = 12;
            this.nudTo.TextAlign = HorizontalAlignment.Center;
            this.nudTo.ValueChanged += new EventHandler(this.AddressValueChanged);
            this.nudFrom.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.nudFrom.Location = new Point(140, 0x6b);
            bits = new int[] { 0x5f5e0ff, 0, 0, 0 };
            this.nudFrom.Maximum = new decimal(bits);
            this.nudFrom.Name = "nudFrom";
            this.nudFrom.Size = new Size(0x4b, 0x16);
            this.nudFrom.TabIndex = 11;
            this.nudFrom.TextAlign = HorizontalAlignment.Center;
            this.nudFrom.ValueChanged += new EventHandler(this.AddressValueChanged);
            this.nudSingleAddress.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.nudSingleAddress.Location = new Point(140, 0x36);
            bits = new int[] { 0x5f5e0ff, 0, 0, 0 };
            this.nudSingleAddress.Maximum = new decimal(bits);
            this.nudSingleAddress.Name = "nudSingleAddress";
            this.nudSingleAddress.Size = new Size(0x4b, 0x16);
            this.nudSingleAddress.TabIndex = 10;
            this.nudSingleAddress.TextAlign = HorizontalAlignment.Center;
            this.nudSingleAddress.ValueChanged += new EventHandler(this.AddressValueChanged);
            this.lblFrom.AutoSize = true;
            this.lblFrom.Font = new Font("Arial", 9.75f);
            this.lblFrom.Location = new Point(13, 0x6b);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new Size(0x33, 0x10);
            this.lblFrom.TabIndex = 8;
            this.lblFrom.Text = "lblFrom";
            this.lblFrom.TextAlign = ContentAlignment.MiddleLeft;
            this.robSingleDevice.AutoSize = true;
            this.robSingleDevice.FlatStyle = FlatStyle.Flat;
            this.robSingleDevice.Location = new Point(0x10, 0x36);
            this.robSingleDevice.Name = "robSingleDevice";
            this.robSingleDevice.Size = new Size(0x75, 20);
            this.robSingleDevice.TabIndex = 2;
            this.robSingleDevice.TabStop = true;
            this.robSingleDevice.Text = "robSingleDevice";
            this.robSingleDevice.CheckedChanged += new EventHandler(this.robSingleDevice_CheckedChanged);
            this.lblTo.AutoSize = true;
            this.lblTo.Font = new Font("Arial", 9.75f);
            this.lblTo.Location = new Point(13, 0x87);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new Size(0x23, 0x10);
            this.lblTo.TabIndex = 9;
            this.lblTo.Text = "lblTo";
            this.lblTo.TextAlign = ContentAlignment.MiddleLeft;
            this.robAllDevices.AutoSize = true;
            this.robAllDevices.FlatStyle = FlatStyle.Flat;
            this.robAllDevices.Location = new Point(0x10, 80);
            this.robAllDevices.Name = "robAllDevices";
            this.robAllDevices.Size = new Size(0x67, 20);
            this.robAllDevices.TabIndex = 1;
            this.robAllDevices.TabStop = true;
            this.robAllDevices.Text = "robAllDevices";
            this.robAllDevices.CheckedChanged += new EventHandler(this.robAllDevices_CheckedChanged);
            this.cmbSearchMode.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.cmbSearchMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSearchMode.Location = new Point(6, 0x18);
            this.cmbSearchMode.Name = "cmbSearchMode";
            this.cmbSearchMode.Size = new Size(210, 0x18);
            this.cmbSearchMode.TabIndex = 0;
            this.cmbSearchMode.SelectedIndexChanged += new EventHandler(this.cmbSearchMode_SelectedIndexChanged);
            this.btnSearch.Anchor = AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSearch.Location = new Point(6, 0xa3);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(210, 0x17);
            this.btnSearch.TabIndex = 6;
            this.btnSearch.Text = "btnSearch";
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.gpbSearch);
            base.Name = "SearchCondition";
            base.Size = new Size(0xdd, 0xc0);
            this.gpbSearch.ResumeLayout(false);
            this.gpbSearch.PerformLayout();
            this.nudTo.EndInit();
            this.nudFrom.EndInit();
            this.nudSingleAddress.EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Runs whenever this button's checked state flips and is not gated by _bolIgnoreEvents, so
        /// it also fires while updateLanguage restores the radios. It copies the state into
        /// DeviceRange and switches the inputs to range entry.
        /// </summary>
        private void robAllDevices_CheckedChanged(object sender, EventArgs e)
        {
            this._scsSettings.DeviceRange = this.robAllDevices.Checked;
            this.nudSingleAddress.Enabled = false;
            this.nudFrom.Enabled = true;
            this.nudTo.Enabled = true;
        }

        /// <summary>
        /// Mirrors robAllDevices_CheckedChanged: it stores the state in SingleDevice and switches
        /// the inputs to single-address entry.
        /// </summary>
        private void robSingleDevice_CheckedChanged(object sender, EventArgs e)
        {
            this._scsSettings.SingleDevice = this.robSingleDevice.Checked;
            this.nudSingleAddress.Enabled = true;
            this.nudFrom.Enabled = false;
            this.nudTo.Enabled = false;
        }

        /// <summary>
        /// The getter returns the same object the handlers modify. Setting a new object immediately
        /// reloads the captions and controls from it through updateLanguage.
        /// </summary>
        public SearchConditionSettings Settings
        {
            get
            {
                return this._scsSettings;
            }
            set
            {
                this._scsSettings = value;
                this.updateLanguage();
            }
        }

        /// <summary>
        /// Rebuilds every caption from resource strings looked up by key. If settings exist, it
        /// then restores the mode, radio choice and numbers with the ignore flag set. The combo
        /// items are added in the order cmbSearchMode_SelectedIndexChanged expects: index 1 is
        /// primary addressing and index 2 is secondary.
        /// </summary>
        public void updateLanguage()
        {
            ResourceFormatter formatter = ResourceFormatter.CreateInstance();
            this.cmbSearchMode.Items.Clear();
            this.gpbSearch.Text = formatter.getString("addressing");
            this.cmbSearchMode.Items.AddRange(new object[] { formatter.getString("p2p"), formatter.getString("primaddress"), formatter.getString("secaddress") });
            this.robAllDevices.Text = formatter.getString("alladdress");
            this.robSingleDevice.Text = formatter.getString("singleaddress");
            this.btnSearch.Text = formatter.getString("search");
            this.lblFrom.Text = formatter.getString("from");
            this.lblTo.Text = formatter.getString("to");
            if (this._scsSettings != null)
            {
                this._bolIgnoreEvents = true;
                // ConnectionType is used directly as the combo index. When the index changes, this
                // raises cmbSearchMode_SelectedIndexChanged, which applies the same limits and
                // values and clears _bolIgnoreEvents on return, so the assignments below can reach
                // AddressValueChanged.
                this.cmbSearchMode.SelectedIndex = this._scsSettings.ConnectionType;
                this.robSingleDevice.Checked = this._scsSettings.SingleDevice;
                this.robAllDevices.Checked = this._scsSettings.DeviceRange;
                // Any type other than secondary, including the first mode, loads the primary
                // values under the 250 limit.
                if (this._scsSettings.ConnectionType == (int)connCondition.secondary)
                {
                    this.nudSingleAddress.Maximum = 99999999M;
                    this.nudFrom.Maximum = 99999999M;
                    this.nudTo.Maximum = 99999999M;
                    this.nudSingleAddress.Value = this._scsSettings.SingleSecondary;
                    this.nudFrom.Value = this._scsSettings.SecondaryLowerValue;
                    this.nudTo.Value = this._scsSettings.SecondaryUpperValue;
                }
                else
                {
                    this.nudSingleAddress.Maximum = 250M;
                    this.nudFrom.Maximum = 250M;
                    this.nudTo.Maximum = 250M;
                    this.nudSingleAddress.Value = this._scsSettings.SinglePrimary;
                    this.nudFrom.Value = this._scsSettings.PrimaryLowerValue;
                    this.nudTo.Value = this._scsSettings.PrimaryUpperValue;
                }
                this._bolIgnoreEvents = false;
            }
        }
    }
}
