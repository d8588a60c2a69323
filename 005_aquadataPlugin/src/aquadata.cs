/*
 * Implements a plugin user control that reads, shows, edits, writes and exports the parameters and
 * logger values of a metering device. The host calls Initialize with the connection settings,
 * which builds the localized captions and then runs a first read. Every device action creates a
 * fresh AquadataCommunicator from the same four connection fields. The result of the last read is
 * kept in one shared container, and display, export, write and button state all depend on it. Each
 * button handler disables the action buttons first and restores them in a finally block. Failures
 * go to the host's Error method with a numeric code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Resources;

using PluginInterface;

namespace aquadataPlugin
{
    /// <summary>
    /// Acts as both the plugin (IPlugin) and its own UI, since MainInterface returns this control
    /// instance.
    /// </summary>
    public class aquadata : UserControl, IPlugin
    {
        #region private members

        //Member which holds a reference to the PluginHost which is running this User-Control
        IPluginHost _iphHost;

        /// <summary>
        /// Passed unchanged to every AquadataCommunicator, together with the port, baud rate and
        /// timeout offset.
        /// </summary>
        int _intConnectionType;

        string _strCOMPort; // Beispiel "COMXX"
        int _intBaudrate; // e:z 9600, 19200, 38400, 56000, 57600, 115200
        /// <summary>
        /// Also passed to the communicator; this control does not interpret it.
        /// </summary>
        int _intTimeoutOffset; // time out offset for communication tasks
        /// <summary>
        /// Primary and secondary addresses used by readDeviceParameters. They are set in Initialize
        /// and replaced by the new values after a successful write, so later reads reach the device
        /// at its new address.
        /// </summary>
        int _intPrimaryAddress;
        int _intSecondaryAddress;
        string _strManufacturer;
        string _strVersionByte;

        /// <summary>
        /// Result of the last successful read, or null before the first one. It feeds
        /// displayDeviceData, the export and updateDeviceDataFromGui, and its lock bit drives
        /// setGuiReady.
        /// </summary>
        AquadataContainer _aquadataDeviceParameters;

        #endregion

        #region designer members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnReadParameters;
        private MELVARA.Controls.ValidatingTextbox txtMbusPrimary;
        private System.Windows.Forms.GroupBox gbxWritableParameters;
        private System.Windows.Forms.GroupBox gbxStatusParameters;
        private System.Windows.Forms.Label lblMbusTitle;
        private System.Windows.Forms.Label lblMbusSecondary;
        private System.Windows.Forms.Label lblMbusPrimary;
        private System.Windows.Forms.DateTimePicker dtpNextDueDay;
        private System.Windows.Forms.Label lblNextDueDay;
        private System.Windows.Forms.Label lblOutputImpuls;
        private System.Windows.Forms.Label lblTitleOutputSettings;
        private System.Windows.Forms.Label lblDueDaySettings;
        private MELVARA.Controls.ValidatingTextbox txtOutputImpulse;
        private System.Windows.Forms.Label lblMeterIndex;
        private System.Windows.Forms.Label lblTitleGeneralSettings;
        private MELVARA.Controls.ValidatingTextbox txtMeterIndex;
        private System.Windows.Forms.ComboBox cboMedium;
        private System.Windows.Forms.Label lblMedium;
        private System.Windows.Forms.Button btnWriteParameters;
        private System.Windows.Forms.Label lblTitleDeviceStatus;
        private System.Windows.Forms.TextBox txtFabricationNumber;
        private System.Windows.Forms.TextBox txtMbusVersion;
        private System.Windows.Forms.TextBox txtMbusManufacturer;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblMbusVersion;
        private System.Windows.Forms.Label lblMbusManufacturer;
        private System.Windows.Forms.Label lblLastDueDay;
        private System.Windows.Forms.Label lblDueDayStatus;
        private System.Windows.Forms.TextBox txtMbusAccessCounter;
        private System.Windows.Forms.Label lblMbusAccessCounter;
        private System.Windows.Forms.TextBox txtLastDueDay;
        private System.Windows.Forms.Label lblLastDueDayValue;
        private System.Windows.Forms.TextBox txtLastDueDayValue;
        private System.Windows.Forms.Label lblStatusByte;
        private System.Windows.Forms.Label lblTitleErrorStatus;
        private System.Windows.Forms.TextBox txtStatusByte;
        private MELVARA.Controls.ValidatingTextbox txtMbusSecondary;
        private System.Windows.Forms.Label lblDeviceTime;
        private System.Windows.Forms.GroupBox gbxDeviceTime;
        private System.Windows.Forms.Label lblDeviationSystemTime;
        private System.Windows.Forms.TextBox txtDeviceTimeDeviation;
        private System.Windows.Forms.Button btnParametrizeSystemtime;
        private System.Windows.Forms.Label lblStatusManipulation;
        private System.Windows.Forms.Label lblStatusCommunicationError;
        private System.Windows.Forms.Label lblStatusInfoFlashError;
        private System.Windows.Forms.Label lblStatusDeviceError;
        private System.Windows.Forms.Label lblStatusBattery;
        private System.Windows.Forms.PictureBox pcbStatusBattery;
        private System.Windows.Forms.PictureBox pcbStatusInfoFlashError;
        private System.Windows.Forms.PictureBox pcbStatusManipulation;
        private System.Windows.Forms.PictureBox pcbStatusCommunicationError;
        private System.Windows.Forms.PictureBox pcbStatusDeviceError;
        private System.Windows.Forms.Label lblWriteProtection;
        private System.Windows.Forms.PictureBox pcbWriteProtection;
        private System.Windows.Forms.BindingSource bindingMediumList;
        private System.Windows.Forms.Button btnSetProtection;
        private System.Windows.Forms.TextBox txtDeviceTime;
        private System.Windows.Forms.ToolTip totAquadata;
        private System.Windows.Forms.ListView lsvVorwerte;
        private System.Windows.Forms.ColumnHeader colTimestamp;
        private System.Windows.Forms.ColumnHeader colValue;
        private System.Windows.Forms.ColumnHeader colUnit;
        private System.Windows.Forms.ColumnHeader colIndex;
        private System.Windows.Forms.Button btnExportParameterInformation;
        private System.Windows.Forms.SaveFileDialog saveExportFileDialog;

        #endregion

        #region constructor and events

        /// <summary>
        /// Only builds the designer controls. Connection data and the first device read arrive
        /// later through Initialize.
        /// </summary>
        public aquadata()
        {	//This call is required by the Windows.Forms Designer. (DO NOT MODIFY START)
            InitializeComponent();
            //This call is required by the Windows.Forms Designer. (DO NOT MODIFY STOP)
        }

        #region Button

        /// <summary>
        /// Reads the device and refreshes every field. Error code 2 marks a failed read or display,
        /// and the buttons come back in finally either way.
        /// </summary>
        private void btnReadParameters_Click(object sender, EventArgs e)
        {
            setGuiBusy();
            try
            {
                readDeviceParameters();
                displayDeviceData();
            }
            catch (Exception ex)
            {
                // This needs Host to be set already; with a null host this line itself would throw
                // inside the catch.
                _iphHost.Error(2, ex.ToString(), this);
            }
            finally
            {
                setGuiReady();
            }
        }

        /// <summary>
        /// Writes the PC's standard time to the device, then reads everything back so the shown
        /// deviation reflects the new device clock.
        /// </summary>
        private void btnParametrizeSystemtime_Click(object sender, EventArgs e)
        {
            try
            {
                setGuiBusy();

                AquadataCommunicator communicator = new AquadataCommunicator(_strCOMPort, _intBaudrate, _intConnectionType, _intTimeoutOffset);
                // Uses the container from the last read, so a read must have succeeded before this
                // button is used.
                communicator.writeSystemStandardTimeToDevice(_aquadataDeviceParameters);
                // The re-read takes its addresses from the container, not from
                // _intPrimaryAddress/_intSecondaryAddress, so it targets the device that was last
                // read.
                _aquadataDeviceParameters = communicator.readParameters(_aquadataDeviceParameters.MBusAdresse, _aquadataDeviceParameters.MbusSekundaeradresse);
                this.displayDeviceData();
            }
            catch (Exception ex)
            {
                _iphHost.Error(5, ex.ToString(), this);
            }
            finally
            {
                setGuiReady();
            }
        }

        /// <summary>
        /// Writes a tab-separated, human-readable report of the last read parameters to a file the
        /// user picks. Cancelling the dialog writes nothing. With no prior read the container is
        /// null, the first access throws, and the error is reported with code 4.
        /// </summary>
        private void btnExportParameterInformation_Click(object sender, EventArgs e)
        {
            setGuiBusy();
            StreamWriter writer = null;

            try
            {
                // The dialog is modal, so the buttons stay disabled until the user closes it.
                DialogResult dialogResult = this.saveExportFileDialog.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    ResourceFormatter rm = ResourceFormatter.CreateInstance();

                    // File.Create truncates an existing file of the same name.
                    FileStream fileStream = File.Create(this.saveExportFileDialog.FileName);
                    // Encoding.Unicode writes UTF-16 little-endian text. Closing this writer in
                    // finally also closes fileStream.
                    writer = new StreamWriter(fileStream, System.Text.Encoding.Unicode);

                    // Titelzeile
                    writer.WriteLine(
                        String.Format("{0}\t{1}: aquadata\t{2:g}"
                        , rm.getString("Exporttitel")
                        , rm.getString("Zähler")
                        , _aquadataDeviceParameters.SystemWinterzeit // We export the signature at the current system's time
                        ));
                    writer.WriteLine("--------------------------------------------------------------------------");
                    // Geräteinformation
                    writer.WriteLine(String.Format("{0}", rm.getString("Geräteeigenschaften")));
                    // Each detail line has the form tab, localized label left-aligned and padded
                    // to 30 characters, tab, value.
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Seriennummer"), _aquadataDeviceParameters.FabricationNumber));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Herstellerkennung"), _aquadataDeviceParameters.MbusManufacturer));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Version"), _aquadataDeviceParameters.MbusVersion));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("AnzahlZugriffe"), _aquadataDeviceParameters.MbusAccessByte));
                    writer.WriteLine();
                    // Geräteeigenschaften
                    writer.WriteLine(String.Format("{0}", rm.getString("Loggerstatus")));
                    // The {1:d} format prints only the short date of the last due day, in the
                    // current culture.
                    writer.WriteLine(String.Format("\t{0,-30}\t{1:d}", rm.getString("LetzterStichtag"), _aquadataDeviceParameters.StichtagLetzter ));
                    // The meter reading at the last due day, with the unit m3 added as literal
                    // text.
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}\t{2}", rm.getString("Zählerstand"), _aquadataDeviceParameters.ZaehlerstandM3Stichtag, "m3"));
                    writer.WriteLine();
                    // Fehler
                    writer.WriteLine("{0}","" + rm.getString("Fehlerstatus"));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Statusbyte"), _aquadataDeviceParameters.Statusbyte));
                    // Each flag becomes the localized "yes" or "no" word. The six flags match the
                    // six checkbox images in displayDeviceData.
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Manipulation"), (_aquadataDeviceParameters.Manipulation ? rm.getString("Ja") : rm.getString("Nein"))));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("InfoFlashFehler"), (_aquadataDeviceParameters.InfoFlashFehler ? rm.getString("Ja") : rm.getString("Nein"))));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Kommunikationsfehler"), (_aquadataDeviceParameters.Kommunikationsfehler ? rm.getString("Ja") : rm.getString("Nein"))));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Gerätefehler"), (_aquadataDeviceParameters.Gerätefehler ? rm.getString("Ja") : rm.getString("Nein"))));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Batterie"), (_aquadataDeviceParameters.BatterieLow ? rm.getString("Ja") : rm.getString("Nein"))));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Schreibschutz"), (_aquadataDeviceParameters.Sperrbit ? rm.getString("Ja") : rm.getString("Nein"))));
                    writer.WriteLine();
                    // MBus Parameter
                    writer.WriteLine("{0}","" + rm.getString("MBusParameter"));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Primäradresse"), _aquadataDeviceParameters.MBusAdresse));
                    // Zero-padded to eight digits. For example, 1234 is written as 00001234,
                    // matching the secondary address text box.
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Sekundäradresse"), _aquadataDeviceParameters.MbusSekundaeradresse.ToString("00000000")));
                    // Taken from the combo box text, not from the container. A medium picked in
                    // the GUI but not yet written shows up here as the chosen entry.
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("Medium"), this.cboMedium.Text));
                    writer.WriteLine();
                    // Logger und Geräteeinstellung
                    writer.WriteLine("{0}", "" + rm.getString("Loggereinstellungen"));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1:d}", rm.getString("NächsterStichtag"), _aquadataDeviceParameters.StichtagNächster));
                    writer.WriteLine();
                    // Ausgänge
                    writer.WriteLine("{0}", rm.getString("Ausgänge"));
                    // Unit text is built from two resource strings, giving for example "10
                    // <liter>/<pulse>" in the current language.
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}\t{2}/{3}", rm.getString("Impulswertigkeit"), _aquadataDeviceParameters.Impulswert, rm.getString("EinheitLiter"), rm.getString("EinheitPuls")));
                    writer.WriteLine();
                    // Geräteeinstellungen
                    writer.WriteLine("{0}", rm.getString("Geräteeinstellungen"));
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}\t{2}", rm.getString("Zählerstand"), _aquadataDeviceParameters.ZaehlerstandM3, "m3"));
                    writer.WriteLine();
                    // Geräteuhr
                    writer.WriteLine("{0}",rm.getString("Gerätezeit"));
                    // The {1:g} format prints the device clock as short date plus short time.
                    writer.WriteLine(String.Format("\t{0,-30}\t{1:g}", rm.getString("Gerätezeit"), _aquadataDeviceParameters.DatumUhrzeit));
                    // Deviation is system standard time minus device time in whole minutes,
                    // rounded by the "0" format. For example, 10:30:00 against 10:27:40 gives
                    // 2.33, written as "2". A positive value means the device clock is behind.
                    writer.WriteLine(String.Format("\t{0,-30}\t{1}", rm.getString("AbweichungSystemzeit"), String.Format("{0}\t{1}", (_aquadataDeviceParameters.SystemWinterzeit.Subtract(_aquadataDeviceParameters.DatumUhrzeit)).TotalMinutes.ToString("0"), rm.getString("EinheitMinuten")) ));
                    writer.WriteLine();
                    // Logger Werte
                    writer.WriteLine("{0}", rm.getString("Loggerwerte"));
                    writer.WriteLine(String.Format("\t{0,2}\t{1,17}\t{2,9}\t{3}", rm.getString("Index"), rm.getString("Zeitstempel"), rm.getString("Wert"), rm.getString("Einheit")));
                    writer.WriteLine("--------------------------------------------------------------------------");

                    // Keyed by negative ticks, so the dictionary's ascending order lists the
                    // newest timestamp first. For example, a Feb 28 entry sorts before a Jan 31
                    // entry.
                    SortedDictionary<long, string> loggerStringSortedDictionary = new SortedDictionary<long, string>();
                    // Logger positions 0 and 1 are skipped. Position 2 is labelled index 1, so the
                    // printed index is the array position minus one and keeps that value after
                    // sorting.
                    for (int index = 2; index < _aquadataDeviceParameters.Logger.Length; index++)
                    {
                        // Add throws ArgumentException if two logger entries share the same
                        // TimePoint. The whole export then ends in the catch with code 4.
                        loggerStringSortedDictionary.Add(-_aquadataDeviceParameters.Logger[index].TimePoint.Ticks
                            , string.Format("\t{0,2}\t{1,17:d}\t{2,9}\t{3}"
                                , index-1
                                , _aquadataDeviceParameters.Logger[index].TimePoint
                                , _aquadataDeviceParameters.Logger[index].VolumeM3.ToString("#0.000")
                                , "m3"
                            )
                        );
                    }
                    // Values come out in key order, so the newest line comes first.
                    foreach (string value in loggerStringSortedDictionary.Values)
                    {
                        writer.WriteLine(value);
                    }

                    writer.WriteLine("==========================================================================");
                }
            }
            catch (Exception ex)
            {
                _iphHost.Error(4, ex.ToString(), this);
            }
            finally
            {
                // writer is still null when the dialog was cancelled or File.Create failed.
                if (writer != null)
                {
                    writer.Close();
                }
                setGuiReady();
            }
        }

        /// <summary>
        /// Writes the edited values, then reads back and redisplays so the GUI shows what the
        /// device actually holds. Error code 3 covers any of the three steps.
        /// </summary>
        private void btnWriteParameters_Click(object sender, EventArgs e)
        {
            setGuiBusy();
            try
            {
                // If this throws, the read and display are skipped and the previous values stay on
                // screen.
                writeDeviceParameters();
                // This read uses the addresses just stored by writeDeviceParameters, so it reaches
                // the device even if its address changed.
                readDeviceParameters();
                displayDeviceData();
            }
            catch (Exception ex)
            {
                _iphHost.Error(3, ex.ToString(), this);
            }
            finally
            {
                setGuiReady();
            }
        }

        /// <summary>
        /// Disables every action button before device I/O. The handlers run on the UI thread and
        /// block, so this plus the wait cursor are the only busy signal.
        /// </summary>
        private void setGuiBusy()
        {
            this.Cursor = Cursors.WaitCursor;

            this.btnParametrizeSystemtime.Enabled = false;
            this.btnWriteParameters.Enabled = false;
            this.btnReadParameters.Enabled = false;
            this.btnExportParameterInformation.Enabled = false;
        }
        /// <summary>
        /// Runs in every finally block, so the buttons come back even after a failed action.
        /// btnParametrizeSystemtime stays disabled while the last read showed the lock bit set.
        /// </summary>
        private void setGuiReady()
        {
            this.Cursor = Cursors.Default;
            
            // A null container means nothing has been read yet, and then the button is enabled.
            this.btnParametrizeSystemtime.Enabled = _aquadataDeviceParameters == null || !_aquadataDeviceParameters.Sperrbit;
            this.btnWriteParameters.Enabled = true;
            this.btnReadParameters.Enabled = true;
            this.btnExportParameterInformation.Enabled = true;
        }

        /// <summary>
        /// Sets the device lock bit from the last read container. Unlike the other buttons it
        /// neither disables the GUI nor re-reads, so the lock checkbox updates only after the next
        /// read. Failures use code 6.
        /// </summary>
        private void btnSetProtection_Click(object sender, EventArgs e)
        {
            try{
                AquadataCommunicator communication = new AquadataCommunicator(_strCOMPort, _intBaudrate, _intConnectionType, _intTimeoutOffset);
                communication.writeLockBit(_aquadataDeviceParameters);
            }
            catch (Exception ex)
            {
                _iphHost.Error(6, ex.ToString(), this);
            }
        }

        #endregion

        #region communication with device

        private void readDeviceParameters()
        {
            try
            {
                AquadataCommunicator communicator = new AquadataCommunicator(_strCOMPort, _intBaudrate, _intConnectionType, _intTimeoutOffset);
                // The field is replaced only after readParameters returns, so a failed read leaves
                // the previous container and display unchanged.
                _aquadataDeviceParameters = communicator.readParameters(_intPrimaryAddress, _intSecondaryAddress);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the new parameter set from the GUI, sends it to the device together with the
        /// current set, then adopts the new addresses and tells the host that the meter identity
        /// changed.
        /// </summary>
        private void writeDeviceParameters()
        {
            try
            {
                // Snapshot of the pre-write state, taken before anything changes, for the old half
                // of the MeterChanged call.
                AquadataContainer oldParameters = new AquadataContainer(_aquadataDeviceParameters);

                // Throws FormatException or ArgumentNullException when a field is empty or
                // unparsable, in which case nothing is sent to the device.
                AquadataContainer newParameters = this.updateDeviceDataFromGui();

                AquadataCommunicator communicator = new AquadataCommunicator(_strCOMPort, _intBaudrate, _intConnectionType, _intTimeoutOffset);
                // First argument holds the target values and the second holds the values last read
                // from the device.
                communicator.writeParameter(newParameters, _aquadataDeviceParameters); // Write new parameters
                // Updated only after writeParameter returns without an exception, so a failed
                // write keeps the old addresses for the next read.
                _intPrimaryAddress = newParameters.MBusAdresse;
                _intSecondaryAddress = newParameters.MbusSekundaeradresse;
                // Gives the host the old and new primary address, secondary address, manufacturer
                // and version so it can update its own record of this meter.
                _iphHost.MeterChanged(oldParameters.MBusAdresse, oldParameters.MbusSekundaeradresse, oldParameters.MbusManufacturer, oldParameters.MbusVersion, newParameters.MBusAdresse, newParameters.MbusSekundaeradresse, newParameters.MbusManufacturer, newParameters.MbusVersion);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Gui Handlings

        /// <summary>
        /// Copies the last read container into every status field, editable field, the device-time
        /// box and the logger list. It does nothing while no read has succeeded.
        /// </summary>
        private void displayDeviceData()
        {
            if (_aquadataDeviceParameters != null)
            {
                ResourceFormatter rm = ResourceFormatter.CreateInstance();

                // update all read parameters on display
                this.txtFabricationNumber.Text = _aquadataDeviceParameters.FabricationNumber.ToString();
                this.txtMbusManufacturer.Text = _aquadataDeviceParameters.MbusManufacturer.ToString();
                this.txtMbusVersion.Text = _aquadataDeviceParameters.MbusVersion.ToString();
                this.txtMbusAccessCounter.Text = _aquadataDeviceParameters.MbusAccessByte.ToString();
                this.txtLastDueDay.Text = _aquadataDeviceParameters.StichtagLetzter.ToString("d");
                this.txtLastDueDayValue.Text = _aquadataDeviceParameters.ZaehlerstandM3Stichtag.ToString();
                // Shows the status byte as 8 binary digits, most significant bit first, by
                // left-padding with zeros. For example, 5 gives "101", which becomes "00000101".
                // The value must fit in 8 bits, or the Substring length turns negative and throws.
                this.txtStatusByte.Text = "00000000".Substring(0, 8 - Convert.ToString(_aquadataDeviceParameters.Statusbyte, 2).Length) + Convert.ToString(_aquadataDeviceParameters.Statusbyte, 2);

                // Each flag swaps between the checked and unchecked grey checkbox image. The
                // mouse-over handlers below link these images to single characters of the status
                // byte text.
                if (_aquadataDeviceParameters.Manipulation) { this.pcbStatusManipulation.Image = Properties.Resources.grey_checkbox_checked; }
                else { this.pcbStatusManipulation.Image = Properties.Resources.grey_checkbox_unchecked; }

                if (_aquadataDeviceParameters.InfoFlashFehler) { this.pcbStatusInfoFlashError.Image = Properties.Resources.grey_checkbox_checked; }
                else { this.pcbStatusInfoFlashError.Image = Properties.Resources.grey_checkbox_unchecked; }

                if (_aquadataDeviceParameters.Kommunikationsfehler) { this.pcbStatusCommunicationError.Image = Properties.Resources.grey_checkbox_checked; }
                else { this.pcbStatusCommunicationError.Image = Properties.Resources.grey_checkbox_unchecked; }

                if (_aquadataDeviceParameters.Gerätefehler) { this.pcbStatusDeviceError.Image = Properties.Resources.grey_checkbox_checked; }
                else { this.pcbStatusDeviceError.Image = Properties.Resources.grey_checkbox_unchecked; }

                if (_aquadataDeviceParameters.BatterieLow) { this.pcbStatusBattery.Image = Properties.Resources.grey_checkbox_checked; }
                else { this.pcbStatusBattery.Image = Properties.Resources.grey_checkbox_unchecked; }

                if (_aquadataDeviceParameters.Sperrbit) { this.pcbWriteProtection.Image = Properties.Resources.grey_checkbox_checked; }
                else { this.pcbWriteProtection.Image = Properties.Resources.grey_checkbox_unchecked; }

                this.txtMbusPrimary.Text = _aquadataDeviceParameters.MBusAdresse.ToString();
                // Padded to eight digits, so it parses back to the same number in
                // updateDeviceDataFromGui.
                this.txtMbusSecondary.Text = _aquadataDeviceParameters.MbusSekundaeradresse.ToString("00000000");

                DateTimeFormatInfo mDateFormat = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;
                // Restores a visible date format, because updateCultureDependendElements blanks
                // the picker with a space as its custom format.
                this.dtpNextDueDay.CustomFormat = mDateFormat.ShortDatePattern;
                this.dtpNextDueDay.Value = _aquadataDeviceParameters.StichtagNächster;
                this.txtOutputImpulse.Text = _aquadataDeviceParameters.Impulswert.ToString();
                this.txtMeterIndex.Text = _aquadataDeviceParameters.ZaehlerstandM3.ToString();
                // Formatted as two digits so 6 becomes "06" and matches the Value strings "06",
                // "07" and "22" in bindingMediumList.
                this.cboMedium.SelectedValue = _aquadataDeviceParameters.MbusMedium.ToString("00");

                this.txtDeviceTime.Text = _aquadataDeviceParameters.DatumUhrzeit.ToString("g");
                // Uses the same minute calculation as the export, with the localized minutes unit
                // appended after a space.
                this.txtDeviceTimeDeviation.Text = String.Format("{0} {1}"
                    , _aquadataDeviceParameters.SystemWinterzeit.Subtract(_aquadataDeviceParameters.DatumUhrzeit).TotalMinutes.ToString("0")
                    , rm.getString("EinheitMinuten"));


                // A set lock bit makes due day, impulse value and meter reading read-only, and
                // also blocks setting the time. The addresses and medium stay editable.
                if (_aquadataDeviceParameters.Sperrbit)
                {
                    this.dtpNextDueDay.Enabled = false;
                    this.txtOutputImpulse.Enabled = false;
                    this.txtMeterIndex.Enabled = false;
                    this.btnParametrizeSystemtime.Enabled = false;
                }
                else
                {
                    this.dtpNextDueDay.Enabled = true;
                    this.txtOutputImpulse.Enabled = true;
                    this.txtMeterIndex.Enabled = true;
                    this.btnParametrizeSystemtime.Enabled = true;
                }


                // The list is cleared first, so repeated reads and culture changes rebuild it
                // without duplicates.
                lsvVorwerte.Items.Clear();

                // Same newest-first ordering by negative ticks as in the export. Two entries with
                // equal timestamps make Add throw, and the list stays empty.
                SortedDictionary<long, ListViewItem> loggerValues = new SortedDictionary<long, ListViewItem>();
                for (int index = 2; index < _aquadataDeviceParameters.Logger.Length; index++)
                {
                    NumberFormatInfo nfi = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat;
                    nfi.NumberDecimalDigits = 3;

                    // Columns are index (array position minus one), short date, volume with three
                    // decimals, and the unit "m3", in that order to match colIndex, colTimestamp,
                    // colValue and colUnit.
                    loggerValues.Add(
                        -_aquadataDeviceParameters.Logger[index].TimePoint.Ticks
                        , new ListViewItem(new string[] {
                                (index -1).ToString(),
                                _aquadataDeviceParameters.Logger[index].TimePoint.ToShortDateString(),
                                _aquadataDeviceParameters.Logger[index].VolumeM3.ToString("#0.000"),
                                "m3"
                    }));
                }
                foreach (ListViewItem item in loggerValues.Values)
                {
                    lsvVorwerte.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns a new container built from the last read one, with the six editable fields
        /// overwritten from the GUI. Fields that are not editable keep their read values.
        /// </summary>
        private AquadataContainer updateDeviceDataFromGui()
        {
            AquadataContainer deviceData = new AquadataContainer(this._aquadataDeviceParameters);

            // Int32.Parse throws on empty or non-numeric text. The validating text boxes limit
            // input to digits and ranges 0–250 and 0–99999999.
            deviceData.MBusAdresse = Int32.Parse(txtMbusPrimary.Text);
            deviceData.MbusSekundaeradresse = Int32.Parse(this.txtMbusSecondary.Text);

            deviceData.StichtagNächster = this.dtpNextDueDay.Value;
            deviceData.Impulswert = Int32.Parse(this.txtOutputImpulse.Text);
            // Parsed with the current culture, so the decimal separator typed must match it. The
            // text box allows up to 5 integer digits and 3 decimal digits.
            deviceData.ZaehlerstandM3 = Double.Parse(this.txtMeterIndex.Text);
            // SelectedValue is the Value string of the chosen NameValuePair, such as "22", which
            // parses to 22. With no selection it is null and the parse throws.
            deviceData.MbusMedium = Int32.Parse( (String) this.cboMedium.SelectedValue );

            return deviceData;
        }

        #endregion

        #region  MouseMove Icons

        /// <summary>
        /// Clears the selection and moves focus back to the image, which ends the highlight of the
        /// status bit.
        /// </summary>
        void pcbStatusManipulation_MouseLeave(object sender, EventArgs e)
        {
            this.txtStatusByte.Select(0, 0);
            this.pcbStatusManipulation.Focus();
        }
        /// <summary>
        /// Focuses the read-only status byte box and selects one character. Manipulation selects
        /// position 1, and the handlers below select positions 2 to 5 for the info flash,
        /// communication, device and battery flags.
        /// </summary>
        void pcbStatusManipulation_MouseEnter(object sender, EventArgs e)
        {
            this.txtStatusByte.Focus();
            this.txtStatusByte.Select(1, 1);
        }

        void pcbStatusInfoFlashError_MouseLeave(object sender, EventArgs e)
        {
            this.txtStatusByte.Select(0, 0);
            this.pcbStatusInfoFlashError.Focus();
        }
        void pcbStatusInfoFlashError_MouseEnter(object sender, EventArgs e)
        {
            this.txtStatusByte.Focus();
            this.txtStatusByte.Select(2, 1);
        }

        void pcbStatusCommunicationError_MouseLeave(object sender, EventArgs e)
        {
            this.txtStatusByte.Select(0, 0);
            this.pcbStatusCommunicationError.Focus();
        }
        void pcbStatusCommunicationError_MouseEnter(object sender, EventArgs e)
        {
            this.txtStatusByte.Focus();
            this.txtStatusByte.Select(3, 1);
        }

        void pcbStatusDeviceError_MouseLeave(object sender, EventArgs e)
        {
            this.txtStatusByte.Select(0, 0);
            this.pcbStatusDeviceError.Focus();
        }
        void pcbStatusDeviceError_MouseEnter(object sender, EventArgs e)
        {
            this.txtStatusByte.Focus();
            this.txtStatusByte.Select(4, 1);
        }

        void pcbStatusBattery_MouseLeave(object sender, EventArgs e)
        {
            this.txtStatusByte.Select(0, 0);
            this.pcbStatusBattery.Focus();
        }
        void pcbStatusBattery_MouseEnter(object sender, EventArgs e)
        {
            this.txtStatusByte.Focus();
            this.txtStatusByte.Select(5, 1);
        }

        #endregion

        #endregion

        #region implement of IPlugins

        /// <summary>
        /// Host entry point. It stores the connection settings, localizes the UI, shows the control
        /// and performs the first read. Host must be set before this call because the catch reports
        /// through it with code 1.
        /// </summary>
        public void Initialize(int intConnectionCategory,int intConnectionType, string strDeviceName,
            int intBaudRate, int intTimeoutOffset, int intPrimaryAddress, int intSecondaryAddress, string strVersionByte, string strManufacturer)
        {
            _intConnectionType = intConnectionType;
            _strCOMPort = strDeviceName;
            _intBaudrate = intBaudRate;
            _intTimeoutOffset = intTimeoutOffset;
            _intPrimaryAddress = intPrimaryAddress;
            _intSecondaryAddress = intSecondaryAddress;
            _strManufacturer = strManufacturer;
            _strVersionByte = strVersionByte;

            try
            {
                // Buttons are disabled before anything else, so the user cannot start an action
                // during the first read.
                this.setGuiBusy();

                this.updateCultureDependendElements();

                // Show and DoEvents let the control paint its captions before the blocking serial
                // read starts.
                this.Show();
                System.Windows.Forms.Application.DoEvents();

                this.readDeviceParameters();
                this.displayDeviceData();
            }
            catch (Exception ex)
            {
                _iphHost.Error(1, ex.ToString(), this);
            }
            finally
            {
                this.setGuiReady();
            }
        }

        /// <summary>
        /// The host assigns itself here. Every error path and the MeterChanged notification go
        /// through this reference.
        /// </summary>
        public IPluginHost Host
        {
            get { return _iphHost; }
            set { _iphHost = value; }
        }

        public UserControl MainInterface
        {
            get { return this; }
        }

        /// <summary>
        /// Connection handling is per action, since each button creates its own communicator, so
        /// these IPlugin members have no body.
        /// </summary>
        public void connect()
        {
        }
        public void disconnect()
        {
        }

        #endregion

        /// <summary>
        /// Sets every caption, tooltip, column header and medium entry from the current culture's
        /// resources. It also blanks the due-day picker until displayDeviceData sets a date format
        /// again.
        /// </summary>
        private void updateCultureDependendElements()
        {
            ResourceFormatter rm = ResourceFormatter.CreateInstance();

            this.lblDeviceTime.Text = String.Format("{0} Aquadata", rm.getString("Gerätezeit")); 
            this.lblDeviationSystemTime.Text = String.Format(rm.getString("AbweichungSystemzeit"));
            this.lblMbusAccessCounter.Text = String.Format(rm.getString("AnzahlZugriffe"));
            this.lblTitleOutputSettings.Text = String.Format(rm.getString("Ausgänge"));
            this.lblStatusBattery.Text = String.Format(rm.getString("Batterie"));
            this.lblTitleErrorStatus.Text = String.Format(rm.getString("Fehlerstatus"));
            this.lblTitleDeviceStatus.Text = String.Format(rm.getString("Geräteeigenschaften"));
            this.lblTitleGeneralSettings.Text = String.Format(rm.getString("Geräteeinstellungen"));
            this.lblStatusDeviceError.Text = String.Format(rm.getString("Gerätefehler"));
            this.gbxDeviceTime.Text = String.Format(rm.getString("Gerätezeit"));
            this.lblDeviceTime.Text = String.Format(rm.getString("Gerätezeit"));
            this.lblMbusManufacturer.Text = String.Format(rm.getString("Herstellerkennung"));
            this.lblOutputImpuls.Text = String.Format(rm.getString("Impulswertigkeit"));
            this.lblStatusInfoFlashError.Text = String.Format(rm.getString("InfoFlashFehler"));
            this.lblStatusCommunicationError.Text = String.Format(rm.getString("Kommunikationsfehler"));
            this.lblLastDueDay.Text = String.Format(rm.getString("LetzterStichtag"));
            this.lblDueDaySettings.Text = String.Format(rm.getString("Loggereinstellungen"));
            this.lblDueDayStatus.Text = String.Format(rm.getString("Loggerstatus"));
            this.lblStatusManipulation.Text = String.Format(rm.getString("Manipulation"));
            this.lblMbusTitle.Text = String.Format(rm.getString("MBusParameter"));
            this.lblMedium.Text = String.Format(rm.getString("Medium"));
            this.lblNextDueDay.Text = String.Format(rm.getString("NächsterStichtag"));
            this.gbxWritableParameters.Text = String.Format(rm.getString("Parameter"));
            this.btnReadParameters.Text = String.Format(rm.getString("ParametrierungAuslesen"));
            this.btnWriteParameters.Text = String.Format(rm.getString("ParametrierungSchreiben"));
            this.lblMbusPrimary.Text = String.Format(rm.getString("Primäradresse"));
            this.lblWriteProtection.Text = String.Format(rm.getString("Schreibschutz"));
            this.btnSetProtection.Text = String.Format(rm.getString("SchreibschutzSetzen"));
            this.lblMbusSecondary.Text = String.Format(rm.getString("Sekundäradresse"));
            this.lblSerialNumber.Text = String.Format(rm.getString("Seriennummer"));
            this.gbxStatusParameters.Text = String.Format(rm.getString("Status"));           
            this.lblStatusByte.Text = String.Format(rm.getString("Statusbyte"));
            this.btnParametrizeSystemtime.Text = String.Format(rm.getString("SystemzeitParametrieren"));
            this.btnExportParameterInformation.Text = String.Format(rm.getString("ParametrierungExportieren"));

            this.lblMbusVersion.Text = String.Format(rm.getString("Version"));
            this.lblLastDueDayValue.Text = String.Format(rm.getString("Zählerstand"));
            
            // The unit is appended as literal text, giving for example "<meter reading> [m3]".
            this.lblMeterIndex.Text = String.Format("{0} [{1}]" , rm.getString("Zählerstand"), "m3");

            {
                // ToolTip
                this.totAquadata.SetToolTip(this.txtMbusPrimary, String.Format(rm.getString("PrimäradresseTooltip")));
                this.totAquadata.SetToolTip(this.lblMbusPrimary, String.Format(rm.getString("PrimäradresseTooltip")));
                this.totAquadata.SetToolTip(this.txtDeviceTimeDeviation, String.Format(rm.getString("AbweichungSystemzeitTooltip")));
                this.totAquadata.SetToolTip(this.txtDeviceTime, String.Format(rm.getString("GerätezeitTooltip")));
                this.totAquadata.SetToolTip(this.lblMbusManufacturer, String.Format(rm.getString("HerstellerkennungTooltip")));
                this.totAquadata.SetToolTip(this.txtMbusManufacturer, String.Format(rm.getString("HerstellerkennungTooltip")));
                this.totAquadata.SetToolTip(this.lblOutputImpuls, String.Format(rm.getString("ImpulswertigkeitTooltip")));
                this.totAquadata.SetToolTip(this.txtOutputImpulse, String.Format(rm.getString("ImpulswertigkeitTooltip")));
                this.totAquadata.SetToolTip(this.lblMedium, String.Format(rm.getString("MediumTooltip")));
                this.totAquadata.SetToolTip(this.cboMedium, String.Format(rm.getString("MediumTooltip")));
                this.totAquadata.SetToolTip(this.lblNextDueDay, String.Format(rm.getString("NächsterStichtagTooltip")));
                this.totAquadata.SetToolTip(this.dtpNextDueDay, String.Format(rm.getString("NächsterStichtagTooltip")));
                this.totAquadata.SetToolTip(this.btnWriteParameters, String.Format(rm.getString("ParametrierungSchreibenTooltip")));
                this.totAquadata.SetToolTip(this.lblMbusSecondary, String.Format(rm.getString("SekundäradresseTooltip")));
                this.totAquadata.SetToolTip(this.txtMbusSecondary, String.Format(rm.getString("SekundäradresseTooltip")));
                this.totAquadata.SetToolTip(this.lblSerialNumber, String.Format(rm.getString("SeriennummerTooltip")));
                this.totAquadata.SetToolTip(this.txtFabricationNumber, String.Format(rm.getString("SeriennummerTooltip")));
                this.totAquadata.SetToolTip(this.lblMeterIndex, String.Format(rm.getString("ZählerstandTooltip")));
                this.totAquadata.SetToolTip(this.txtMeterIndex, String.Format(rm.getString("ZählerstandTooltip")));
            }


            this.colIndex.Text = String.Format(rm.getString("Index"));
            this.colTimestamp.Text = String.Format(rm.getString("Zeitstempel"));
            this.colValue.Text = String.Format(rm.getString("Wert"));
            this.colUnit.Text = String.Format(rm.getString("Einheit"));
            
            
            // Clearing and re-adding rebuilds the combo entries in the new language. The selection
            // is lost, and only displayDeviceData restores it.
            this.bindingMediumList.Clear();
            // Display text combines the medium code and a localized name. Value keeps the bare
            // two-digit code that is parsed when writing.
            this.bindingMediumList.Add(new NameValuePair("06 - " + rm.getString("Warmwasser"), "06"));
            this.bindingMediumList.Add(new NameValuePair("07 - " + rm.getString("Wasser"), "07"));
            this.bindingMediumList.Add(new NameValuePair("22 - " + rm.getString("Kaltwasser"), "22"));

            // A single space as custom format shows an empty picker. This applies until
            // displayDeviceData sets the short date pattern, and only if a read has succeeded.
            this.dtpNextDueDay.CustomFormat = " ";
        }

        /// <summary>
        /// Called when the UI language changes. Captions must be rebuilt first, because that clears
        /// the medium list and blanks the date picker, and the following display restores both from
        /// the last read.
        /// </summary>
        public void cultureChanged()
        {
            this.updateCultureDependendElements();
            //Update the value of the displayed values with the new format
            this.displayDeviceData();
        }

        #region Designer

        /// <summary>
        /// Disposes the designer container, which owns the tooltip and the binding source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. It creates the controls, sets input limits on the validating
        /// text boxes and wires the click, mouse and focus handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnReadParameters = new System.Windows.Forms.Button();
            this.txtMbusPrimary = new MELVARA.Controls.ValidatingTextbox();
            this.gbxWritableParameters = new System.Windows.Forms.GroupBox();
            this.btnExportParameterInformation = new System.Windows.Forms.Button();
            this.btnWriteParameters = new System.Windows.Forms.Button();
            this.dtpNextDueDay = new System.Windows.Forms.DateTimePicker();
            this.lblNextDueDay = new System.Windows.Forms.Label();
            this.btnSetProtection = new System.Windows.Forms.Button();
            this.cboMedium = new System.Windows.Forms.ComboBox();
            this.bindingMediumList = new System.Windows.Forms.BindingSource(this.components);
            this.lblMbusSecondary = new System.Windows.Forms.Label();
            this.lblMedium = new System.Windows.Forms.Label();
            this.lblMeterIndex = new System.Windows.Forms.Label();
            this.lblOutputImpuls = new System.Windows.Forms.Label();
            this.lblMbusPrimary = new System.Windows.Forms.Label();
            this.lblTitleGeneralSettings = new System.Windows.Forms.Label();
            this.lblTitleOutputSettings = new System.Windows.Forms.Label();
            this.lblDueDaySettings = new System.Windows.Forms.Label();
            this.lblMbusTitle = new System.Windows.Forms.Label();
            this.txtMeterIndex = new MELVARA.Controls.ValidatingTextbox();
            this.txtMbusSecondary = new MELVARA.Controls.ValidatingTextbox();
            this.txtOutputImpulse = new MELVARA.Controls.ValidatingTextbox();
            this.gbxStatusParameters = new System.Windows.Forms.GroupBox();
            this.lblWriteProtection = new System.Windows.Forms.Label();
            this.lblStatusBattery = new System.Windows.Forms.Label();
            this.lblStatusDeviceError = new System.Windows.Forms.Label();
            this.pcbStatusInfoFlashError = new System.Windows.Forms.PictureBox();
            this.pcbStatusManipulation = new System.Windows.Forms.PictureBox();
            this.pcbStatusCommunicationError = new System.Windows.Forms.PictureBox();
            this.pcbWriteProtection = new System.Windows.Forms.PictureBox();
            this.pcbStatusDeviceError = new System.Windows.Forms.PictureBox();
            this.pcbStatusBattery = new System.Windows.Forms.PictureBox();
            this.lblStatusCommunicationError = new System.Windows.Forms.Label();
            this.lblStatusInfoFlashError = new System.Windows.Forms.Label();
            this.lblStatusByte = new System.Windows.Forms.Label();
            this.lblLastDueDayValue = new System.Windows.Forms.Label();
            this.lblLastDueDay = new System.Windows.Forms.Label();
            this.lblTitleErrorStatus = new System.Windows.Forms.Label();
            this.lblDueDayStatus = new System.Windows.Forms.Label();
            this.lblTitleDeviceStatus = new System.Windows.Forms.Label();
            this.txtStatusByte = new System.Windows.Forms.TextBox();
            this.txtLastDueDayValue = new System.Windows.Forms.TextBox();
            this.txtFabricationNumber = new System.Windows.Forms.TextBox();
            this.txtLastDueDay = new System.Windows.Forms.TextBox();
            this.txtMbusAccessCounter = new System.Windows.Forms.TextBox();
            this.txtMbusVersion = new System.Windows.Forms.TextBox();
            this.txtMbusManufacturer = new System.Windows.Forms.TextBox();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblMbusAccessCounter = new System.Windows.Forms.Label();
            this.lblMbusVersion = new System.Windows.Forms.Label();
            this.lblMbusManufacturer = new System.Windows.Forms.Label();
            this.lblStatusManipulation = new System.Windows.Forms.Label();
            this.lblDeviceTime = new System.Windows.Forms.Label();
            this.gbxDeviceTime = new System.Windows.Forms.GroupBox();
            this.btnParametrizeSystemtime = new System.Windows.Forms.Button();
            this.lblDeviationSystemTime = new System.Windows.Forms.Label();
            this.txtDeviceTime = new System.Windows.Forms.TextBox();
            this.txtDeviceTimeDeviation = new System.Windows.Forms.TextBox();
            this.totAquadata = new System.Windows.Forms.ToolTip(this.components);
            this.lsvVorwerte = new System.Windows.Forms.ListView();
            this.colIndex = new System.Windows.Forms.ColumnHeader();
            this.colTimestamp = new System.Windows.Forms.ColumnHeader();
            this.colValue = new System.Windows.Forms.ColumnHeader();
            this.colUnit = new System.Windows.Forms.ColumnHeader();
            this.saveExportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.gbxWritableParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingMediumList)).BeginInit();
            this.gbxStatusParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatusInfoFlashError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatusManipulation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatusCommunicationError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbWriteProtection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatusDeviceError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatusBattery)).BeginInit();
            this.gbxDeviceTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnReadParameters
            // 
            this.btnReadParameters.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnReadParameters.Location = new System.Drawing.Point(527, 384);
            this.btnReadParameters.Name = "btnReadParameters";
            this.btnReadParameters.Size = new System.Drawing.Size(247, 23);
            this.btnReadParameters.TabIndex = 17;
            this.btnReadParameters.Text = "Parametrierung auslesen!";
            this.btnReadParameters.UseVisualStyleBackColor = true;
            this.btnReadParameters.Click += new System.EventHandler(this.btnReadParameters_Click);
            // 
            // txtMbusPrimary
            // 
            this.txtMbusPrimary.AllowedChars = "0123456789";
            this.txtMbusPrimary.BackColor = System.Drawing.SystemColors.Window;
            this.txtMbusPrimary.DecimalDigitsAfterDecimalPoint = 5;
            this.txtMbusPrimary.DecimalDigitsBeforeDecimalPoint = 9;
            this.txtMbusPrimary.DecimalMaximum = double.MaxValue;
            this.txtMbusPrimary.DecimalMinimum = double.MinValue;
            this.txtMbusPrimary.DeniedChars = "";
            this.txtMbusPrimary.IntegerMaximum = 250;
            this.txtMbusPrimary.IntegerMinimum = 0;
            this.txtMbusPrimary.Location = new System.Drawing.Point(123, 43);
            this.txtMbusPrimary.LostFocusValidationMode = (MELVARA.Controls.ValidatingTextbox.enuValidationMode)2;
            this.txtMbusPrimary.MaxLength = 3;
            this.txtMbusPrimary.Name = "txtMbusPrimary";
            this.txtMbusPrimary.Size = new System.Drawing.Size(108, 20);
            this.txtMbusPrimary.TabIndex = 7;
            this.txtMbusPrimary.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.totAquadata.SetToolTip(this.txtMbusPrimary, "Primäre MBus Adresse.  Zulässig sind Werte zwischen 0-250. Neue Geräte sind standardmässig auf die Adresse 0 eingestellt.");
            this.txtMbusPrimary.TypingValidationMode = (MELVARA.Controls.ValidatingTextbox.enuValidationMode)1;
            this.txtMbusPrimary.ValidateEmptyText = true;
            this.txtMbusPrimary.ValidationType = (MELVARA.Controls.ValidatingTextbox.enuValidationType)1;
            this.txtMbusPrimary.GotFocus += new System.EventHandler(this.Control_GotFocus);
            this.txtMbusPrimary.LostFocus += new System.EventHandler(this.Control_LostFocus);
            // 
            // gbxWritableParameters
            // 
            this.gbxWritableParameters.Controls.Add(this.btnExportParameterInformation);
            this.gbxWritableParameters.Controls.Add(this.btnWriteParameters);
            this.gbxWritableParameters.Controls.Add(this.dtpNextDueDay);
            this.gbxWritableParameters.Controls.Add(this.lblNextDueDay);
            this.gbxWritableParameters.Controls.Add(this.btnSetProtection);
            this.gbxWritableParameters.Controls.Add(this.cboMedium);
            this.gbxWritableParameters.Controls.Add(this.lblMbusSecondary);
            this.gbxWritableParameters.Controls.Add(this.lblMedium);
            this.gbxWritableParameters.Controls.Add(this.lblMeterIndex);
            this.gbxWritableParameters.Controls.Add(this.lblOutputImpuls);
            this.gbxWritableParameters.Controls.Add(this.lblMbusPrimary);
            this.gbxWritableParameters.Controls.Add(this.lblTitleGeneralSettings);
            this.gbxWritableParameters.Controls.Add(this.lblTitleOutputSettings);
            this.gbxWritableParameters.Controls.Add(this.lblDueDaySettings);
            this.gbxWritableParameters.Controls.Add(this.lblMbusTitle);
            this.gbxWritableParameters.Controls.Add(this.txtMeterIndex);
            this.gbxWritableParameters.Controls.Add(this.txtMbusSecondary);
            this.gbxWritableParameters.Controls.Add(this.txtOutputImpulse);
            this.gbxWritableParameters.Controls.Add(this.txtMbusPrimary);
            this.gbxWritableParameters.Location = new System.Drawing.Point(273, 17);
            this.gbxWritableParameters.Name = "gbxWritableParameters";
            this.gbxWritableParameters.Size = new System.Drawing.Size(248, 390);
            this.gbxWritableParameters.TabIndex = 1;
            this.gbxWritableParameters.TabStop = false;
            this.gbxWritableParameters.Text = "Parameter";
            // 
            // btnExportParameterInformation
            // 
            this.btnExportParameterInformation.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnExportParameterInformation.Location = new System.Drawing.Point(18, 351);
            this.btnExportParameterInformation.Name = "btnExportParameterInformation";
            this.btnExportParameterInformation.Size = new System.Drawing.Size(213, 23);
            this.btnExportParameterInformation.TabIndex = 13;
            this.btnExportParameterInformation.Text = "Parametrierung exportieren!";
            this.btnExportParameterInformation.UseVisualStyleBackColor = true;
            this.btnExportParameterInformation.Click += new System.EventHandler(this.btnExportParameterInformation_Click);
            // 
            // btnWriteParameters
            // 
            this.btnWriteParameters.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnWriteParameters.Location = new System.Drawing.Point(18, 322);
            this.btnWriteParameters.Name = "btnWriteParameters";
            this.btnWriteParameters.Size = new System.Drawing.Size(213, 23);
            this.btnWriteParameters.TabIndex = 13;
            this.btnWriteParameters.Text = "Parametrierung schreiben!";
            this.totAquadata.SetToolTip(this.btnWriteParameters, "Schreibt alle eingestellten Parameter in das Gerät.");
            this.btnWriteParameters.UseVisualStyleBackColor = true;
            this.btnWriteParameters.Click += new System.EventHandler(this.btnWriteParameters_Click);
            // 
            // dtpNextDueDay
            // 
            this.dtpNextDueDay.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpNextDueDay.Location = new System.Drawing.Point(123, 154);
            this.dtpNextDueDay.Name = "dtpNextDueDay";
            this.dtpNextDueDay.ShowUpDown = true;
            this.dtpNextDueDay.Size = new System.Drawing.Size(108, 20);
            this.dtpNextDueDay.TabIndex = 10;
            this.totAquadata.SetToolTip(this.dtpNextDueDay, "Manuelle Angabe eines Stichtages zu dem die nächste Rückstellung erstellt wird.");
            this.dtpNextDueDay.Value = new System.DateTime(2009, 4, 1, 0, 0, 0, 0);
            this.dtpNextDueDay.GotFocus += new System.EventHandler(this.Control_GotFocus);
            this.dtpNextDueDay.LostFocus += new System.EventHandler(this.Control_LostFocus);
            // 
            // lblNextDueDay
            // 
            this.lblNextDueDay.AutoSize = true;
            this.lblNextDueDay.Location = new System.Drawing.Point(15, 158);
            this.lblNextDueDay.Name = "lblNextDueDay";
            this.lblNextDueDay.Size = new System.Drawing.Size(95, 13);
            this.lblNextDueDay.TabIndex = 3;
            this.lblNextDueDay.Text = "Nächster Stichtag:";
            this.totAquadata.SetToolTip(this.lblNextDueDay, "Manuelle Angabe eines Stichtages zu dem die nächste Rückstellung erstellt wird.");
            // 
            // btnSetProtection
            // 
            this.btnSetProtection.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSetProtection.Location = new System.Drawing.Point(18, 302);
            this.btnSetProtection.Name = "btnSetProtection";
            this.btnSetProtection.Size = new System.Drawing.Size(213, 21);
            this.btnSetProtection.TabIndex = 18;
            this.btnSetProtection.Text = "Schreibschutz setzen!";
            this.btnSetProtection.UseVisualStyleBackColor = true;
            this.btnSetProtection.Visible = false;
            this.btnSetProtection.Click += new System.EventHandler(this.btnSetProtection_Click);
            this.btnSetProtection.GotFocus += new System.EventHandler(this.Control_GotFocus);
            // 
            // cboMedium
            // 
            this.cboMedium.DataSource = this.bindingMediumList;
            this.cboMedium.DisplayMember = "Name";
            this.cboMedium.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMedium.FormattingEnabled = true;
            this.cboMedium.Location = new System.Drawing.Point(123, 94);
            this.cboMedium.Name = "cboMedium";
            this.cboMedium.Size = new System.Drawing.Size(108, 21);
            this.cboMedium.TabIndex = 9;
            this.totAquadata.SetToolTip(this.cboMedium, "Das zu zählende Medium.");
            this.cboMedium.ValueMember = "Value";
            this.cboMedium.GotFocus += new System.EventHandler(this.Control_GotFocus);
            this.cboMedium.LostFocus += new System.EventHandler(this.Control_LostFocus);
            // 
            // bindingMediumList
            // 
            this.bindingMediumList.DataSource = typeof(NameValuePair);
            // 
            // lblMbusSecondary
            // 
            this.lblMbusSecondary.AutoSize = true;
            this.lblMbusSecondary.Location = new System.Drawing.Point(15, 72);
            this.lblMbusSecondary.Name = "lblMbusSecondary";
            this.lblMbusSecondary.Size = new System.Drawing.Size(93, 13);
            this.lblMbusSecondary.TabIndex = 3;
            this.lblMbusSecondary.Text = "Sekundäradresse:";
            this.totAquadata.SetToolTip(this.lblMbusSecondary, "Sekundäre MBus Adresse. Zulässig sind 8-stellige Werte zwischen 00000000 bis 99999999");
            // 
            // lblMedium
            // 
            this.lblMedium.AutoSize = true;
            this.lblMedium.Location = new System.Drawing.Point(15, 97);
            this.lblMedium.Name = "lblMedium";
            this.lblMedium.Size = new System.Drawing.Size(47, 13);
            this.lblMedium.TabIndex = 3;
            this.lblMedium.Text = "Medium:";
            this.totAquadata.SetToolTip(this.lblMedium, "Das zu zählende Medium.");
            // 
            // lblMeterIndex
            // 
            this.lblMeterIndex.AutoSize = true;
            this.lblMeterIndex.Location = new System.Drawing.Point(15, 280);
            this.lblMeterIndex.Name = "lblMeterIndex";
            this.lblMeterIndex.Size = new System.Drawing.Size(66, 13);
            this.lblMeterIndex.TabIndex = 3;
            this.lblMeterIndex.Text = "Zählerstand:";
            this.totAquadata.SetToolTip(this.lblMeterIndex, "Aktueller Zählerstand.");
            // 
            // lblOutputImpuls
            // 
            this.lblOutputImpuls.AutoSize = true;
            this.lblOutputImpuls.Location = new System.Drawing.Point(15, 216);
            this.lblOutputImpuls.Name = "lblOutputImpuls";
            this.lblOutputImpuls.Size = new System.Drawing.Size(85, 13);
            this.lblOutputImpuls.TabIndex = 3;
            this.lblOutputImpuls.Text = "Impulswertigkeit:";
            this.totAquadata.SetToolTip(this.lblOutputImpuls, "Die Impulswertigkeit des optionalen Impulsausganges in Liter.");
            // 
            // lblMbusPrimary
            // 
            this.lblMbusPrimary.AutoSize = true;
            this.lblMbusPrimary.Location = new System.Drawing.Point(15, 46);
            this.lblMbusPrimary.Name = "lblMbusPrimary";
            this.lblMbusPrimary.Size = new System.Drawing.Size(76, 13);
            this.lblMbusPrimary.TabIndex = 3;
            this.lblMbusPrimary.Text = "Primäradresse:";
            this.totAquadata.SetToolTip(this.lblMbusPrimary, "Primäre MBus Adresse.  Zulässig sind Werte zwischen 0-250. Neue Geräte sind standardmässig auf die Adresse 0 eingestellt.");
            // 
            // lblTitleGeneralSettings
            // 
            this.lblTitleGeneralSettings.AutoSize = true;
            this.lblTitleGeneralSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleGeneralSettings.Location = new System.Drawing.Point(15, 258);
            this.lblTitleGeneralSettings.Name = "lblTitleGeneralSettings";
            this.lblTitleGeneralSettings.Size = new System.Drawing.Size(120, 13);
            this.lblTitleGeneralSettings.TabIndex = 0;
            this.lblTitleGeneralSettings.Text = "Geräteeinstellungen";
            // 
            // lblTitleOutputSettings
            // 
            this.lblTitleOutputSettings.AutoSize = true;
            this.lblTitleOutputSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleOutputSettings.Location = new System.Drawing.Point(15, 190);
            this.lblTitleOutputSettings.Name = "lblTitleOutputSettings";
            this.lblTitleOutputSettings.Size = new System.Drawing.Size(67, 13);
            this.lblTitleOutputSettings.TabIndex = 0;
            this.lblTitleOutputSettings.Text = "Ausgänge:";
            // 
            // lblDueDaySettings
            // 
            this.lblDueDaySettings.AutoSize = true;
            this.lblDueDaySettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDueDaySettings.Location = new System.Drawing.Point(15, 129);
            this.lblDueDaySettings.Name = "lblDueDaySettings";
            this.lblDueDaySettings.Size = new System.Drawing.Size(121, 13);
            this.lblDueDaySettings.TabIndex = 0;
            this.lblDueDaySettings.Text = "Loggereinstellungen";
            // 
            // lblMbusTitle
            // 
            this.lblMbusTitle.AutoSize = true;
            this.lblMbusTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMbusTitle.Location = new System.Drawing.Point(15, 25);
            this.lblMbusTitle.Name = "lblMbusTitle";
            this.lblMbusTitle.Size = new System.Drawing.Size(99, 13);
            this.lblMbusTitle.TabIndex = 0;
            this.lblMbusTitle.Text = "MBus Parameter";
            // 
            // txtMeterIndex
            // 
            this.txtMeterIndex.AllowedChars = "0123456789.,";
            this.txtMeterIndex.DecimalDigitsAfterDecimalPoint = 3;
            this.txtMeterIndex.DecimalDigitsBeforeDecimalPoint = 5;
            this.txtMeterIndex.DecimalMaximum = 99999.999;
            this.txtMeterIndex.DecimalMinimum = 0D;
            this.txtMeterIndex.DeniedChars = "";
            this.txtMeterIndex.IntegerMaximum = int.MaxValue;
            this.txtMeterIndex.IntegerMinimum = 0;
            this.txtMeterIndex.Location = new System.Drawing.Point(123, 277);
            this.txtMeterIndex.LostFocusValidationMode = (MELVARA.Controls.ValidatingTextbox.enuValidationMode)2;
            this.txtMeterIndex.Name = "txtMeterIndex";
            this.txtMeterIndex.Size = new System.Drawing.Size(108, 20);
            this.txtMeterIndex.TabIndex = 12;
            this.txtMeterIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.totAquadata.SetToolTip(this.txtMeterIndex, "Aktueller Zählerstand.");
            this.txtMeterIndex.TypingValidationMode = (MELVARA.Controls.ValidatingTextbox.enuValidationMode)2;
            this.txtMeterIndex.ValidateEmptyText = true;
            this.txtMeterIndex.ValidationType = (MELVARA.Controls.ValidatingTextbox.enuValidationType)2;
            this.txtMeterIndex.GotFocus += new System.EventHandler(this.Control_GotFocus);
            this.txtMeterIndex.LostFocus += new System.EventHandler(this.Control_LostFocus);
            // 
            // txtMbusSecondary
            // 
            this.txtMbusSecondary.AllowedChars = "0123456789";
            this.txtMbusSecondary.DecimalDigitsAfterDecimalPoint = 5;
            this.txtMbusSecondary.DecimalDigitsBeforeDecimalPoint = 9;
            this.txtMbusSecondary.DecimalMaximum = double.MaxValue;
            this.txtMbusSecondary.DecimalMinimum = double.MinValue;
            this.txtMbusSecondary.DeniedChars = "";
            this.txtMbusSecondary.IntegerMaximum = 99999999;
            this.txtMbusSecondary.IntegerMinimum = 0;
            this.txtMbusSecondary.Location = new System.Drawing.Point(123, 69);
            this.txtMbusSecondary.LostFocusValidationMode = (MELVARA.Controls.ValidatingTextbox.enuValidationMode)2;
            this.txtMbusSecondary.MaxLength = 8;
            this.txtMbusSecondary.Name = "txtMbusSecondary";
            this.txtMbusSecondary.Size = new System.Drawing.Size(108, 20);
            this.txtMbusSecondary.TabIndex = 8;
            this.txtMbusSecondary.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.totAquadata.SetToolTip(this.txtMbusSecondary, "Sekundäre MBus Adresse. Zulässig sind 8-stellige Werte zwischen 00000000 bis 99999999");
            this.txtMbusSecondary.TypingValidationMode = (MELVARA.Controls.ValidatingTextbox.enuValidationMode)1;
            this.txtMbusSecondary.ValidateEmptyText = true;
            this.txtMbusSecondary.ValidationType = (MELVARA.Controls.ValidatingTextbox.enuValidationType)1;
            this.txtMbusSecondary.GotFocus += new System.EventHandler(this.Control_GotFocus);
            this.txtMbusSecondary.LostFocus += new System.EventHandler(this.Control_LostFocus);
            // 
            // txtOutputImpulse
            // 
            this.txtOutputImpulse.AllowedChars = "0123456789";
            this.txtOutputImpulse.DecimalDigitsAfterDecimalPoint = 5;
            this.txtOutputImpulse.DecimalDigitsBeforeDecimalPoint = 9;
            this.txtOutputImpulse.DecimalMaximum = double.MaxValue;
            this.txtOutputImpulse.DecimalMinimum = double.MinValue;
            this.txtOutputImpulse.DeniedChars = "";
            this.txtOutputImpulse.IntegerMaximum = 1000;
            this.txtOutputImpulse.IntegerMinimum = 1;
            this.txtOutputImpulse.Location = new System.Drawing.Point(123, 213);
            this.txtOutputImpulse.LostFocusValidationMode = (MELVARA.Controls.ValidatingTextbox.enuValidationMode)2;
            this.txtOutputImpulse.Name = "txtOutputImpulse";
            this.txtOutputImpulse.Size = new System.Drawing.Size(108, 20);
            this.txtOutputImpulse.TabIndex = 11;
            this.txtOutputImpulse.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.totAquadata.SetToolTip(this.txtOutputImpulse, "Die Impulswertigkeit des optionalen Impulsausganges in Liter.");
            this.txtOutputImpulse.TypingValidationMode = (MELVARA.Controls.ValidatingTextbox.enuValidationMode)1;
            this.txtOutputImpulse.ValidateEmptyText = true;
            this.txtOutputImpulse.ValidationType = (MELVARA.Controls.ValidatingTextbox.enuValidationType)1;
            this.txtOutputImpulse.GotFocus += new System.EventHandler(this.Control_GotFocus);
            this.txtOutputImpulse.LostFocus += new System.EventHandler(this.Control_LostFocus);
            // 
            // gbxStatusParameters
            // 
            this.gbxStatusParameters.Controls.Add(this.lblWriteProtection);
            this.gbxStatusParameters.Controls.Add(this.lblStatusBattery);
            this.gbxStatusParameters.Controls.Add(this.lblStatusDeviceError);
            this.gbxStatusParameters.Controls.Add(this.pcbStatusInfoFlashError);
            this.gbxStatusParameters.Controls.Add(this.pcbStatusManipulation);
            this.gbxStatusParameters.Controls.Add(this.pcbStatusCommunicationError);
            this.gbxStatusParameters.Controls.Add(this.pcbWriteProtection);
            this.gbxStatusParameters.Controls.Add(this.pcbStatusDeviceError);
            this.gbxStatusParameters.Controls.Add(this.pcbStatusBattery);
            this.gbxStatusParameters.Controls.Add(this.lblStatusCommunicationError);
            this.gbxStatusParameters.Controls.Add(this.lblStatusInfoFlashError);
            this.gbxStatusParameters.Controls.Add(this.lblStatusByte);
            this.gbxStatusParameters.Controls.Add(this.lblLastDueDayValue);
            this.gbxStatusParameters.Controls.Add(this.lblLastDueDay);
            this.gbxStatusParameters.Controls.Add(this.lblTitleErrorStatus);
            this.gbxStatusParameters.Controls.Add(this.lblDueDayStatus);
            this.gbxStatusParameters.Controls.Add(this.lblTitleDeviceStatus);
            this.gbxStatusParameters.Controls.Add(this.txtStatusByte);
            this.gbxStatusParameters.Controls.Add(this.txtLastDueDayValue);
            this.gbxStatusParameters.Controls.Add(this.txtFabricationNumber);
            this.gbxStatusParameters.Controls.Add(this.txtLastDueDay);
            this.gbxStatusParameters.Controls.Add(this.txtMbusAccessCounter);
            this.gbxStatusParameters.Controls.Add(this.txtMbusVersion);
            this.gbxStatusParameters.Controls.Add(this.txtMbusManufacturer);
            this.gbxStatusParameters.Controls.Add(this.lblSerialNumber);
            this.gbxStatusParameters.Controls.Add(this.lblMbusAccessCounter);
            this.gbxStatusParameters.Controls.Add(this.lblMbusVersion);
            this.gbxStatusParameters.Controls.Add(this.lblMbusManufacturer);
            this.gbxStatusParameters.Controls.Add(this.lblStatusManipulation);
            this.gbxStatusParameters.Location = new System.Drawing.Point(20, 17);
            this.gbxStatusParameters.Name = "gbxStatusParameters";
            this.gbxStatusParameters.Size = new System.Drawing.Size(247, 390);
            this.gbxStatusParameters.TabIndex = 0;
            this.gbxStatusParameters.TabStop = false;
            this.gbxStatusParameters.Text = "Status";
            // 
            // lblWriteProtection
            // 
            this.lblWriteProtection.AutoSize = true;
            this.lblWriteProtection.Location = new System.Drawing.Point(17, 371);
            this.lblWriteProtection.Name = "lblWriteProtection";
            this.lblWriteProtection.Size = new System.Drawing.Size(77, 13);
            this.lblWriteProtection.TabIndex = 8;
            this.lblWriteProtection.Text = "Schreibschutz:";
            // 
            // lblStatusBattery
            // 
            this.lblStatusBattery.AutoSize = true;
            this.lblStatusBattery.Location = new System.Drawing.Point(17, 358);
            this.lblStatusBattery.Name = "lblStatusBattery";
            this.lblStatusBattery.Size = new System.Drawing.Size(46, 13);
            this.lblStatusBattery.TabIndex = 8;
            this.lblStatusBattery.Text = "Batterie:";
            // 
            // lblStatusDeviceError
            // 
            this.lblStatusDeviceError.AutoSize = true;
            this.lblStatusDeviceError.Location = new System.Drawing.Point(17, 345);
            this.lblStatusDeviceError.Name = "lblStatusDeviceError";
            this.lblStatusDeviceError.Size = new System.Drawing.Size(71, 13);
            this.lblStatusDeviceError.TabIndex = 8;
            this.lblStatusDeviceError.Text = "Gerätefehler::";
            // 
            // pcbStatusInfoFlashError
            // 
            this.pcbStatusInfoFlashError.Image = Properties.Resources.grey_checkbox_unchecked;
            this.pcbStatusInfoFlashError.Location = new System.Drawing.Point(167, 319);
            this.pcbStatusInfoFlashError.Name = "pcbStatusInfoFlashError";
            this.pcbStatusInfoFlashError.Size = new System.Drawing.Size(11, 11);
            this.pcbStatusInfoFlashError.TabIndex = 9;
            this.pcbStatusInfoFlashError.TabStop = false;
            this.pcbStatusInfoFlashError.MouseEnter += new System.EventHandler(this.pcbStatusInfoFlashError_MouseEnter);
            this.pcbStatusInfoFlashError.MouseLeave += new System.EventHandler(this.pcbStatusInfoFlashError_MouseLeave);
            // 
            // pcbStatusManipulation
            // 
            this.pcbStatusManipulation.Image = Properties.Resources.grey_checkbox_unchecked;
            this.pcbStatusManipulation.Location = new System.Drawing.Point(167, 306);
            this.pcbStatusManipulation.Name = "pcbStatusManipulation";
            this.pcbStatusManipulation.Size = new System.Drawing.Size(11, 11);
            this.pcbStatusManipulation.TabIndex = 9;
            this.pcbStatusManipulation.TabStop = false;
            this.pcbStatusManipulation.MouseEnter += new System.EventHandler(this.pcbStatusManipulation_MouseEnter);
            this.pcbStatusManipulation.MouseLeave += new System.EventHandler(this.pcbStatusManipulation_MouseLeave);
            // 
            // pcbStatusCommunicationError
            // 
            this.pcbStatusCommunicationError.Image = Properties.Resources.grey_checkbox_unchecked;
            this.pcbStatusCommunicationError.Location = new System.Drawing.Point(167, 332);
            this.pcbStatusCommunicationError.Name = "pcbStatusCommunicationError";
            this.pcbStatusCommunicationError.Size = new System.Drawing.Size(11, 11);
            this.pcbStatusCommunicationError.TabIndex = 9;
            this.pcbStatusCommunicationError.TabStop = false;
            this.pcbStatusCommunicationError.MouseEnter += new System.EventHandler(this.pcbStatusCommunicationError_MouseEnter);
            this.pcbStatusCommunicationError.MouseLeave += new System.EventHandler(this.pcbStatusCommunicationError_MouseLeave);
            // 
            // pcbWriteProtection
            // 
            this.pcbWriteProtection.Image = Properties.Resources.grey_checkbox_unchecked;
            this.pcbWriteProtection.Location = new System.Drawing.Point(167, 371);
            this.pcbWriteProtection.Name = "pcbWriteProtection";
            this.pcbWriteProtection.Size = new System.Drawing.Size(11, 11);
            this.pcbWriteProtection.TabIndex = 9;
            this.pcbWriteProtection.TabStop = false;
            this.pcbWriteProtection.MouseEnter += new System.EventHandler(this.pcbStatusBattery_MouseEnter);
            this.pcbWriteProtection.MouseLeave += new System.EventHandler(this.pcbStatusBattery_MouseLeave);
            // 
            // pcbStatusDeviceError
            // 
            this.pcbStatusDeviceError.Image = Properties.Resources.grey_checkbox_unchecked;
            this.pcbStatusDeviceError.Location = new System.Drawing.Point(167, 345);
            this.pcbStatusDeviceError.Name = "pcbStatusDeviceError";
            this.pcbStatusDeviceError.Size = new System.Drawing.Size(11, 11);
            this.pcbStatusDeviceError.TabIndex = 9;
            this.pcbStatusDeviceError.TabStop = false;
            this.pcbStatusDeviceError.MouseEnter += new System.EventHandler(this.pcbStatusDeviceError_MouseEnter);
            this.pcbStatusDeviceError.MouseLeave += new System.EventHandler(this.pcbStatusDeviceError_MouseLeave);
            // 
            // pcbStatusBattery
            // 
            this.pcbStatusBattery.Image = Properties.Resources.grey_checkbox_unchecked;
            this.pcbStatusBattery.Location = new System.Drawing.Point(167, 358);
            this.pcbStatusBattery.Name = "pcbStatusBattery";
            this.pcbStatusBattery.Size = new System.Drawing.Size(11, 11);
            this.pcbStatusBattery.TabIndex = 9;
            this.pcbStatusBattery.TabStop = false;
            this.pcbStatusBattery.MouseEnter += new System.EventHandler(this.pcbStatusBattery_MouseEnter);
            this.pcbStatusBattery.MouseLeave += new System.EventHandler(this.pcbStatusBattery_MouseLeave);
            // 
            // lblStatusCommunicationError
            // 
            this.lblStatusCommunicationError.AutoSize = true;
            this.lblStatusCommunicationError.Location = new System.Drawing.Point(17, 332);
            this.lblStatusCommunicationError.Name = "lblStatusCommunicationError";
            this.lblStatusCommunicationError.Size = new System.Drawing.Size(113, 13);
            this.lblStatusCommunicationError.TabIndex = 8;
            this.lblStatusCommunicationError.Text = "Kommunikationsfehler:";
            // 
            // lblStatusInfoFlashError
            // 
            this.lblStatusInfoFlashError.AutoSize = true;
            this.lblStatusInfoFlashError.Location = new System.Drawing.Point(17, 319);
            this.lblStatusInfoFlashError.Name = "lblStatusInfoFlashError";
            this.lblStatusInfoFlashError.Size = new System.Drawing.Size(97, 13);
            this.lblStatusInfoFlashError.TabIndex = 8;
            this.lblStatusInfoFlashError.Text = "Info FLASH Fehler:";
            // 
            // lblStatusByte
            // 
            this.lblStatusByte.AutoSize = true;
            this.lblStatusByte.Location = new System.Drawing.Point(17, 281);
            this.lblStatusByte.Name = "lblStatusByte";
            this.lblStatusByte.Size = new System.Drawing.Size(60, 13);
            this.lblStatusByte.TabIndex = 7;
            this.lblStatusByte.Text = "Statusbyte:";
            // 
            // lblLastDueDayValue
            // 
            this.lblLastDueDayValue.AutoSize = true;
            this.lblLastDueDayValue.Location = new System.Drawing.Point(17, 213);
            this.lblLastDueDayValue.Name = "lblLastDueDayValue";
            this.lblLastDueDayValue.Size = new System.Drawing.Size(66, 13);
            this.lblLastDueDayValue.TabIndex = 7;
            this.lblLastDueDayValue.Text = "Zählerstand:";
            // 
            // lblLastDueDay
            // 
            this.lblLastDueDay.AutoSize = true;
            this.lblLastDueDay.Location = new System.Drawing.Point(17, 190);
            this.lblLastDueDay.Name = "lblLastDueDay";
            this.lblLastDueDay.Size = new System.Drawing.Size(84, 13);
            this.lblLastDueDay.TabIndex = 7;
            this.lblLastDueDay.Text = "Letzter Stichtag:";
            // 
            // lblTitleErrorStatus
            // 
            this.lblTitleErrorStatus.AutoSize = true;
            this.lblTitleErrorStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleErrorStatus.Location = new System.Drawing.Point(14, 255);
            this.lblTitleErrorStatus.Name = "lblTitleErrorStatus";
            this.lblTitleErrorStatus.Size = new System.Drawing.Size(76, 13);
            this.lblTitleErrorStatus.TabIndex = 6;
            this.lblTitleErrorStatus.Text = "Fehlerstatus";
            // 
            // lblDueDayStatus
            // 
            this.lblDueDayStatus.AutoSize = true;
            this.lblDueDayStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDueDayStatus.Location = new System.Drawing.Point(14, 162);
            this.lblDueDayStatus.Name = "lblDueDayStatus";
            this.lblDueDayStatus.Size = new System.Drawing.Size(80, 13);
            this.lblDueDayStatus.TabIndex = 6;
            this.lblDueDayStatus.Text = "Loggerstatus";
            // 
            // lblTitleDeviceStatus
            // 
            this.lblTitleDeviceStatus.AutoSize = true;
            this.lblTitleDeviceStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleDeviceStatus.Location = new System.Drawing.Point(14, 25);
            this.lblTitleDeviceStatus.Name = "lblTitleDeviceStatus";
            this.lblTitleDeviceStatus.Size = new System.Drawing.Size(125, 13);
            this.lblTitleDeviceStatus.TabIndex = 0;
            this.lblTitleDeviceStatus.Text = "Geräteeigenschaften";
            // 
            // txtStatusByte
            // 
            this.txtStatusByte.Location = new System.Drawing.Point(125, 277);
            this.txtStatusByte.Name = "txtStatusByte";
            this.txtStatusByte.ReadOnly = true;
            this.txtStatusByte.Size = new System.Drawing.Size(100, 20);
            this.txtStatusByte.TabIndex = 6;
            this.txtStatusByte.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtLastDueDayValue
            // 
            this.txtLastDueDayValue.Location = new System.Drawing.Point(125, 213);
            this.txtLastDueDayValue.Name = "txtLastDueDayValue";
            this.txtLastDueDayValue.ReadOnly = true;
            this.txtLastDueDayValue.Size = new System.Drawing.Size(100, 20);
            this.txtLastDueDayValue.TabIndex = 5;
            this.txtLastDueDayValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtFabricationNumber
            // 
            this.txtFabricationNumber.Location = new System.Drawing.Point(125, 43);
            this.txtFabricationNumber.Name = "txtFabricationNumber";
            this.txtFabricationNumber.ReadOnly = true;
            this.txtFabricationNumber.ShortcutsEnabled = false;
            this.txtFabricationNumber.Size = new System.Drawing.Size(100, 20);
            this.txtFabricationNumber.TabIndex = 0;
            this.txtFabricationNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.totAquadata.SetToolTip(this.txtFabricationNumber, "Die Seriennummer ist die pro Gerät eindeutige Kennungsnummer des Herstellers.");
            // 
            // txtLastDueDay
            // 
            this.txtLastDueDay.Location = new System.Drawing.Point(125, 187);
            this.txtLastDueDay.Name = "txtLastDueDay";
            this.txtLastDueDay.ReadOnly = true;
            this.txtLastDueDay.Size = new System.Drawing.Size(100, 20);
            this.txtLastDueDay.TabIndex = 4;
            this.txtLastDueDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMbusAccessCounter
            // 
            this.txtMbusAccessCounter.Location = new System.Drawing.Point(125, 120);
            this.txtMbusAccessCounter.Name = "txtMbusAccessCounter";
            this.txtMbusAccessCounter.ReadOnly = true;
            this.txtMbusAccessCounter.Size = new System.Drawing.Size(100, 20);
            this.txtMbusAccessCounter.TabIndex = 3;
            this.txtMbusAccessCounter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMbusVersion
            // 
            this.txtMbusVersion.Location = new System.Drawing.Point(125, 94);
            this.txtMbusVersion.Name = "txtMbusVersion";
            this.txtMbusVersion.ReadOnly = true;
            this.txtMbusVersion.Size = new System.Drawing.Size(100, 20);
            this.txtMbusVersion.TabIndex = 2;
            this.txtMbusVersion.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtMbusManufacturer
            // 
            this.txtMbusManufacturer.Location = new System.Drawing.Point(125, 69);
            this.txtMbusManufacturer.Name = "txtMbusManufacturer";
            this.txtMbusManufacturer.ReadOnly = true;
            this.txtMbusManufacturer.Size = new System.Drawing.Size(100, 20);
            this.txtMbusManufacturer.TabIndex = 1;
            this.txtMbusManufacturer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.totAquadata.SetToolTip(this.txtMbusManufacturer, "Die Kennung des Herstellers (AMT=Dradatia).");
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Location = new System.Drawing.Point(17, 46);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(77, 13);
            this.lblSerialNumber.TabIndex = 3;
            this.lblSerialNumber.Text = "Seriennummer:";
            this.totAquadata.SetToolTip(this.lblSerialNumber, "Die Seriennummer ist die pro Gerät eindeutige Kennungsnummer des Herstellers.");
            // 
            // lblMbusAccessCounter
            // 
            this.lblMbusAccessCounter.AutoSize = true;
            this.lblMbusAccessCounter.Location = new System.Drawing.Point(17, 123);
            this.lblMbusAccessCounter.Name = "lblMbusAccessCounter";
            this.lblMbusAccessCounter.Size = new System.Drawing.Size(81, 13);
            this.lblMbusAccessCounter.TabIndex = 3;
            this.lblMbusAccessCounter.Text = "Anzahl Zugriffe:";
            // 
            // lblMbusVersion
            // 
            this.lblMbusVersion.AutoSize = true;
            this.lblMbusVersion.Location = new System.Drawing.Point(17, 97);
            this.lblMbusVersion.Name = "lblMbusVersion";
            this.lblMbusVersion.Size = new System.Drawing.Size(45, 13);
            this.lblMbusVersion.TabIndex = 3;
            this.lblMbusVersion.Text = "Version:";
            // 
            // lblMbusManufacturer
            // 
            this.lblMbusManufacturer.AutoSize = true;
            this.lblMbusManufacturer.Location = new System.Drawing.Point(17, 72);
            this.lblMbusManufacturer.Name = "lblMbusManufacturer";
            this.lblMbusManufacturer.Size = new System.Drawing.Size(96, 13);
            this.lblMbusManufacturer.TabIndex = 3;
            this.lblMbusManufacturer.Text = "Herstellerkennung:";
            this.totAquadata.SetToolTip(this.lblMbusManufacturer, "Die Kennung des Herstellers (AMT=Dradatia).");
            // 
            // lblStatusManipulation
            // 
            this.lblStatusManipulation.AutoSize = true;
            this.lblStatusManipulation.Location = new System.Drawing.Point(17, 306);
            this.lblStatusManipulation.Name = "lblStatusManipulation";
            this.lblStatusManipulation.Size = new System.Drawing.Size(70, 13);
            this.lblStatusManipulation.TabIndex = 8;
            this.lblStatusManipulation.Text = "Manipulation:";
            // 
            // lblDeviceTime
            // 
            this.lblDeviceTime.AutoSize = true;
            this.lblDeviceTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDeviceTime.Location = new System.Drawing.Point(14, 25);
            this.lblDeviceTime.Name = "lblDeviceTime";
            this.lblDeviceTime.Size = new System.Drawing.Size(65, 13);
            this.lblDeviceTime.TabIndex = 6;
            this.lblDeviceTime.Text = "Gerätezeit";
            // 
            // gbxDeviceTime
            // 
            this.gbxDeviceTime.Controls.Add(this.btnParametrizeSystemtime);
            this.gbxDeviceTime.Controls.Add(this.lblDeviceTime);
            this.gbxDeviceTime.Controls.Add(this.lblDeviationSystemTime);
            this.gbxDeviceTime.Controls.Add(this.txtDeviceTime);
            this.gbxDeviceTime.Controls.Add(this.txtDeviceTimeDeviation);
            this.gbxDeviceTime.Location = new System.Drawing.Point(527, 17);
            this.gbxDeviceTime.Name = "gbxDeviceTime";
            this.gbxDeviceTime.Size = new System.Drawing.Size(247, 160);
            this.gbxDeviceTime.TabIndex = 2;
            this.gbxDeviceTime.TabStop = false;
            this.gbxDeviceTime.Text = "Gerätezeit";
            // 
            // btnParametrizeSystemtime
            // 
            this.btnParametrizeSystemtime.Location = new System.Drawing.Point(17, 119);
            this.btnParametrizeSystemtime.Name = "btnParametrizeSystemtime";
            this.btnParametrizeSystemtime.Size = new System.Drawing.Size(205, 23);
            this.btnParametrizeSystemtime.TabIndex = 16;
            this.btnParametrizeSystemtime.Text = "Systemzeit parametrieren!";
            this.btnParametrizeSystemtime.UseVisualStyleBackColor = true;
            this.btnParametrizeSystemtime.Click += new System.EventHandler(this.btnParametrizeSystemtime_Click);
            // 
            // lblDeviationSystemTime
            // 
            this.lblDeviationSystemTime.Location = new System.Drawing.Point(14, 56);
            this.lblDeviationSystemTime.Name = "lblDeviationSystemTime";
            this.lblDeviationSystemTime.Size = new System.Drawing.Size(84, 29);
            this.lblDeviationSystemTime.TabIndex = 7;
            this.lblDeviationSystemTime.Text = "Abweichung von Systemzeit:";
            // 
            // txtDeviceTime
            // 
            this.txtDeviceTime.Location = new System.Drawing.Point(112, 43);
            this.txtDeviceTime.Name = "txtDeviceTime";
            this.txtDeviceTime.ReadOnly = true;
            this.txtDeviceTime.Size = new System.Drawing.Size(110, 20);
            this.txtDeviceTime.TabIndex = 14;
            this.txtDeviceTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.totAquadata.SetToolTip(this.txtDeviceTime, "Zeigt die Aquadata Gerätezeit zum Zeitpunkt der Auslesung an.");
            // 
            // txtDeviceTimeDeviation
            // 
            this.txtDeviceTimeDeviation.Location = new System.Drawing.Point(112, 69);
            this.txtDeviceTimeDeviation.Name = "txtDeviceTimeDeviation";
            this.txtDeviceTimeDeviation.ReadOnly = true;
            this.txtDeviceTimeDeviation.Size = new System.Drawing.Size(110, 20);
            this.txtDeviceTimeDeviation.TabIndex = 15;
            this.txtDeviceTimeDeviation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.totAquadata.SetToolTip(this.txtDeviceTimeDeviation, "Zeigt die Differenz zwischen Aquadata und Systemzeit an.");
            // 
            // totAquadata
            // 
            this.totAquadata.AutomaticDelay = 0;
            this.totAquadata.AutoPopDelay = 100000;
            this.totAquadata.InitialDelay = 0;
            this.totAquadata.ReshowDelay = 0;
            // 
            // lsvVorwerte
            // 
            this.lsvVorwerte.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lsvVorwerte.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colIndex,
            this.colTimestamp,
            this.colValue,
            this.colUnit});
            this.lsvVorwerte.FullRowSelect = true;
            this.lsvVorwerte.Location = new System.Drawing.Point(527, 187);
            this.lsvVorwerte.Name = "lsvVorwerte";
            this.lsvVorwerte.Scrollable = false;
            this.lsvVorwerte.ShowGroups = false;
            this.lsvVorwerte.Size = new System.Drawing.Size(247, 188);
            this.lsvVorwerte.TabIndex = 19;
            this.lsvVorwerte.UseCompatibleStateImageBehavior = false;
            this.lsvVorwerte.View = System.Windows.Forms.View.Details;
            // 
            // colIndex
            // 
            this.colIndex.Text = "Index";
            this.colIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colIndex.Width = 40;
            // 
            // colTimestamp
            // 
            this.colTimestamp.Text = "Zeitstempel";
            this.colTimestamp.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colTimestamp.Width = 70;
            // 
            // colValue
            // 
            this.colValue.Text = "Zählerstand";
            this.colValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colValue.Width = 73;
            // 
            // colUnit
            // 
            this.colUnit.Text = "Einheit";
            // 
            // saveExportFileDialog
            // 
            this.saveExportFileDialog.DefaultExt = "txt";
            // 
            // aquadata
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lsvVorwerte);
            this.Controls.Add(this.gbxDeviceTime);
            this.Controls.Add(this.gbxStatusParameters);
            this.Controls.Add(this.gbxWritableParameters);
            this.Controls.Add(this.btnReadParameters);
            this.MinimumSize = new System.Drawing.Size(800, 425);
            this.Name = "aquadata";
            this.Size = new System.Drawing.Size(800, 425);
            this.gbxWritableParameters.ResumeLayout(false);
            this.gbxWritableParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingMediumList)).EndInit();
            this.gbxStatusParameters.ResumeLayout(false);
            this.gbxStatusParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatusInfoFlashError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatusManipulation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatusCommunicationError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbWriteProtection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatusDeviceError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbStatusBattery)).EndInit();
            this.gbxDeviceTime.ResumeLayout(false);
            this.gbxDeviceTime.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Hides a tooltip shown by Control_GotFocus when the control loses focus.
        /// </summary>
        private void Control_LostFocus(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                this.totAquadata.Hide(control);
            }

        }
        /// <summary>
        /// Wired to the editable fields. On focus it shows the control's tooltip at once, instead
        /// of waiting for hover.
        /// </summary>
        private void Control_GotFocus(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                // Positions the tooltip 10 pixels from the left edge and just below the control,
                // at an offset equal to its height.
                this.totAquadata.Show(this.totAquadata.GetToolTip(control), control, 10, control.Height);
            }
        }
    }
}
