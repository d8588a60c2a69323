/*
 * Reads the parameters of a device through TalriliaISCommunicator into a TalriliaISContainer,
 * shows them in editable fields, writes edited values back and can export the last loaded
 * parameters to a text file. The host first sets Host and then calls Initialize with the
 * connection settings, which reads the device, fills the localized texts and displays the data.
 * _aicDeviceParameters holds the last container read or written, and every display, write and
 * export depends on it being loaded. Pairs and groups of check boxes are kept mutually exclusive
 * by their CheckedChanged handlers. After a write, the stored connection settings are taken from
 * that container so that later reads and exports use them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PluginInterface;
using JallaRo;
using System.Globalization;

namespace TalriliaIS
{
    /// <summary>
    /// plugin control to read out and parameterise the TALRILIA IS device
    /// </summary>
    public class TalriliaIS : System.Windows.Forms.UserControl, IPlugin
    {
        #region member variables
        /// <summary>
        /// Host reference used to report errors and meter changes; it stays null until Host is set,
        /// so Host must be assigned before Initialize or a button click can report an error. The
        /// connection fields below are filled by Initialize and partly overwritten after each
        /// successful write.
        /// </summary>
        private IPluginHost _iphHost;
        //number of the connection type
        private int _intConnectionType;
        //COM-port for the communication
        private string _strCOMPort;
        //baudrate for the communication
        private int _intBaudrate;
        //timeoutOffset for the communication
        private int _intTimeoutOffset;
        //Primary bus address
        private int _intPrimaryAddress;
        //Bus address
        private int _intSecondaryAddress;
        //manufacturer id
        private string _strManufacturer;
        //version byte
        private string _strVersionByte;
        //device parameters
        private TalriliaISContainer _aicDeviceParameters;
        #endregion

        #region designer generated code
        /// <summary>
        /// Label texts are replaced with resource strings by cultureChanged; the designer texts
        /// only remain visible if that method never runs.
        /// </summary>
        private System.Windows.Forms.Label lblAMBUSISConfig;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblBusAddress;
        private System.Windows.Forms.Label lblBaudRate;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblMedium;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.Label lblPulseValue;
        private System.Windows.Forms.Label lblMeterReading;
        private System.Windows.Forms.Label lblDebounceFilter;
        private System.Windows.Forms.Label lblDateTime;
        private System.Windows.Forms.Label lblBillingDate;
        private System.Windows.Forms.Label lblMeterReadingBillingDate;
        private System.Windows.Forms.Label lblLocBit;
        private System.Windows.Forms.Label lblFirmwareVersion;
        /// <summary>
        /// Serial number, date/time, billing-date reading and firmware version boxes are disabled
        /// in the designer, so they only show device values.
        /// </summary>
        private System.Windows.Forms.TextBox tbxSerialNumber;
        private System.Windows.Forms.TextBox tbxName;
        private System.Windows.Forms.TextBox tbxBusAddress;
        private System.Windows.Forms.TextBox tbxPulseValue;
        private System.Windows.Forms.TextBox tbxMeterReading;
        private System.Windows.Forms.TextBox tbxDateTime;
        private System.Windows.Forms.TextBox tbxMeterReadingBillingDate;
        private System.Windows.Forms.TextBox tbxFirmwareVersion;
        /// <summary>
        /// Check boxes are used in pairs (baud, debounce, lock) or a group of four (unit) as
        /// single-choice selectors; the CheckedChanged handlers keep exactly one box of a group
        /// checked once any has been checked.
        /// </summary>
        private System.Windows.Forms.CheckBox ckbBaud300;
        private System.Windows.Forms.CheckBox ckbBaud2400;
        private System.Windows.Forms.ComboBox cmbMedium;
        private System.Windows.Forms.CheckBox ckbLocNotSet;
        private System.Windows.Forms.CheckBox ckbLocSet;
        private System.Windows.Forms.CheckBox ckbDebounceNo;
        private System.Windows.Forms.CheckBox ckbDebounceYes;
        private System.Windows.Forms.CheckBox ckbUnitMJ;
        private System.Windows.Forms.CheckBox ckbUnitKWH;
        private System.Windows.Forms.CheckBox ckbUnitNone;
        private System.Windows.Forms.CheckBox ckbUnitM3;
        /// <summary>
        /// The picker's custom format shows day and month only, but the full DateTime value is
        /// still read and written.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpBillingDate;
        private System.Windows.Forms.Label lblNameLength;
        private System.Windows.Forms.Label lblBusAddressRange;
        private System.Windows.Forms.Label lblPulseValueUnit;
        private System.Windows.Forms.Label lblMeterReadingUnit;
        private System.Windows.Forms.Label lblBillingDateUnit;
        /// <summary>
        /// Option to send the PC time to the device; displayDeviceData unchecks it after every read
        /// or write.
        /// </summary>
        private System.Windows.Forms.CheckBox ckbSetPCSystemTime;
        private System.Windows.Forms.Label lblMeterReadingAdvice;
        private System.Windows.Forms.Button btnReadOut;
        private System.Windows.Forms.Button btnParameterisation;
        private System.Windows.Forms.ImageList imlMenuImage;
        /// <summary>
        /// required designer variable
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip tosMenu;
        /// <summary>
        /// Export button of the tool strip; its click saves _aicDeviceParameters to a file.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbExport;
        #endregion

        /// <summary>
        /// initialises the TalriliaIS control
        /// </summary>
        public TalriliaIS()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// interface suppoted method to dispose the plugin.
        /// </summary>
        void IPlugin.Dispose()
        {
            // Explicit IPlugin member that forwards to Component.Dispose, which in turn runs the
            // Dispose(bool) override below with true.
            base.Dispose();
        }

        #region interface methods
        /// <summary>
        /// host of the plugin
        /// </summary>
        public IPluginHost Host
        {
            get
            {
                return _iphHost;
            }
            set
            {
                // Stored without a null check; later error handling dereferences it.
                _iphHost = value;
            }
        }

        /// <summary>
        /// first called to submit the connection settings
        /// </summary>
        /// <param name="intConnectionCategory">Category of the connection</param>
        /// <param name="intConnectionType">number of the device in the interface list</param>
        /// <param name="strDeviceName">name of the device</param>
        /// <param name="intBaudRate">baudRate for the communication</param>
        /// <param name="intTimeoutOffset">timeoutOffset for the connection</param>
        /// <param name="intPrimaryAddress">Primary bus address</param>
        /// <param name="intSecondaryAddress">Secondary bus address</param>
        /// <param name="strVersionByte">version byte of the connected stauts device</param>
        /// <param name="strManufacturer">company of the connected satus device</param>
        public void Initialize(int intConnectionCategory, int intConnectionType, string strDeviceName, int intBaudRate, int intTimeoutOffset, int intPrimaryAddress, int intSecondaryAddress, string strVersionByte, string strManufacturer)
        {
            // These settings are passed to every TalriliaISCommunicator the control creates later.
            _intConnectionType = intConnectionType;
            _strCOMPort = strDeviceName;
            _intBaudrate = intBaudRate;
            _intTimeoutOffset = intTimeoutOffset;
            _intPrimaryAddress = intPrimaryAddress;
            _intSecondaryAddress = intSecondaryAddress;
            _strManufacturer = strManufacturer;
            _strVersionByte = strVersionByte;
            // Wait cursor for the duration of the blocking device read; the finally block restores
            // it even if reading fails.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Order matters: the read must fill _aicDeviceParameters first, cultureChanged
                // then builds the medium list, and only then can displayDeviceData select a medium
                // index within that list.
                readDeviceParameters();
                cultureChanged();
                displayDeviceData();
            }
            catch (Exception ex)
            {
                // Error code 1 marks a failure during initialisation, while the button handlers
                // report code 2. The exception is not rethrown; if the read failed, the remaining
                // steps are skipped and the fields keep their previous contents.
                _iphHost.Error(1, ex.ToString(), this);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// disconnects the device
        /// </summary>
        public void disconnect()
        {
        }

        /// <summary>
        /// returns the plugin user control
        /// </summary>
        public UserControl MainInterface
        {
            get
            {
                // The control itself is the interface the host embeds.
                return this;
            }
        }

        /// <summary>
        /// culture changed, so the language changed eventually
        /// </summary>
        public void cultureChanged()
        {
            //set the new texts
            ResourceFormatter rfoStringResources = ResourceFormatter.CreateInstance();
            // Each caption is looked up by key through ResourceFormatter, so calling this again
            // after a language change retranslates all visible texts.
            lblAMBUSISConfig.Text = rfoStringResources.getString("Konfiguration") + " TALRILIA-IS";
            lblSerialNumber.Text = rfoStringResources.getString("Seriennummer");
            lblName.Text = rfoStringResources.getString("Messstellenbezeichnung");
            lblNameLength.Text = rfoStringResources.getString("ScratchpadLaenge");
            lblBusAddress.Text = rfoStringResources.getString("MBusadresse");
            // The range hint and the baud captions below are fixed strings and are not translated.
            lblBusAddressRange.Text = "(0...250)";
            ckbBaud300.Text = "300 Baud";
            ckbBaud2400.Text = "2400 Baud";
            lblBaudRate.Text = rfoStringResources.getString("Baudrate");
            lblMedium.Text = rfoStringResources.getString("Medium");
            // The list is cleared and rebuilt in a fixed order because the device's Medium value
            // is used directly as the item index; 16 entries give valid indices 0 to 15.
            cmbMedium.Items.Clear();
            cmbMedium.Items.Add(rfoStringResources.getString("undefiniert"));
            cmbMedium.Items.Add(rfoStringResources.getString("Oel"));
            cmbMedium.Items.Add(rfoStringResources.getString("Elektrizitaet"));
            cmbMedium.Items.Add(rfoStringResources.getString("Gas"));
            cmbMedium.Items.Add(rfoStringResources.getString("WaermeRueck"));
            cmbMedium.Items.Add(rfoStringResources.getString("Dampf"));
            cmbMedium.Items.Add(rfoStringResources.getString("Warmwasser"));
            cmbMedium.Items.Add(rfoStringResources.getString("Wasser"));
            cmbMedium.Items.Add(rfoStringResources.getString("HCA"));
            cmbMedium.Items.Add(rfoStringResources.getString("Druckluft"));
            cmbMedium.Items.Add(rfoStringResources.getString("KuehlungRueck"));
            cmbMedium.Items.Add(rfoStringResources.getString("KuehlungVor"));
            cmbMedium.Items.Add(rfoStringResources.getString("WaermeVor"));
            cmbMedium.Items.Add(rfoStringResources.getString("WaermeKuehlung"));
            cmbMedium.Items.Add(rfoStringResources.getString("BusSystem"));
            cmbMedium.Items.Add(rfoStringResources.getString("Unbekannt"));
            // cultureChanged can run before any device data exists, so the null check avoids a
            // dereference, and the bound check keeps SelectedIndex from being set past the last
            // item.
            if (_aicDeviceParameters != null && _aicDeviceParameters.Medium < cmbMedium.Items.Count)
            {
                cmbMedium.SelectedIndex = _aicDeviceParameters.Medium;
            }
            lblUnit.Text = rfoStringResources.getString("Einheit");
            ckbUnitKWH.Text = "kWh";
            ckbUnitMJ.Text = "MJ";
            ckbUnitM3.Text = "m3";
            // Only the "none" unit caption comes from resources; the physical unit symbols are
            // fixed.
            ckbUnitNone.Text = rfoStringResources.getString("Keine");
            lblPulseValue.Text = rfoStringResources.getString("Impulswert");
            lblMeterReading.Text = rfoStringResources.getString("Zaehlerstand");
            lblMeterReadingAdvice.Text = rfoStringResources.getString("ZaehlerstandHinweis");
            lblDebounceFilter.Text = rfoStringResources.getString("Entprellfilter");
            ckbDebounceYes.Text = rfoStringResources.getString("Ja");
            ckbDebounceNo.Text = rfoStringResources.getString("Nein");
            lblDateTime.Text = rfoStringResources.getString("DatumUhrzeit");
            ckbSetPCSystemTime.Text = rfoStringResources.getString("Systemzeit");
            lblBillingDate.Text = rfoStringResources.getString("DatumStichtag");
            lblMeterReadingBillingDate.Text = rfoStringResources.getString("ZaehlerstandStichtag");
            lblLocBit.Text = rfoStringResources.getString("Sperrbit");
            ckbLocSet.Text = rfoStringResources.getString("Gesetzt");
            ckbLocNotSet.Text = rfoStringResources.getString("NichtGesetzt");
            lblFirmwareVersion.Text = rfoStringResources.getString("FirmwareVersion");
            btnReadOut.Text = rfoStringResources.getString("Auslesen");
            btnParameterisation.Text = rfoStringResources.getString("Parametrieren");
            tsbExport.ToolTipText = rfoStringResources.getString("MenuSpeichern");
            //always use point for the decimal separator; a read-only culture (Mono's default) is
            //replaced by a writable copy first
            if (CultureInfo.CurrentCulture.IsReadOnly) System.Threading.Thread.CurrentThread.CurrentCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            // With a writable culture, the NumberFormat can be modified in place.
            NumberFormatInfo info = CultureInfo.CurrentCulture.NumberFormat;
            // Forcing '.' makes float.Parse in getGUIData and the pulse value's ToString in
            // displayDeviceData agree with checkNumber, which accepts only '.' as the decimal
            // point; for example "0.5" parses as 0.5 even under a culture that normally uses a
            // comma.
            info.NumberDecimalSeparator = ".";
            // Refreshes the unit labels so the translated "Liter"/"Puls" texts follow the new
            // language.
            updateReadingUnits();
        }

        /// <summary>
        /// connects the device
        /// </summary>
        public void connect()
        {
        }
        #endregion

        #region event handler

        /// <summary>
        /// changes the value of the checkbox
        /// </summary>
        /// <param name="sender">control calling the function</param>
        /// <param name="e">event call parameters</param>
        private void ckbBaud_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the two baud boxes exclusive: checking one unchecks the other, and unchecking
            // the only checked box re-checks it. Each assignment raises this handler again; for
            // example, checking 2400 while 300 is checked sets 300 to false, and the nested call
            // sees 2400 checked and does nothing more.
            if (ckbBaud300.Equals(sender))
            {
                if (ckbBaud300.Checked)
                {
                    ckbBaud2400.Checked = false;
                }
                else
                {
                    // Re-checks the box the user tried to clear when it was the only one checked,
                    // so a baud rate is always selected.
                    if (!ckbBaud2400.Checked)
                    {
                        ckbBaud300.Checked = true;
                    }
                }
            }
            if (ckbBaud2400.Equals(sender))
            {
                if (ckbBaud2400.Checked)
                {
                    ckbBaud300.Checked = false;
                }
                else
                {
                    if (!ckbBaud300.Checked)
                    {
                        ckbBaud2400.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// changes the value of the checkbox
        /// </summary>
        /// <param name="sender">control calling the function</param>
        /// <param name="e">event call parameters</param>
        private void ckbUnit_CheckedChanged(object sender, EventArgs e)
        {
            // Same exclusivity rule for four unit boxes: checking one clears the other three, and
            // clearing the last checked one re-checks it.
            if (ckbUnitKWH.Equals(sender))
            {
                if (ckbUnitKWH.Checked)
                {
                    ckbUnitM3.Checked = false;
                    ckbUnitMJ.Checked = false;
                    ckbUnitNone.Checked = false;
                }
                else
                {
                    // Only re-check when none of the other three is checked; during a switch the
                    // newly checked box is already set, so the cleared box stays cleared.
                    if (!(ckbUnitM3.Checked || ckbUnitMJ.Checked || ckbUnitNone.Checked))
                    {
                        ckbUnitKWH.Checked = true;
                    }
                }
            }
            if (ckbUnitM3.Equals(sender))
            {
                if (ckbUnitM3.Checked)
                {
                    ckbUnitKWH.Checked = false;
                    ckbUnitMJ.Checked = false;
                    ckbUnitNone.Checked = false;
                }
                else
                {
                    if (!(ckbUnitKWH.Checked || ckbUnitMJ.Checked || ckbUnitNone.Checked))
                    {
                        ckbUnitM3.Checked = true;
                    }
                }
            }
            if (ckbUnitMJ.Equals(sender))
            {
                if (ckbUnitMJ.Checked)
                {
                    ckbUnitKWH.Checked = false;
                    ckbUnitM3.Checked = false;
                    ckbUnitNone.Checked = false;
                }
                else
                {
                    if (!(ckbUnitM3.Checked || ckbUnitKWH.Checked || ckbUnitNone.Checked))
                    {
                        ckbUnitMJ.Checked = true;
                    }
                }
            }
            if (ckbUnitNone.Equals(sender))
            {
                if (ckbUnitNone.Checked)
                {
                    ckbUnitKWH.Checked = false;
                    ckbUnitM3.Checked = false;
                    ckbUnitMJ.Checked = false;
                }
                else
                {
                    if (!(ckbUnitM3.Checked || ckbUnitMJ.Checked || ckbUnitKWH.Checked))
                    {
                        ckbUnitNone.Checked = true;
                    }
                }
            }
            // Runs after every change, including the nested calls raised by the assignments above,
            // so the unit labels always match the final selection.
            updateReadingUnits();
        }

        /// <summary>
        /// changes the value of the checkbox
        /// </summary>
        /// <param name="sender">control calling the function</param>
        /// <param name="e">event call parameters</param>
        private void ckbDebounce_CheckedChanged(object sender, EventArgs e)
        {
            // Debounce yes/no pair follows the same exclusive rule as the baud pair.
            if (ckbDebounceYes.Equals(sender))
            {
                if (ckbDebounceYes.Checked)
                {
                    ckbDebounceNo.Checked = false;
                }
                else
                {
                    if (!ckbDebounceNo.Checked)
                    {
                        ckbDebounceYes.Checked = true;
                    }
                }
            }
            if (ckbDebounceNo.Equals(sender))
            {
                if (ckbDebounceNo.Checked)
                {
                    ckbDebounceYes.Checked = false;
                }
                else
                {
                    if (!ckbDebounceYes.Checked)
                    {
                        ckbDebounceNo.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// changes the value of the checkbox
        /// </summary>
        /// <param name="sender">control calling the function</param>
        /// <param name="e">event call parameters</param>
        private void ckbLoc_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the lock box disables medium, unit, pulse value, meter reading, debounce
            // and billing date; name, bus address and baud rate stay editable.
            if (ckbLocSet.Equals(sender))
            {
                if (ckbLocSet.Checked)
                {
                    ckbLocNotSet.Checked = false;
                    cmbMedium.Enabled = false;
                    ckbUnitKWH.Enabled = false;
                    ckbUnitM3.Enabled = false;
                    ckbUnitMJ.Enabled = false;
                    ckbUnitNone.Enabled = false;
                    tbxPulseValue.Enabled = false;
                    tbxMeterReading.Enabled = false;
                    ckbDebounceYes.Enabled = false;
                    ckbDebounceNo.Enabled = false;
                    dtpBillingDate.Enabled = false;
                }
                else
                {
                    // Prevents clearing the lock box directly; it can only be cleared by checking
                    // the "not set" box.
                    if (!ckbLocNotSet.Checked)
                    {
                        ckbLocSet.Checked = true;
                    }
                }
            }
            if (ckbLocNotSet.Equals(sender))
            {
                // Choosing "not set" re-enables every field that the lock disabled.
                if (ckbLocNotSet.Checked)
                {
                    ckbLocSet.Checked = false;
                    cmbMedium.Enabled = true;
                    ckbUnitKWH.Enabled = true;
                    ckbUnitM3.Enabled = true;
                    ckbUnitMJ.Enabled = true;
                    ckbUnitNone.Enabled = true;
                    tbxPulseValue.Enabled = true;
                    tbxMeterReading.Enabled = true;
                    ckbDebounceYes.Enabled = true;
                    ckbDebounceNo.Enabled = true;
                    dtpBillingDate.Enabled = true;
                }
                else
                {
                    if (!ckbLocSet.Checked)
                    {
                        ckbLocNotSet.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// updates the units of the counter readings in the labels
        /// </summary>
        private void updateReadingUnits()
        {
            // Sets the unit text beside the pulse value, meter reading and billing-date reading;
            // if no unit box is checked, the labels keep their previous text.
            ResourceFormatter rfoStringResources = ResourceFormatter.CreateInstance();

            //display the unit for the pulse value
            if (ckbUnitKWH.Checked)
            {
                tbxPulseValue.Enabled = true;
                lblPulseValueUnit.Text = "kWh";
                lblMeterReadingUnit.Text = "kWh";
                lblBillingDateUnit.Text = "kWh";
            }
            if (ckbUnitM3.Checked)
            {
                tbxPulseValue.Enabled = true;
                // For cubic metres, the pulse value is given in litres while the readings are in
                // m3.
                lblPulseValueUnit.Text = rfoStringResources.getString("Liter");
                lblMeterReadingUnit.Text = "m3";
                lblBillingDateUnit.Text = "m3";
            }
            if (ckbUnitMJ.Checked)
            {
                tbxPulseValue.Enabled = true;
                lblPulseValueUnit.Text = "MJ";
                lblMeterReadingUnit.Text = "MJ";
                lblBillingDateUnit.Text = "MJ";
            }
            if (ckbUnitNone.Checked)
            {
                // Without a unit, the pulse value is fixed at 1 and locked. Setting the text also
                // runs tbxNumber_TextChanged, which leaves "1" unchanged.
                tbxPulseValue.Text = "1";
                tbxPulseValue.Enabled = false;
                // The escaped string puts a literal backslash and a space before the pulse word,
                // so the label reads as a per-pulse quantity.
                lblPulseValueUnit.Text = "\\ " + rfoStringResources.getString("Puls");
                lblMeterReadingUnit.Text = rfoStringResources.getString("Puls");
                lblBillingDateUnit.Text = rfoStringResources.getString("Puls");
            }
            // Checked last so that the lock overrides the enabling done by any unit branch above.
            if (ckbLocSet.Checked)
            {
                //the pulse value can't be changed after the lock bit is set
                tbxPulseValue.Enabled = false;
            }
        }

        /// <summary>
        /// changes value of the textbox if the text is changed
        /// </summary>
        /// <param name="sender">control calling the function</param>
        /// <param name="e">event call parameters</param>
        private void tbxNumber_TextChanged(object sender, EventArgs e)
        {
            // Only the pulse value may hold a decimal point; the bus address and meter reading are
            // filtered to digits.
            bool bolFP = false;
            if (tbxPulseValue.Equals(sender))
            {
                bolFP = true;
            }
            // The cast holds because this handler is attached only to text boxes in
            // InitializeComponent.
            checkNumber((TextBox)sender, bolFP);
        }

        /// <summary>
        /// checks the number textbox if it contains a valid number
        /// </summary>
        /// <param name="tbxValue">value textbox</param>
        /// <param name="bolFloatingPoint">textbox can contain floating pount numbers</param>
        private void checkNumber(TextBox tbxValue, bool bolFloatingPoint)
        {
            // Removes every character that is not numeric, keeping only the first '.' when
            // decimals are allowed; for example "12a.3.4" becomes "12.34". Char.IsNumber accepts
            // any Unicode numeric character, not only the ASCII digits.
            string strValue = tbxValue.Text;
            int intSelectionStart = tbxValue.SelectionStart;
            // Becomes true at the first accepted '.', so any later point is removed.
            bool bolPointExist = false;
            //loop trough number
            for (int i = 0; i < strValue.Length; i++)
            {
                //delete char if it is not a number
                if (!Char.IsNumber(strValue[i]))
                {
                    //wrong char found
                    if (!(bolFloatingPoint && !bolPointExist && strValue[i] == '.'))
                    {
                        // After removing a character, the index steps back so that the character
                        // shifted into this position is also checked.
                        strValue = strValue.Remove(i, 1);
                        //loop one char back
                        i--;
                    }
                    else
                    {
                        //remember the first point found
                        bolPointExist = true;
                    }
                }
            }
            //check the selection start
            if (strValue.Length < tbxValue.Text.Length && intSelectionStart > 0)
            {
                // The caret moves back by one whenever anything was removed, however many
                // characters went. Assigning the filtered text may raise TextChanged again, but
                // that pass finds nothing left to remove.
                intSelectionStart--;
            }
            //update textbox
            tbxValue.Text = strValue;
            //reset the cursor to the right position
            tbxValue.SelectionStart = intSelectionStart;
        }

        /// <summary>
        /// writes the parestisation in the external device 
        /// </summary>
        /// <param name="sender">control calling the function</param>
        /// <param name="e">event call parameters</param>
        private void btnParameterisation_Click(object sender, EventArgs e)
        {
            // Writes the edited values, then shows the container now held in _aicDeviceParameters;
            // any failure, including parse errors from the input fields, is reported to the host
            // with code 2.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                writeDeviceParameters();
                displayDeviceData();
            }
            catch (Exception ex)
            {
                _iphHost.Error(2, ex.ToString(), this);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// reads the parameter and displays them
        /// </summary>
        /// <param name="sender">control calling the function</param>
        /// <param name="e">event call parameters</param>
        private void btnReadOut_Click(object sender, EventArgs e)
        {
            // Reads the device again and replaces the displayed values, discarding unsaved edits;
            // errors go to the host with code 2.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                readDeviceParameters();
                displayDeviceData();
            }
            catch (Exception ex)
            {
                _iphHost.Error(2, ex.ToString(), this);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// shows a dialog to save the device parameters to a file
        /// </summary>
        /// <param name="sender">control calling the function</param>
        /// <param name="e">event call parameters</param>
        private void tsbExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfdSaveDialog = new SaveFileDialog();
                sfdSaveDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                // The suggested file name includes the current secondary address, which is
                // refreshed after each write.
                sfdSaveDialog.FileName = "TALRILIA IS " + _intSecondaryAddress.ToString() + ".txt";
                if (sfdSaveDialog.ShowDialog() == DialogResult.OK)
                {
                    // Saves _aicDeviceParameters, meaning the last values read from or written to
                    // the device, not any unsent edits in the fields.
                    _aicDeviceParameters.saveContainer(sfdSaveDialog.FileName);

                }
            }
            catch (Exception f)
            {
                // Export failures are shown directly to the user instead of going through the
                // host.
                MessageBox.Show(f.ToString());
            }
        }
        #endregion

        #region device protocoll
        /// <summary>
        /// reads the device parameter from the external device
        /// </summary>
        private void readDeviceParameters()
        {
            // Shows a progress window during the blocking read, centred on this control; for
            // example, with a screen X of 100, a width of 648 and a progress width of 300, the
            // left edge is 100 + 324 - 150 = 274.
            CalculatedProgress cprProgress = new CalculatedProgress();
            try
            {
                //position progress window in the middle of the interface
                Point prpPosition = this.PointToScreen(this.Location);
                cprProgress.SetDesktopLocation(prpPosition.X + this.Width / 2 - cprProgress.Width / 2, prpPosition.Y + this.Height / 2 - cprProgress.Height / 2);
                cprProgress.Show();

                // A new communicator is created for each read, using the current connection
                // settings.
                TalriliaISCommunicator comm = new TalriliaISCommunicator(_strCOMPort, _intBaudrate, _intConnectionType, _intTimeoutOffset);
                // The container is replaced only if the read returns; on an exception the previous
                // one remains, and the exception reaches the caller after the finally block closes
                // the progress window.
                _aicDeviceParameters = comm.readParameters(_intPrimaryAddress, _intSecondaryAddress, cprProgress);
            }
            finally
            {
                //close progress
                cprProgress.Close();
            }
        }

        /// <summary>
        /// writes the device parameter to the external device
        /// </summary>
        private void writeDeviceParameters()
        {
            // Same progress-window handling as readDeviceParameters; the finally block closes it
            // on success and on failure.
            CalculatedProgress cprProgress = new CalculatedProgress();
            try
            {
                //position progress window in the middle of the interface
                Point prpPosition = this.PointToScreen(this.Location);
                cprProgress.SetDesktopLocation(prpPosition.X + this.Width / 2 - cprProgress.Width / 2, prpPosition.Y + this.Height / 2 - cprProgress.Height / 2);
                cprProgress.Show();

                //get a container with the new data
                TalriliaISContainer aicNewParameter = getGUIData();
                //write data to the external device
                TalriliaISCommunicator comm = new TalriliaISCommunicator(_strCOMPort, _intBaudrate, _intConnectionType, _intTimeoutOffset);
                // Both the new values and the container currently held are passed, together with
                // the progress window. Because getGUIData has already run, any parse error has
                // been thrown before the device is contacted.
                comm.writeParameter(aicNewParameter, _aicDeviceParameters, cprProgress);
                // Reports the previous address, serial, manufacturer and version to the host,
                // together with the values held in _aicDeviceParameters after the write returns.
                _iphHost.MeterChanged(_intPrimaryAddress, _intSecondaryAddress, _strManufacturer, _strVersionByte,
                                                _aicDeviceParameters.MBusAdresse, _aicDeviceParameters.Seriennummer, _aicDeviceParameters.Herstellerkennung, _aicDeviceParameters.Versionbyte);
                // The stored connection settings are taken from _aicDeviceParameters so that later
                // reads, writes and export file names use these values.
                _intBaudrate = _aicDeviceParameters.Baudrate;
                _intPrimaryAddress = _aicDeviceParameters.MBusAdresse;
                _intSecondaryAddress = _aicDeviceParameters.Seriennummer;
                _strManufacturer = _aicDeviceParameters.Herstellerkennung;
                _strVersionByte = _aicDeviceParameters.Versionbyte;
            }
            catch (Exception ex)
            {
                // Rethrows so that btnParameterisation_Click reports the error to the host.
                throw ex;
            }
            finally
            {
                //close progress
                cprProgress.Close();
            }
        }

        /// <summary>
        /// get all date from the input fields
        /// </summary>
        /// <returns>container with the input field date</returns>
        private TalriliaISContainer getGUIData()
        {
            // Builds a new container from the input fields; fields the control cannot edit are
            // copied from _aicDeviceParameters, so a container must already have been loaded.
            TalriliaISContainer aicContainer = new TalriliaISContainer();
            //baudrate
            if (ckbBaud300.Checked)
            {
                // Any state other than 300 checked is sent as 2400.
                aicContainer.Baudrate = 300;
            }
            else
            {
                aicContainer.Baudrate = 2400;
            }
            //datetime in the input field is not changeable, so the date time in the container can be used
            aicContainer.DatumUhrzeit = _aicDeviceParameters.DatumUhrzeit;
            //for the system time option set the system time
            if (ckbSetPCSystemTime.Checked)
            {
                // Replaces the device time with the local PC time only when the option is checked.
                aicContainer.DatumUhrzeit = DateTime.Now;
            }
            //unit
            if (ckbUnitKWH.Checked)
            {
                // Unit codes 0 kWh, 1 MJ, 2 m3, 3 none, the same mapping displayDeviceData uses;
                // if no box is checked, Einheit keeps the container's default.
                aicContainer.Einheit = 0;
            }
            else if (ckbUnitMJ.Checked)
            {
                aicContainer.Einheit = 1;
            }
            else if (ckbUnitM3.Checked)
            {
                aicContainer.Einheit = 2;
            }
            else if (ckbUnitNone.Checked)
            {
                aicContainer.Einheit = 3;
            }
            //debounce filter
            if (ckbDebounceYes.Checked)
            {
                // Debounce is on only when the "yes" box is checked.
                aicContainer.Entprellfilter = true;
            }
            else
            {
                aicContainer.Entprellfilter = false;
            }
            // This and the parses below use the current culture, whose decimal separator
            // cultureChanged set to '.'. Empty or malformed text throws FormatException, and
            // integer text beyond the Int32 range throws OverflowException. The Medium value taken
            // just above is the combo box index, which is -1 if nothing is selected.
            aicContainer.FirmwareVersion = Int32.Parse(tbxFirmwareVersion.Text);
            //company
            aicContainer.Herstellerkennung = _aicDeviceParameters.Herstellerkennung;
            //impulse value
            aicContainer.Impulswert = float.Parse(tbxPulseValue.Text);
            //primary bus address
            aicContainer.MBusAdresse = Int32.Parse(tbxBusAddress.Text);
            //medium
            aicContainer.Medium = cmbMedium.SelectedIndex;
            // The name is passed through as typed; no length check is applied here.
            aicContainer.Messtellenbezeichnung = tbxName.Text;
            //serial number is not changeable, so the device serial number can be used
            aicContainer.Seriennummer = _aicDeviceParameters.Seriennummer;
            //lock bit
            if (ckbLocSet.Checked)
            {
                // Lock bit follows the "set" box; once the device reports it set,
                // displayDeviceData disables both boxes so the user cannot clear it.
                aicContainer.Sperrbit = true;
            }
            else
            {
                aicContainer.Sperrbit = false;
            }
            //date for reading out the counter reading
            aicContainer.Stichtag = dtpBillingDate.Value;
            //version byte is not changeable, so the device version byte can be used
            aicContainer.Versionbyte = _aicDeviceParameters.Versionbyte;
            //meter reading
            aicContainer.Zaehlerstand = Int32.Parse(tbxMeterReading.Text);
            //meter reading on the billing date
            aicContainer.ZaehlerstandStichtag = Int32.Parse(tbxMeterReadingBillingDate.Text);
            // The billing-date reading is parsed from its disabled box, so it carries the value
            // last displayed.
            return aicContainer;
        }

        /// <summary>
        /// displays the parameter in the gui fields
        /// </summary>
        private void displayDeviceData()
        {
            //for fake true value
            bool bolTrue = true;

            //seriennumber
            tbxSerialNumber.Text = _aicDeviceParameters.Seriennummer.ToString();
            //name
            tbxName.Text = _aicDeviceParameters.Messtellenbezeichnung;
            //primary bus address
            tbxBusAddress.Text = _aicDeviceParameters.MBusAdresse.ToString();
            //baud rate
            switch (_aicDeviceParameters.Baudrate)
            {
                // Requires _aicDeviceParameters to be loaded. A baud rate other than 300 or 2400
                // checks neither box and leaves the previous selection. Setting Checked runs
                // ckbBaud_CheckedChanged, which clears the other box.
                case 300: ckbBaud300.Checked = true;
                    break;
                case 2400: ckbBaud2400.Checked = true;
                    break;
            }
            //medium
            if (_aicDeviceParameters.Medium < cmbMedium.Items.Count)
            {
                // Selects the medium only if cultureChanged has already built enough items;
                // otherwise the selection is left as it was.
                cmbMedium.SelectedIndex = _aicDeviceParameters.Medium;
            }
            //unit
            switch (_aicDeviceParameters.Einheit)
            {
                // Same unit codes as getGUIData; each assignment runs ckbUnit_CheckedChanged,
                // which clears the other unit boxes and refreshes the unit labels.
                case 0: ckbUnitKWH.Checked = true;
                    break;
                case 1: ckbUnitMJ.Checked = true;
                    break;
                case 2: ckbUnitM3.Checked = true;
                    break;
                case 3: ckbUnitNone.Checked = true;
                    break;
            }
            //pulse value
            tbxPulseValue.Text = _aicDeviceParameters.Impulswert.ToString();
            //meter reading
            tbxMeterReading.Text = _aicDeviceParameters.Zaehlerstand.ToString();
            //debounce filter
            bool bolDebounceFilter = _aicDeviceParameters.Entprellfilter;
            // Exactly one branch runs because bolTrue is always true; checking a box runs
            // ckbDebounce_CheckedChanged, which clears its partner.
            if (bolDebounceFilter == false)
            {
                ckbDebounceNo.Checked = true;
            }
            else if (bolDebounceFilter == bolTrue)
            {
                ckbDebounceYes.Checked = true;
            }
            //date time
            tbxDateTime.Text = _aicDeviceParameters.DatumUhrzeit.ToString("dd.MM.yyyy HH:mm");
            //date for the meter reading
            dtpBillingDate.Value = _aicDeviceParameters.Stichtag;
            //meter reading for the date
            tbxMeterReadingBillingDate.Text = _aicDeviceParameters.ZaehlerstandStichtag.ToString();
            //locking bit
            bool bolLock = _aicDeviceParameters.Sperrbit;
            if (bolLock == false)
            {
                ckbLocNotSet.Checked = true;
                // Re-enables both lock boxes in case an earlier display disabled them.
                ckbLocSet.Enabled = true;
                ckbLocNotSet.Enabled = true;
            }
            else if (bolLock == bolTrue)
            {
                // Checking the lock box runs ckbLoc_CheckedChanged, which disables the lockable
                // fields.
                ckbLocSet.Checked = true;
                //disable the lock bit if is was set, because it couldn't be deleted
                ckbLocSet.Enabled = false;
                // Both boxes are disabled so a set lock cannot be undone from this control.
                ckbLocNotSet.Enabled = false;
            }
            //firmware version
            tbxFirmwareVersion.Text = _aicDeviceParameters.FirmwareVersion.ToString();
            // The system-time option applies to one write only and must be checked again for the
            // next one.
            ckbSetPCSystemTime.Checked = false;
            // Called last so that a set lock disables the pulse value again after the unit
            // handlers may have enabled it.
            updateReadingUnits();
        }
        #endregion

        #region windows form designer generated methods
        /// <summary>
        /// clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the ImageList created in InitializeComponent; it is disposed only
            // on an explicit dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base class disposes the child controls and the control handle.
            base.Dispose(disposing);
        }

        /// <summary> 
        /// required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalriliaIS));
            this.lblAMBUSISConfig = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblBusAddress = new System.Windows.Forms.Label();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblMedium = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.lblPulseValue = new System.Windows.Forms.Label();
            this.lblMeterReading = new System.Windows.Forms.Label();
            this.lblDebounceFilter = new System.Windows.Forms.Label();
            this.lblDateTime = new System.Windows.Forms.Label();
            this.lblBillingDate = new System.Windows.Forms.Label();
            this.lblMeterReadingBillingDate = new System.Windows.Forms.Label();
            this.lblLocBit = new System.Windows.Forms.Label();
            this.lblFirmwareVersion = new System.Windows.Forms.Label();
            this.tbxSerialNumber = new System.Windows.Forms.TextBox();
            this.tbxName = new System.Windows.Forms.TextBox();
            this.tbxBusAddress = new System.Windows.Forms.TextBox();
            this.tbxPulseValue = new System.Windows.Forms.TextBox();
            this.tbxMeterReading = new System.Windows.Forms.TextBox();
            this.tbxDateTime = new System.Windows.Forms.TextBox();
            this.tbxMeterReadingBillingDate = new System.Windows.Forms.TextBox();
            this.tbxFirmwareVersion = new System.Windows.Forms.TextBox();
            this.ckbBaud300 = new System.Windows.Forms.CheckBox();
            this.ckbBaud2400 = new System.Windows.Forms.CheckBox();
            this.cmbMedium = new System.Windows.Forms.ComboBox();
            this.ckbLocNotSet = new System.Windows.Forms.CheckBox();
            this.ckbLocSet = new System.Windows.Forms.CheckBox();
            this.ckbDebounceNo = new System.Windows.Forms.CheckBox();
            this.ckbDebounceYes = new System.Windows.Forms.CheckBox();
            this.ckbUnitMJ = new System.Windows.Forms.CheckBox();
            this.ckbUnitKWH = new System.Windows.Forms.CheckBox();
            this.ckbUnitNone = new System.Windows.Forms.CheckBox();
            this.ckbUnitM3 = new System.Windows.Forms.CheckBox();
            this.dtpBillingDate = new System.Windows.Forms.DateTimePicker();
            this.lblNameLength = new System.Windows.Forms.Label();
            this.lblBusAddressRange = new System.Windows.Forms.Label();
            this.lblPulseValueUnit = new System.Windows.Forms.Label();
            this.lblMeterReadingUnit = new System.Windows.Forms.Label();
            this.lblBillingDateUnit = new System.Windows.Forms.Label();
            this.ckbSetPCSystemTime = new System.Windows.Forms.CheckBox();
            this.lblMeterReadingAdvice = new System.Windows.Forms.Label();
            this.btnReadOut = new System.Windows.Forms.Button();
            this.btnParameterisation = new System.Windows.Forms.Button();
            this.imlMenuImage = new System.Windows.Forms.ImageList(this.components);
            this.tosMenu = new System.Windows.Forms.ToolStrip();
            this.tsbExport = new System.Windows.Forms.ToolStripButton();
            this.tosMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblAMBUSISConfig
            // 
            this.lblAMBUSISConfig.AutoSize = true;
            this.lblAMBUSISConfig.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAMBUSISConfig.Location = new System.Drawing.Point(161, 35);
            this.lblAMBUSISConfig.Name = "lblAMBUSISConfig";
            this.lblAMBUSISConfig.Size = new System.Drawing.Size(152, 19);
            this.lblAMBUSISConfig.TabIndex = 0;
            this.lblAMBUSISConfig.Text = "lblAMBUSISConfig";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(13, 85);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(44, 14);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "lblName";
            // 
            // lblBusAddress
            // 
            this.lblBusAddress.AutoSize = true;
            this.lblBusAddress.Location = new System.Drawing.Point(13, 111);
            this.lblBusAddress.Name = "lblBusAddress";
            this.lblBusAddress.Size = new System.Drawing.Size(78, 14);
            this.lblBusAddress.TabIndex = 2;
            this.lblBusAddress.Text = "lblBusAddress";
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.AutoSize = true;
            this.lblBaudRate.Location = new System.Drawing.Point(13, 137);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Size = new System.Drawing.Size(64, 14);
            this.lblBaudRate.TabIndex = 3;
            this.lblBaudRate.Text = "lblBaudRate";
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Location = new System.Drawing.Point(13, 60);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(81, 14);
            this.lblSerialNumber.TabIndex = 4;
            this.lblSerialNumber.Text = "lblSerialNumber";
            // 
            // lblMedium
            // 
            this.lblMedium.AutoSize = true;
            this.lblMedium.Location = new System.Drawing.Point(13, 163);
            this.lblMedium.Name = "lblMedium";
            this.lblMedium.Size = new System.Drawing.Size(53, 14);
            this.lblMedium.TabIndex = 5;
            this.lblMedium.Text = "lblMedium";
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(13, 189);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(35, 14);
            this.lblUnit.TabIndex = 6;
            this.lblUnit.Text = "lblUnit";
            // 
            // lblPulseValue
            // 
            this.lblPulseValue.AutoSize = true;
            this.lblPulseValue.Location = new System.Drawing.Point(13, 215);
            this.lblPulseValue.Name = "lblPulseValue";
            this.lblPulseValue.Size = new System.Drawing.Size(71, 14);
            this.lblPulseValue.TabIndex = 7;
            this.lblPulseValue.Text = "lblPulseValue";
            // 
            // lblMeterReading
            // 
            this.lblMeterReading.AutoSize = true;
            this.lblMeterReading.Location = new System.Drawing.Point(13, 241);
            this.lblMeterReading.Name = "lblMeterReading";
            this.lblMeterReading.Size = new System.Drawing.Size(83, 14);
            this.lblMeterReading.TabIndex = 8;
            this.lblMeterReading.Text = "lblMeterReading";
            // 
            // lblDebounceFilter
            // 
            this.lblDebounceFilter.AutoSize = true;
            this.lblDebounceFilter.Location = new System.Drawing.Point(13, 267);
            this.lblDebounceFilter.Name = "lblDebounceFilter";
            this.lblDebounceFilter.Size = new System.Drawing.Size(89, 14);
            this.lblDebounceFilter.TabIndex = 9;
            this.lblDebounceFilter.Text = "lblDebounceFilter";
            // 
            // lblDateTime
            // 
            this.lblDateTime.AutoSize = true;
            this.lblDateTime.Location = new System.Drawing.Point(13, 293);
            this.lblDateTime.Name = "lblDateTime";
            this.lblDateTime.Size = new System.Drawing.Size(61, 14);
            this.lblDateTime.TabIndex = 10;
            this.lblDateTime.Text = "lblDateTime";
            // 
            // lblBillingDate
            // 
            this.lblBillingDate.AutoSize = true;
            this.lblBillingDate.Location = new System.Drawing.Point(13, 319);
            this.lblBillingDate.Name = "lblBillingDate";
            this.lblBillingDate.Size = new System.Drawing.Size(66, 14);
            this.lblBillingDate.TabIndex = 11;
            this.lblBillingDate.Text = "lblBillingDate";
            // 
            // lblMeterReadingBillingDate
            // 
            this.lblMeterReadingBillingDate.Location = new System.Drawing.Point(13, 345);
            this.lblMeterReadingBillingDate.Name = "lblMeterReadingBillingDate";
            this.lblMeterReadingBillingDate.Size = new System.Drawing.Size(132, 50);
            this.lblMeterReadingBillingDate.TabIndex = 12;
            this.lblMeterReadingBillingDate.Text = "lblMeterReadingBillingDate";
            // 
            // lblLocBit
            // 
            this.lblLocBit.AutoSize = true;
            this.lblLocBit.Location = new System.Drawing.Point(13, 395);
            this.lblLocBit.Name = "lblLocBit";
            this.lblLocBit.Size = new System.Drawing.Size(47, 14);
            this.lblLocBit.TabIndex = 13;
            this.lblLocBit.Text = "lblLocBit";
            // 
            // lblFirmwareVersion
            // 
            this.lblFirmwareVersion.AutoSize = true;
            this.lblFirmwareVersion.Location = new System.Drawing.Point(13, 422);
            this.lblFirmwareVersion.Name = "lblFirmwareVersion";
            this.lblFirmwareVersion.Size = new System.Drawing.Size(101, 14);
            this.lblFirmwareVersion.TabIndex = 14;
            this.lblFirmwareVersion.Text = "lblFirmwareVersion";
            // 
            // tbxSerialNumber
            // 
            this.tbxSerialNumber.Enabled = false;
            this.tbxSerialNumber.Location = new System.Drawing.Point(165, 57);
            this.tbxSerialNumber.Name = "tbxSerialNumber";
            this.tbxSerialNumber.Size = new System.Drawing.Size(215, 20);
            this.tbxSerialNumber.TabIndex = 15;
            this.tbxSerialNumber.Text = "tbxSerialNumber";
            // 
            // tbxName
            // 
            this.tbxName.Location = new System.Drawing.Point(165, 82);
            this.tbxName.Name = "tbxName";
            this.tbxName.Size = new System.Drawing.Size(215, 20);
            this.tbxName.TabIndex = 16;
            this.tbxName.Text = "tbxName";
            // 
            // tbxBusAddress
            // 
            this.tbxBusAddress.Location = new System.Drawing.Point(165, 108);
            this.tbxBusAddress.Name = "tbxBusAddress";
            this.tbxBusAddress.Size = new System.Drawing.Size(62, 20);
            this.tbxBusAddress.TabIndex = 17;
            this.tbxBusAddress.Text = "tbxBusAddress";
            this.tbxBusAddress.TextChanged += new System.EventHandler(this.tbxNumber_TextChanged);
            // 
            // tbxPulseValue
            // 
            this.tbxPulseValue.Location = new System.Drawing.Point(165, 212);
            this.tbxPulseValue.Name = "tbxPulseValue";
            this.tbxPulseValue.Size = new System.Drawing.Size(215, 20);
            this.tbxPulseValue.TabIndex = 19;
            this.tbxPulseValue.Text = "tbxPulseValue";
            this.tbxPulseValue.TextChanged += new System.EventHandler(this.tbxNumber_TextChanged);
            // 
            // tbxMeterReading
            // 
            this.tbxMeterReading.Location = new System.Drawing.Point(165, 238);
            this.tbxMeterReading.Name = "tbxMeterReading";
            this.tbxMeterReading.Size = new System.Drawing.Size(215, 20);
            this.tbxMeterReading.TabIndex = 20;
            this.tbxMeterReading.Text = "tbxMeterReading";
            this.tbxMeterReading.TextChanged += new System.EventHandler(this.tbxNumber_TextChanged);
            // 
            // tbxDateTime
            // 
            this.tbxDateTime.Enabled = false;
            this.tbxDateTime.Location = new System.Drawing.Point(165, 290);
            this.tbxDateTime.Name = "tbxDateTime";
            this.tbxDateTime.Size = new System.Drawing.Size(215, 20);
            this.tbxDateTime.TabIndex = 21;
            this.tbxDateTime.Text = "tbxDateTime";
            // 
            // tbxMeterReadingBillingDate
            // 
            this.tbxMeterReadingBillingDate.Enabled = false;
            this.tbxMeterReadingBillingDate.Location = new System.Drawing.Point(165, 342);
            this.tbxMeterReadingBillingDate.Name = "tbxMeterReadingBillingDate";
            this.tbxMeterReadingBillingDate.Size = new System.Drawing.Size(215, 20);
            this.tbxMeterReadingBillingDate.TabIndex = 22;
            this.tbxMeterReadingBillingDate.Text = "tbxMeterReadingBillingDate";
            // 
            // tbxFirmwareVersion
            // 
            this.tbxFirmwareVersion.Enabled = false;
            this.tbxFirmwareVersion.Location = new System.Drawing.Point(165, 419);
            this.tbxFirmwareVersion.Name = "tbxFirmwareVersion";
            this.tbxFirmwareVersion.Size = new System.Drawing.Size(86, 20);
            this.tbxFirmwareVersion.TabIndex = 23;
            this.tbxFirmwareVersion.Text = "tbxFirmwareVersion";
            // 
            // ckbBaud300
            // 
            this.ckbBaud300.AutoSize = true;
            this.ckbBaud300.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckbBaud300.Location = new System.Drawing.Point(165, 136);
            this.ckbBaud300.Name = "ckbBaud300";
            this.ckbBaud300.Size = new System.Drawing.Size(86, 18);
            this.ckbBaud300.TabIndex = 24;
            this.ckbBaud300.Text = "ckbBaud300";
            this.ckbBaud300.UseVisualStyleBackColor = true;
            this.ckbBaud300.CheckedChanged += new System.EventHandler(this.ckbBaud_CheckedChanged);
            // 
            // ckbBaud2400
            // 
            this.ckbBaud2400.AutoSize = true;
            this.ckbBaud2400.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckbBaud2400.Location = new System.Drawing.Point(288, 136);
            this.ckbBaud2400.Name = "ckbBaud2400";
            this.ckbBaud2400.Size = new System.Drawing.Size(92, 18);
            this.ckbBaud2400.TabIndex = 25;
            this.ckbBaud2400.Text = "ckbBaud2400";
            this.ckbBaud2400.UseVisualStyleBackColor = true;
            this.ckbBaud2400.CheckedChanged += new System.EventHandler(this.ckbBaud_CheckedChanged);
            // 
            // cmbMedium
            // 
            this.cmbMedium.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMedium.FormattingEnabled = true;
            this.cmbMedium.Location = new System.Drawing.Point(165, 160);
            this.cmbMedium.Name = "cmbMedium";
            this.cmbMedium.Size = new System.Drawing.Size(215, 22);
            this.cmbMedium.TabIndex = 26;
            // 
            // ckbLocNotSet
            // 
            this.ckbLocNotSet.AutoSize = true;
            this.ckbLocNotSet.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckbLocNotSet.Location = new System.Drawing.Point(320, 395);
            this.ckbLocNotSet.Name = "ckbLocNotSet";
            this.ckbLocNotSet.Size = new System.Drawing.Size(93, 18);
            this.ckbLocNotSet.TabIndex = 28;
            this.ckbLocNotSet.Text = "ckbLocNotSet";
            this.ckbLocNotSet.UseVisualStyleBackColor = true;
            this.ckbLocNotSet.CheckedChanged += new System.EventHandler(this.ckbLoc_CheckedChanged);
            // 
            // ckbLocSet
            // 
            this.ckbLocSet.AutoSize = true;
            this.ckbLocSet.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckbLocSet.Location = new System.Drawing.Point(207, 395);
            this.ckbLocSet.Name = "ckbLocSet";
            this.ckbLocSet.Size = new System.Drawing.Size(77, 18);
            this.ckbLocSet.TabIndex = 27;
            this.ckbLocSet.Text = "ckbLocSet";
            this.ckbLocSet.UseVisualStyleBackColor = true;
            this.ckbLocSet.CheckedChanged += new System.EventHandler(this.ckbLoc_CheckedChanged);
            // 
            // ckbDebounceNo
            // 
            this.ckbDebounceNo.AutoSize = true;
            this.ckbDebounceNo.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckbDebounceNo.Location = new System.Drawing.Point(275, 266);
            this.ckbDebounceNo.Name = "ckbDebounceNo";
            this.ckbDebounceNo.Size = new System.Drawing.Size(105, 18);
            this.ckbDebounceNo.TabIndex = 30;
            this.ckbDebounceNo.Text = "ckbDebounceNo";
            this.ckbDebounceNo.UseVisualStyleBackColor = true;
            this.ckbDebounceNo.CheckedChanged += new System.EventHandler(this.ckbDebounce_CheckedChanged);
            // 
            // ckbDebounceYes
            // 
            this.ckbDebounceYes.AutoSize = true;
            this.ckbDebounceYes.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckbDebounceYes.Location = new System.Drawing.Point(165, 266);
            this.ckbDebounceYes.Name = "ckbDebounceYes";
            this.ckbDebounceYes.Size = new System.Drawing.Size(112, 18);
            this.ckbDebounceYes.TabIndex = 29;
            this.ckbDebounceYes.Text = "ckbDebounceYes";
            this.ckbDebounceYes.UseVisualStyleBackColor = true;
            this.ckbDebounceYes.CheckedChanged += new System.EventHandler(this.ckbDebounce_CheckedChanged);
            // 
            // ckbUnitMJ
            // 
            this.ckbUnitMJ.AutoSize = true;
            this.ckbUnitMJ.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckbUnitMJ.Location = new System.Drawing.Point(265, 188);
            this.ckbUnitMJ.Name = "ckbUnitMJ";
            this.ckbUnitMJ.Size = new System.Drawing.Size(74, 18);
            this.ckbUnitMJ.TabIndex = 32;
            this.ckbUnitMJ.Text = "ckbUnitMJ";
            this.ckbUnitMJ.UseVisualStyleBackColor = true;
            this.ckbUnitMJ.CheckedChanged += new System.EventHandler(this.ckbUnit_CheckedChanged);
            // 
            // ckbUnitKWH
            // 
            this.ckbUnitKWH.AutoSize = true;
            this.ckbUnitKWH.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckbUnitKWH.Location = new System.Drawing.Point(165, 188);
            this.ckbUnitKWH.Name = "ckbUnitKWH";
            this.ckbUnitKWH.Size = new System.Drawing.Size(85, 18);
            this.ckbUnitKWH.TabIndex = 31;
            this.ckbUnitKWH.Text = "ckbUnitKWH";
            this.ckbUnitKWH.UseVisualStyleBackColor = true;
            this.ckbUnitKWH.CheckedChanged += new System.EventHandler(this.ckbUnit_CheckedChanged);
            // 
            // ckbUnitNone
            // 
            this.ckbUnitNone.AutoSize = true;
            this.ckbUnitNone.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckbUnitNone.Location = new System.Drawing.Point(419, 188);
            this.ckbUnitNone.Name = "ckbUnitNone";
            this.ckbUnitNone.Size = new System.Drawing.Size(86, 18);
            this.ckbUnitNone.TabIndex = 34;
            this.ckbUnitNone.Text = "ckbUnitNone";
            this.ckbUnitNone.UseVisualStyleBackColor = true;
            this.ckbUnitNone.CheckedChanged += new System.EventHandler(this.ckbUnit_CheckedChanged);
            // 
            // ckbUnitM3
            // 
            this.ckbUnitM3.AutoSize = true;
            this.ckbUnitM3.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckbUnitM3.Location = new System.Drawing.Point(340, 188);
            this.ckbUnitM3.Name = "ckbUnitM3";
            this.ckbUnitM3.Size = new System.Drawing.Size(75, 18);
            this.ckbUnitM3.TabIndex = 33;
            this.ckbUnitM3.Text = "ckbUnitM3";
            this.ckbUnitM3.UseVisualStyleBackColor = true;
            this.ckbUnitM3.CheckedChanged += new System.EventHandler(this.ckbUnit_CheckedChanged);
            // 
            // dtpBillingDate
            // 
            this.dtpBillingDate.CustomFormat = "dd.MM.--";
            this.dtpBillingDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpBillingDate.Location = new System.Drawing.Point(165, 316);
            this.dtpBillingDate.Name = "dtpBillingDate";
            this.dtpBillingDate.Size = new System.Drawing.Size(215, 20);
            this.dtpBillingDate.TabIndex = 35;
            // 
            // lblNameLength
            // 
            this.lblNameLength.AutoSize = true;
            this.lblNameLength.Location = new System.Drawing.Point(386, 85);
            this.lblNameLength.Name = "lblNameLength";
            this.lblNameLength.Size = new System.Drawing.Size(77, 14);
            this.lblNameLength.TabIndex = 36;
            this.lblNameLength.Text = "lblNameLength";
            // 
            // lblBusAddressRange
            // 
            this.lblBusAddressRange.AutoSize = true;
            this.lblBusAddressRange.Location = new System.Drawing.Point(234, 111);
            this.lblBusAddressRange.Name = "lblBusAddressRange";
            this.lblBusAddressRange.Size = new System.Drawing.Size(109, 14);
            this.lblBusAddressRange.TabIndex = 37;
            this.lblBusAddressRange.Text = "lblBusAddressRange";
            // 
            // lblPulseValueUnit
            // 
            this.lblPulseValueUnit.AutoSize = true;
            this.lblPulseValueUnit.Location = new System.Drawing.Point(386, 218);
            this.lblPulseValueUnit.Name = "lblPulseValueUnit";
            this.lblPulseValueUnit.Size = new System.Drawing.Size(89, 14);
            this.lblPulseValueUnit.TabIndex = 38;
            this.lblPulseValueUnit.Text = "lblPulseValueUnit";
            // 
            // lblMeterReadingUnit
            // 
            this.lblMeterReadingUnit.AutoSize = true;
            this.lblMeterReadingUnit.Location = new System.Drawing.Point(386, 241);
            this.lblMeterReadingUnit.Name = "lblMeterReadingUnit";
            this.lblMeterReadingUnit.Size = new System.Drawing.Size(101, 14);
            this.lblMeterReadingUnit.TabIndex = 39;
            this.lblMeterReadingUnit.Text = "lblMeterReadingUnit";
            // 
            // lblBillingDateUnit
            // 
            this.lblBillingDateUnit.AutoSize = true;
            this.lblBillingDateUnit.Location = new System.Drawing.Point(386, 345);
            this.lblBillingDateUnit.Name = "lblBillingDateUnit";
            this.lblBillingDateUnit.Size = new System.Drawing.Size(84, 14);
            this.lblBillingDateUnit.TabIndex = 40;
            this.lblBillingDateUnit.Text = "lblBillingDateUnit";
            // 
            // ckbSetPCSystemTime
            // 
            this.ckbSetPCSystemTime.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckbSetPCSystemTime.Location = new System.Drawing.Point(389, 292);
            this.ckbSetPCSystemTime.MaximumSize = new System.Drawing.Size(300, 200);
            this.ckbSetPCSystemTime.Name = "ckbSetPCSystemTime";
            this.ckbSetPCSystemTime.Size = new System.Drawing.Size(236, 50);
            this.ckbSetPCSystemTime.TabIndex = 41;
            this.ckbSetPCSystemTime.Text = "ckbSetPCSystemTime";
            this.ckbSetPCSystemTime.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ckbSetPCSystemTime.UseVisualStyleBackColor = true;
            // 
            // lblMeterReadingAdvice
            // 
            this.lblMeterReadingAdvice.AutoEllipsis = true;
            this.lblMeterReadingAdvice.Location = new System.Drawing.Point(438, 241);
            this.lblMeterReadingAdvice.Name = "lblMeterReadingAdvice";
            this.lblMeterReadingAdvice.Size = new System.Drawing.Size(187, 43);
            this.lblMeterReadingAdvice.TabIndex = 42;
            this.lblMeterReadingAdvice.Text = "lblMeterReadingAdvice";
            // 
            // btnReadOut
            // 
            this.btnReadOut.Location = new System.Drawing.Point(419, 474);
            this.btnReadOut.Name = "btnReadOut";
            this.btnReadOut.Size = new System.Drawing.Size(100, 23);
            this.btnReadOut.TabIndex = 43;
            this.btnReadOut.Text = "btnReadOut";
            this.btnReadOut.UseVisualStyleBackColor = true;
            this.btnReadOut.Click += new System.EventHandler(this.btnReadOut_Click);
            // 
            // btnParameterisation
            // 
            this.btnParameterisation.Location = new System.Drawing.Point(525, 474);
            this.btnParameterisation.Name = "btnParameterisation";
            this.btnParameterisation.Size = new System.Drawing.Size(100, 23);
            this.btnParameterisation.TabIndex = 44;
            this.btnParameterisation.Text = "btnParameterisation";
            this.btnParameterisation.UseVisualStyleBackColor = true;
            this.btnParameterisation.Click += new System.EventHandler(this.btnParameterisation_Click);
            // 
            // imlMenuImage
            // 
            this.imlMenuImage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlMenuImage.ImageStream")));
            this.imlMenuImage.TransparentColor = System.Drawing.Color.White;
            this.imlMenuImage.Images.SetKeyName(0, "export.bmp");
            // 
            // tosMenu
            // 
            this.tosMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbExport});
            this.tosMenu.Location = new System.Drawing.Point(0, 0);
            this.tosMenu.Name = "tosMenu";
            this.tosMenu.Size = new System.Drawing.Size(648, 32);
            this.tosMenu.TabIndex = 46;
            // 
            // tsbExport
            // 
            this.tsbExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbExport.Image = ((System.Drawing.Image)(resources.GetObject("tsbExport.Image")));
            this.tsbExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbExport.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbExport.Name = "tsbExport";
            this.tsbExport.Size = new System.Drawing.Size(29, 29);
            this.tsbExport.Click += new System.EventHandler(this.tsbExport_Click);
            // 
            // TalriliaIS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tosMenu);
            this.Controls.Add(this.btnParameterisation);
            this.Controls.Add(this.btnReadOut);
            this.Controls.Add(this.lblMeterReadingAdvice);
            this.Controls.Add(this.ckbSetPCSystemTime);
            this.Controls.Add(this.lblBillingDateUnit);
            this.Controls.Add(this.lblMeterReadingUnit);
            this.Controls.Add(this.lblPulseValueUnit);
            this.Controls.Add(this.lblBusAddressRange);
            this.Controls.Add(this.lblNameLength);
            this.Controls.Add(this.dtpBillingDate);
            this.Controls.Add(this.ckbUnitNone);
            this.Controls.Add(this.ckbUnitM3);
            this.Controls.Add(this.ckbUnitMJ);
            this.Controls.Add(this.ckbUnitKWH);
            this.Controls.Add(this.ckbDebounceNo);
            this.Controls.Add(this.ckbDebounceYes);
            this.Controls.Add(this.ckbLocNotSet);
            this.Controls.Add(this.ckbLocSet);
            this.Controls.Add(this.cmbMedium);
            this.Controls.Add(this.ckbBaud2400);
            this.Controls.Add(this.ckbBaud300);
            this.Controls.Add(this.tbxFirmwareVersion);
            this.Controls.Add(this.tbxMeterReadingBillingDate);
            this.Controls.Add(this.tbxDateTime);
            this.Controls.Add(this.tbxMeterReading);
            this.Controls.Add(this.tbxPulseValue);
            this.Controls.Add(this.tbxBusAddress);
            this.Controls.Add(this.tbxName);
            this.Controls.Add(this.tbxSerialNumber);
            this.Controls.Add(this.lblFirmwareVersion);
            this.Controls.Add(this.lblLocBit);
            this.Controls.Add(this.lblMeterReadingBillingDate);
            this.Controls.Add(this.lblBillingDate);
            this.Controls.Add(this.lblDateTime);
            this.Controls.Add(this.lblDebounceFilter);
            this.Controls.Add(this.lblMeterReading);
            this.Controls.Add(this.lblPulseValue);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblMedium);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.lblBaudRate);
            this.Controls.Add(this.lblBusAddress);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblAMBUSISConfig);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TalriliaIS";
            this.Size = new System.Drawing.Size(648, 523);
            this.tosMenu.ResumeLayout(false);
            this.tosMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
