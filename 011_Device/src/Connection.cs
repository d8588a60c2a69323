/*
 * A modal dialog for editing a ConnectionSettings object: connection type (COM or IrDA), COM port,
 * baud rate and a timeout offset. The caller assigns ConnectionSettings and then calls updateGUI,
 * which fills the port list from the serial ports present and selects the stored values. On
 * Accept, btnAccept_Click writes the control values back into that same object and closes the
 * dialog. Choosing IrDA disables the port, speed and offset controls. The constructor localizes
 * all captions through ResourceFormatter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyteLor;
using System.Runtime.InteropServices;

namespace Device
{
	/// <summary>
	/// Zusammenfassung für Connection.
	/// </summary>
    public class Connection : System.Windows.Forms.Form
    {

        #region Konstanten
        /// <summary>
        /// Win32 access and creation flags in the form CreateFile takes; OPEN_EXISTING makes the
        /// call fail instead of creating anything when the named path does not exist.
        /// </summary>
        internal const uint GENERIC_READ = 0x80000000;
        internal const uint GENERIC_WRITE = 0x40000000;
		internal const uint OPEN_EXISTING = 3;
        internal const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        #endregion

        #region WINAPI
        /// <summary>
        /// SetLastError = true keeps the Win32 error code, so Marshal.GetLastWin32Error can read it
        /// after a failed call.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateFile", SetLastError = true)]
		extern internal static IntPtr CreateFile(string lpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode, IntPtr lpSecurityAttributes, UInt32 dwCreationDisposition, UInt32 dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Releases a handle that CreateFile returned.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
		extern internal static bool CloseHandle(IntPtr hPort);
        #endregion

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.ComboBox cmbConnectionType;
        private System.Windows.Forms.ComboBox cmbComPorts;
        private System.Windows.Forms.ComboBox cmbCommunicationSpeed;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Label lblConnectionType;
        private System.Windows.Forms.Label lblComPort;
        private System.Windows.Forms.Label lblCommunicationSpeed;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAccept;
        private System.Windows.Forms.TrackBar tcbTimeOutOffset;
        private System.Windows.Forms.Label lblTimeoutOffset;
        private System.Windows.Forms.Label lblTimeoutOffsetValue;

        /// <summary>
        /// The settings being edited. updateGUI reads it and btnAccept_Click writes to it, so it
        /// must be assigned through ConnectionSettings before either runs.
        /// </summary>
        private ConnectionSettings _cnsConnectionSettings;

        /// <summary>
        /// Releases the resources used by the form.
        /// </summary>
        /// <param name="disposing">true to release managed resources as well.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the controls are released by
            // base.Dispose as children of the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Vom Windows Form Designer generierter Code

        /// <summary>
        /// Initializes the components.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbConnectionType = new System.Windows.Forms.ComboBox();
            this.cmbComPorts = new System.Windows.Forms.ComboBox();
            this.cmbCommunicationSpeed = new System.Windows.Forms.ComboBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.lblConnectionType = new System.Windows.Forms.Label();
            this.lblComPort = new System.Windows.Forms.Label();
            this.lblCommunicationSpeed = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.tcbTimeOutOffset = new System.Windows.Forms.TrackBar();
            this.lblTimeoutOffset = new System.Windows.Forms.Label();
            this.lblTimeoutOffsetValue = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tcbTimeOutOffset)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbConnectionType
            // 
            this.cmbConnectionType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbConnectionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConnectionType.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmbConnectionType.Items.AddRange(new object[] {
            "COM",
            "IrDA"});
            this.cmbConnectionType.Location = new System.Drawing.Point(293, 44);
            this.cmbConnectionType.Name = "cmbConnectionType";
            this.cmbConnectionType.Size = new System.Drawing.Size(154, 24);
            this.cmbConnectionType.TabIndex = 0;
            this.cmbConnectionType.SelectedIndexChanged += new System.EventHandler(this.cmbConnectionType_SelectedIndexChanged);
            // 
            // cmbComPorts
            // 
            this.cmbComPorts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbComPorts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbComPorts.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmbComPorts.Location = new System.Drawing.Point(293, 76);
            this.cmbComPorts.Name = "cmbComPorts";
            this.cmbComPorts.Size = new System.Drawing.Size(154, 24);
            this.cmbComPorts.TabIndex = 1;
            // 
            // cmbCommunicationSpeed
            // 
            this.cmbCommunicationSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCommunicationSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCommunicationSpeed.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmbCommunicationSpeed.Items.AddRange(new object[] {
            "300",
            "2400",
            "9600"});
            this.cmbCommunicationSpeed.Location = new System.Drawing.Point(293, 108);
            this.cmbCommunicationSpeed.Name = "cmbCommunicationSpeed";
            this.cmbCommunicationSpeed.Size = new System.Drawing.Size(154, 24);
            this.cmbCommunicationSpeed.TabIndex = 2;
            // 
            // lblHeader
            // 
            this.lblHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHeader.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(8, 8);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(439, 23);
            this.lblHeader.TabIndex = 5;
            this.lblHeader.Text = "lblHeader";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblConnectionType
            // 
            this.lblConnectionType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblConnectionType.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblConnectionType.Location = new System.Drawing.Point(8, 40);
            this.lblConnectionType.Name = "lblConnectionType";
            this.lblConnectionType.Size = new System.Drawing.Size(279, 23);
            this.lblConnectionType.TabIndex = 6;
            this.lblConnectionType.Text = "lblConnectionType";
            this.lblConnectionType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblComPort
            // 
            this.lblComPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblComPort.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblComPort.Location = new System.Drawing.Point(8, 72);
            this.lblComPort.Name = "lblComPort";
            this.lblComPort.Size = new System.Drawing.Size(279, 23);
            this.lblComPort.TabIndex = 7;
            this.lblComPort.Text = "lblComPort";
            this.lblComPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCommunicationSpeed
            // 
            this.lblCommunicationSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCommunicationSpeed.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblCommunicationSpeed.Location = new System.Drawing.Point(8, 104);
            this.lblCommunicationSpeed.Name = "lblCommunicationSpeed";
            this.lblCommunicationSpeed.Size = new System.Drawing.Size(279, 23);
            this.lblCommunicationSpeed.TabIndex = 8;
            this.lblCommunicationSpeed.Text = "lblCommunicationSpeed";
            this.lblCommunicationSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(8, 187);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAccept
            // 
            this.btnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnAccept.Location = new System.Drawing.Point(367, 187);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(80, 23);
            this.btnAccept.TabIndex = 4;
            this.btnAccept.Text = "btnAccept";
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // tcbTimeOutOffset
            // 
            this.tcbTimeOutOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tcbTimeOutOffset.LargeChange = 100;
            this.tcbTimeOutOffset.Location = new System.Drawing.Point(293, 139);
            this.tcbTimeOutOffset.Maximum = 1000;
            this.tcbTimeOutOffset.Minimum = 50;
            this.tcbTimeOutOffset.Name = "tcbTimeOutOffset";
            this.tcbTimeOutOffset.Size = new System.Drawing.Size(115, 42);
            this.tcbTimeOutOffset.SmallChange = 10;
            this.tcbTimeOutOffset.TabIndex = 9;
            this.tcbTimeOutOffset.TickFrequency = 100;
            this.tcbTimeOutOffset.Value = 500;
            this.tcbTimeOutOffset.ValueChanged += new System.EventHandler(this.tcbTimeOutOffset_ValueChanged);
            // 
            // lblTimeoutOffset
            // 
            this.lblTimeoutOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTimeoutOffset.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblTimeoutOffset.Location = new System.Drawing.Point(8, 139);
            this.lblTimeoutOffset.Name = "lblTimeoutOffset";
            this.lblTimeoutOffset.Size = new System.Drawing.Size(279, 23);
            this.lblTimeoutOffset.TabIndex = 10;
            this.lblTimeoutOffset.Text = "lblTimeoutOffset";
            this.lblTimeoutOffset.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTimeoutOffsetValue
            // 
            this.lblTimeoutOffsetValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTimeoutOffsetValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTimeoutOffsetValue.Location = new System.Drawing.Point(414, 144);
            this.lblTimeoutOffsetValue.Name = "lblTimeoutOffsetValue";
            this.lblTimeoutOffsetValue.Size = new System.Drawing.Size(33, 23);
            this.lblTimeoutOffsetValue.TabIndex = 11;
            this.lblTimeoutOffsetValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Connection
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(455, 218);
            this.Controls.Add(this.lblTimeoutOffsetValue);
            this.Controls.Add(this.lblTimeoutOffset);
            this.Controls.Add(this.tcbTimeOutOffset);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblCommunicationSpeed);
            this.Controls.Add(this.lblComPort);
            this.Controls.Add(this.lblConnectionType);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.cmbCommunicationSpeed);
            this.Controls.Add(this.cmbComPorts);
            this.Controls.Add(this.cmbConnectionType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Connection";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connection";
            ((System.ComponentModel.ISupportInitialize)(this.tcbTimeOutOffset)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Connection"/> class.
        /// </summary>
        public Connection()
        {
            // InitializeComponent has to run first because updateLanguage sets the Text of
            // controls that it creates.
            InitializeComponent();
            updateLanguage();
        }

        /// <summary>
        /// Updates the language.
        /// </summary>
        public void updateLanguage()
        {
            ResourceFormatter fmt = ResourceFormatter.CreateInstance();

            // Removes every ampersand from the resource text, so a text such as "&Verbindung"
            // shows as "Verbindung" in the title bar.
            this.Text = fmt.getString("connection").Replace("&", "");
            lblHeader.Text = fmt.getString("communicationsettings");
            lblConnectionType.Text = fmt.getString("connectiontype");
            lblComPort.Text = fmt.getString("comport");
            lblCommunicationSpeed.Text = fmt.getString("communicationspeed");
            lblTimeoutOffset.Text = fmt.getString("TimeoutOffset");

            btnCancel.Text = fmt.getString("cancel");
            btnAccept.Text = fmt.getString("accept");
        }

        /// <summary>
        /// Gets or sets the connection settings.
        /// </summary>
        /// <value>The connection settings.</value>
        public ConnectionSettings ConnectionSettings
        {
            get { return _cnsConnectionSettings; }
            set { _cnsConnectionSettings = value; }
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // btnCancel has DialogResult.Cancel, so ShowDialog returns Cancel and the settings
            // object is left unchanged.
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the btnAccept control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnAccept_Click(object sender, System.EventArgs e)
        {
            // SelectedIndex is -1 when no type is chosen; that -1 is stored, and updateGUI then
            // skips restoring the type because it only applies values of 0 or more.
            _cnsConnectionSettings.ConnectionCategory = cmbConnectionType.SelectedIndex;
            // With no speed selected, the previously saved speed is kept. The
            // values are limited to the list items 300, 2400 and 9600.
            if (cmbCommunicationSpeed.SelectedIndex != -1) { _cnsConnectionSettings.Baudrate = int.Parse(cmbCommunicationSpeed.SelectedItem.ToString()); }
            _cnsConnectionSettings.TimeoutOffset = tcbTimeOutOffset.Value;
            // Drops the "COM" prefix, so "COM12" becomes 12. With no port selected, or a port not
            // named COM<n> (Mono lists /dev/tty... names), the previously saved port is kept.
            if (cmbComPorts.SelectedIndex != -1 && ((string)cmbComPorts.SelectedItem).StartsWith("COM")) { _cnsConnectionSettings.ComPort = int.Parse(((string)cmbComPorts.SelectedItem).Substring(3)); }
            // btnAccept has DialogResult.OK, so after Close the caller's ShowDialog returns OK and
            // it can read the updated settings.
            Close();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cmbConnectionType control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cmbConnectionType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The list index is compared directly with the connCategory value, so the order of the
            // items "COM" and "IrDA" must match that enum.
            if (cmbConnectionType.SelectedIndex == (int)connCategory.catIrDADevices)
            {
                cmbComPorts.Enabled = false;
                cmbCommunicationSpeed.Enabled = false;
                tcbTimeOutOffset.Enabled = false;
            }
            else
            {
                cmbComPorts.Enabled = true;
                cmbCommunicationSpeed.Enabled = true;
                tcbTimeOutOffset.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the tcbTimeOutOffset control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tcbTimeOutOffset_ValueChanged(object sender, System.EventArgs e)
        {
            // Shows the current slider value, between 50 and 1000, in the small box next to the
            // slider.
            lblTimeoutOffsetValue.Text = tcbTimeOutOffset.Value.ToString();
        }

        /// <summary>
        /// Updates the GUI.
        /// </summary>
        public void updateGUI() {

            // Clearing first lets updateGUI be called repeatedly without listing ports twice.
            cmbComPorts.Items.Clear();

            // append available ComPorts to dropdown list

            foreach (string strPort in System.IO.Ports.SerialPort.GetPortNames()) {
                cmbComPorts.Items.Add(strPort);
            }

            // Rebuilds the port name from the stored number; e.g. ComPort 3 looks up "COM3", and
            // the result is -1 when that port is not present.
            int intIndexOfLastUsedComPort = cmbComPorts.Items.IndexOf("COM" + _cnsConnectionSettings.ComPort.ToString());
            // The stored rate is matched as text; 2400 finds index 1, while a rate that is not in
            // the list, such as 4800, gives -1 and the speed selection stays unchanged.
            int intIndexOfLastUsedSpeed = cmbCommunicationSpeed.Items.IndexOf(_cnsConnectionSettings.Baudrate.ToString());

            // Setting SelectedIndex raises cmbConnectionType_SelectedIndexChanged, which enables
            // or disables the other controls. A category of 2 or more is out of range for the two
            // items and makes the ComboBox throw ArgumentOutOfRangeException.
            if(_cnsConnectionSettings.ConnectionCategory>= 0) { cmbConnectionType.SelectedIndex = _cnsConnectionSettings.ConnectionCategory; }
            // If the last used port is missing, the first listed port is preselected. With no
            // ports at all, nothing is selected.
            if (cmbComPorts.Items.Count > 0) { if (intIndexOfLastUsedComPort != -1) { cmbComPorts.SelectedIndex = intIndexOfLastUsedComPort; } else { cmbComPorts.SelectedIndex = 0; } }
            if (intIndexOfLastUsedSpeed >= 0) { cmbCommunicationSpeed.SelectedIndex = intIndexOfLastUsedSpeed; }
            // The range check matches the slider's Minimum and Maximum. Outside 50..1000 the
            // slider falls back to 500; e.g. a stored 20 shows as 500.
            if (_cnsConnectionSettings.TimeoutOffset >= 50 && _cnsConnectionSettings.TimeoutOffset <= 1000) { tcbTimeOutOffset.Value = _cnsConnectionSettings.TimeoutOffset; } else { tcbTimeOutOffset.Value = 500; }
            // Set explicitly because ValueChanged does not fire when the value stays the same,
            // e.g. when the slider is already at its designer default of 500.
            lblTimeoutOffsetValue.Text = tcbTimeOutOffset.Value.ToString();
        }
    }
}
