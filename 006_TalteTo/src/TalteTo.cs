using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TalteTo
{
    /// <summary>
    /// Summary description for TalteTo.
    /// </summary>
    public class TalteTo : System.Windows.Forms.UserControl, PluginInterface.IPlugin
    {
        // -----
        // Variables
        // -----

        // The MainScreen TabPage was removed. Instead of a tabpage has a window in which the graf can be readed
        private MainScreen _mscEditMainScreen;
        // Page handler contains all means to access a cymex via the roll wheel interface
        private MatrixAdministrator.PageHandler _pghPageHandler;
        // This one is used whenever an event needs to be sent to the calling program
        private PluginInterface.IPluginHost _iphHost;
        // Struct containing the command line parameters passed to this program (via regarder)
        private PluginInterface.AppINI _aiiIni;
        // Stores the names of the matrices (more like rows) read via via the roll wheel interface
        private string[] _strMartrices;
        // Which matrix has the input focus?
        private int _intActiveMatrixNumber;
        // Maximal matrices (more like rows)
        private int _intMaxRows;
        // Maximals lines (more like columns)
        private int _intMaxColumns;
        // Version of the CPU Firmware 0.0.0.0 (major.minor.patch.build) (index 0 would be 0.0 (major only) index 1 would be 0.0.0 (major minor only)
        private Version _vsnCPUFWVersion;

        // Controls used inside of a designer
        private System.Windows.Forms.ImageList _iglIcons;
        private GUIControls.InfoPageViewer _ipvRowNavigator;
        private GUIControls.RowPageViewer _rpvColumnNavigator;
        private SplitContainer stcColumnRowSplitter;
        private Splitter splitter1;
        private ToolBarButton _tbbEmty5;
        private ToolBarButton _tbbEmpty5;
        private ToolStrip tspMenu;
        private ToolStripButton tsbExport;
        private ToolStripSeparator tssSeparator1;
        private ToolStripButton tsbMainScreen;
        private ToolStripSeparator tssSeparator3;
        private ToolStripButton tsbStartRecord;
        private ToolStripButton tsbStopRecord;
        private ToolStripButton tsbPlayRecord;
        private ToolStripSeparator tssSeparator4;
        private ToolStripButton tsbConnectionSchema;
        private ToolStripSeparator tssSeparator5;
        private ToolStripButton tsbClone;
        private ToolStripSeparator tssSeparator6;
        private ToolStripButton tsbVerification;
        private ToolStripSeparator tssSeparator2;

        // Required designer variable
        private System.ComponentModel.IContainer components = null;

        // Function overrides
        // Constructors
        public TalteTo()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Set variables
            _intMaxRows = 30;
            // These are defaults only. connect and the structure-change writes replace them with
            // the values read from the device.
            _intMaxColumns = 20;

            // Create WheelDevice
            _pghPageHandler = new MatrixAdministrator.PageHandler();
            // The handler is subscribed once for the lifetime of this control, so communication
            // errors reach the host through TalteToError.
            _pghPageHandler.CommunicationError += new MatrixAdministrator.PageHandlerError(_pghPageHandler_CommunicationError);

            // Register events forwards
            _rpvColumnNavigator.DragAndDropPage += new IData.DragAndDropPageHandler(_rpvColumnNavigator_DragAndDropPage);

            // Init all languages
            cultureChanged();

            // Disable recording buttons
            tsbStopRecord.Enabled = false;

            // Read command line parameters
            _aiiIni = CMLC.IniDataLoader.getIniData();

            // Without ini data the calibration button is hidden, and the click handler checks for
            // the same data again.
            if (_aiiIni == null)
            {
                // Disable Verification
                tsbVerification.Visible = false;
            }
        }

        void PluginInterface.IPlugin.Dispose()
        {
            // This explicit plug-in Dispose calls base.Dispose(), which runs Dispose(true) below.
            base.Dispose();
        }

        // Properties
        /// <summary>
        /// This is used for sending events to regarder.
        /// </summary>
        public PluginInterface.IPluginHost Host
        {
            get
            {
                return _iphHost;
            }
            set
            {
                _iphHost = value;
            }
        }


        // Methods
        /// <summary>
        /// With this plug-in specific inits are done. These settings are needed to create the actual WheelDevive connection in other functions. It's done like this because the regarder plug-in interface gave me no choice.
        /// </summary>
        /// <param name="intConnectionCategory"></param>
        /// <param name="intConnectionType"></param>
        /// <param name="strDeviceName"></param>
        /// <param name="intBaudRate"></param>
        /// <param name="intTimeoutOffset"></param>
        /// <param name="intPrimaryAddress"></param>
        /// <param name="intSecondaryAddress"></param>
        /// <param name="strVersionByte"></param>
        /// <param name="strManufacturer"></param>
        public void Initialize(int intConnectionCategory, int intConnectionType, string strDeviceName, int intBaudRate, int intTimeoutOffset, int intPrimaryAddress, int intSecondaryAddress, string strVersionByte, string strManufacturer)
        {
            // Save data temporary
            _pghPageHandler.ConnectionCategory = intConnectionCategory;
            _pghPageHandler.ConnectionType = intConnectionType;
            // The device name passed in by the host is stored as the COM port of the page handler.
            _pghPageHandler.COMPort = strDeviceName;
            _pghPageHandler.Baudrate = intBaudRate;
            _pghPageHandler.PrimaryAddress = intPrimaryAddress;
            _pghPageHandler.SecondaryAddress = intSecondaryAddress;
            _pghPageHandler.VersionByte = strVersionByte;
            _pghPageHandler.Manufacturer = strManufacturer;

            // Category 1 disables cloning. Nothing shown here enables the button again, so it
            // stays disabled for the life of this control.
            if (intConnectionCategory == 1)
            {
                // EtherCAL Connection
                tsbClone.Enabled = false;
            }
        }

        /// <summary>
        /// The actual starts of the plug-in is triggered via regarder calling this function.
        /// </summary>
        public UserControl MainInterface
        {
            get
            {
                // The host shows this control itself as the plug-in interface.
                return this;
            }
        }

        /// <summary>
        /// This function will change the text of buttons and so forth to the culture it is set to.
        /// </summary>
        public void cultureChanged()
        {
            // Get instance of ResourceFormatter
            TalteToLanguage.ResourceFormatter rfrMessage = TalteToLanguage.ResourceFormatter.CreateInstance();

            // Buttons
            tsbExport.ToolTipText       = rfrMessage.getString("export");
            tsbMainScreen.ToolTipText   = rfrMessage.getString("changemainscreen");
            tsbStartRecord.ToolTipText  = rfrMessage.getString("record");
            tsbStopRecord.ToolTipText   = rfrMessage.getString("stop");
            tsbPlayRecord.ToolTipText   = rfrMessage.getString("play");
            tsbConnectionSchema.ToolTipText = rfrMessage.getString("connectiondiagram");
            tsbClone.ToolTipText        = rfrMessage.getString("clone");
            tsbVerification.ToolTipText = rfrMessage.getString("calibration");

            // Was the mainscreen loaded?
            if (_mscEditMainScreen != null)
            {
                // Update the language
                _mscEditMainScreen.updateLanguage();
            }
        }

        /// <summary>
        /// This function will do all the initial work in order to set up the roll wheels.
        /// </summary>
        public void connect()
        {
            // The window is created outside the try block so the finally block can close it
            // whether connecting fails before or after it is shown.
            MatrixAdministrator.CalculatedProgress cpgProgressWindow = this.getCalculatedProgress();
            
            try
            {
                // Try to connect
                _pghPageHandler.connect();

                // Show the progress wndow now so that the user is reassured in the time of the application
                cpgProgressWindow.Show();

                // Collect information from the CPUFW
                _pghPageHandler.getMatrixInformation(ref _intMaxColumns, ref _intMaxRows, ref _strMartrices, ref _vsnCPUFWVersion, cpgProgressWindow);

                // Set matrix names
                _ipvRowNavigator.Matrices = _strMartrices;

                // Disconnection Schema support?
                Version vsnDisconnectionSupported = new Version(1, 2, 0);
                if (_vsnCPUFWVersion < vsnDisconnectionSupported)
                {
                    // Not supported
                    tsbConnectionSchema.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Pass it back to the VELNEFEN Master since we do not have an output here.
                this.TalteToError(1000, ex.ToString());
            }
            finally
            {
                // This also runs when connect throws before the window was shown, so no window is
                // left open after an error.
                cpgProgressWindow.Close();
            }
        }

        /// <summary>
        /// This function will close the roll wheel connection.
        /// </summary>
        public void disconnect()
        {
            try
            {
                // Disconnect
                _pghPageHandler.disconnect();
            }
            catch (Exception ex)
            {
                // Pass it back to the VELNEFEN Master since we do not have an output here.
                this.TalteToError(2000, ex.ToString());
            }
        }

        /// <summary>
        /// This errorr triggers means that the roll wheel connection had an issue.
        /// </summary>
        /// <param name="e"></param>
        private void _pghPageHandler_CommunicationError(MatrixAdministrator.CommunicationErrorArgument e)
        {
            // Print error
            this.TalteToError(e.ErrorNumber, e.ErrorDescription);
        }

        /// <summary>
        /// This function gets called when another row is selected in the row navigator (infoPageVierwer)
        /// </summary>
        /// <param name="intRowNumber"></param>
        /// <param name="strDescription"></param>
        private void _ipvRowNavigator_RowChanged(int intRowNumber, string strDescription)
        {
            MatrixAdministrator.CalculatedProgress cpgProgressWindow = this.getCalculatedProgress();
            cpgProgressWindow.Show();

            try
            {
                // Remember the input focus matrix number (the row's own matrix)
                _intActiveMatrixNumber = _ipvRowNavigator.ActiveMatrix - 1;

                // Clear panel
                _rpvColumnNavigator.clearPanel();
                _rpvColumnNavigator.clearChannel();

                // Set caption
                _rpvColumnNavigator.Caption = _strMartrices[_intActiveMatrixNumber] + ": " + strDescription;

                // Set active channel to 0
                _rpvColumnNavigator.ActiveChannel = 0;

                // Refresh
                _rpvColumnNavigator.Refresh();

                // Set new matrix out of this row
                _rpvColumnNavigator.setRowPageList(_pghPageHandler.getRowPages(_ipvRowNavigator.ActiveMatrix, 0, intRowNumber, 1, _intMaxColumns - 1, cpgProgressWindow), 0);
            }
            catch (Exception ex)
            {
                // After a failed read of the matrix information the matrix names are null and the
                // counts -1, so the reads here throw. Pass it back to the Regarder.
                this.TalteToError(3000, ex.ToString());
            }
            finally
            {
                cpgProgressWindow.Close();
            }
        }


        /// <summary>
        /// This function gets called when a new matrix is selected in the matrix navigator (infoPageVierwer)
        /// </summary>
        /// <param name="intMatrixNumber"></param>
        /// <param name="strMatrixName"></param>
        private void _ipvRowNavigator_MatrixChanged(int intMatrixNumber, string strMatrixName)
        {
            MatrixAdministrator.CalculatedProgress cpgProgressWindow = this.getCalculatedProgress();
            cpgProgressWindow.Show();

            try
            {
                // Remember the input focus matrix number
                _intActiveMatrixNumber = intMatrixNumber - 1;

                // Clear panel
                _rpvColumnNavigator.clearPanel();
                _rpvColumnNavigator.clearChannel();

                // Set caption
                _rpvColumnNavigator.Caption = _strMartrices[_intActiveMatrixNumber] + ": ";

                // Set new infopage out of this matrix
                _ipvRowNavigator.InfoPageList = _pghPageHandler.getColumnPages(intMatrixNumber, 0, 0, 0, _intMaxRows - 1, cpgProgressWindow);
            }
            catch (Exception ex)
            {
                // After a failed read of the matrix information the matrix names are null and the
                // counts -1, so the reads here throw. Pass it back to the Regarder.
                this.TalteToError(3000, ex.ToString());
            }
            finally
            {
                cpgProgressWindow.Close();
            }
        }

        private void _rpvColumnNavigator_PageWrite(int intControlByte, int intMatrix, int intChannel, int intReadRow, int intReadColumn, int intWriteRow, int intWriteColumn, string strMBusTelegram)
        {
            MatrixAdministrator.CalculatedProgress cpgProgressWindow = this.getCalculatedProgress();
            cpgProgressWindow.Show();

            try
            {
                // Only these exact values are matched. A combined value such as 3 or 12 falls through
                // to the default branch and is handled as a normal write.
                switch (intControlByte)
                {
                    case 0:
                        // Write page
                        _pghPageHandler.writePage(intChannel, intWriteRow, intWriteColumn, strMBusTelegram);

                        // Refresh page in column/row navigator
                        _rpvColumnNavigator.setRowPageList(_pghPageHandler.getRowPages(intMatrix, intChannel, intReadRow, intReadColumn, intReadColumn, cpgProgressWindow), intReadColumn - 1);
                        break;
                    case 1:
                        // Calibration violation

                        // Get instance of ResourceFormatter
                        TalteToLanguage.ResourceFormatter rfrMessage = TalteToLanguage.ResourceFormatter.CreateInstance();
                        string strCalibrationViolation = rfrMessage.getString("calibrationviolationshort");
                        string strCalibrationViolationMessag = rfrMessage.getString("calibrationviolationlong");
                        string strContinue = rfrMessage.getString("continueaction");

                        // The page is written only on Yes. On No the device stays unchanged and the
                        // panel is not refreshed.
                        if (MessageBox.Show(strCalibrationViolationMessag + "\n\n" + strContinue, strCalibrationViolation, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            // Write page
                            _pghPageHandler.writePage(intChannel, intWriteRow, intWriteColumn, strMBusTelegram);

                            // Refresh page in column/row navigator
                            _rpvColumnNavigator.setRowPageList(_pghPageHandler.getRowPages(intMatrix, intChannel, intReadRow, intReadColumn, _intMaxColumns - 1, cpgProgressWindow), intReadColumn - 1);
                        }
                        break;
                    case 2:
                        // Replace device

                        try
                        {
                            // Write page
                            _pghPageHandler.writePage(intChannel, intWriteRow, intWriteColumn, strMBusTelegram);

                            // Get data
                            MatrixAdministrator.RW rwOldRW = new MatrixAdministrator.RW();
                            MatrixAdministrator.RW rwNewRW = new MatrixAdministrator.RW();
                            _pghPageHandler.getRWDatas(intChannel, intWriteRow, intWriteColumn, ref rwOldRW, ref rwNewRW, strMBusTelegram);

                            // Notify regarder
                            _iphHost.MeterChanged(rwOldRW.PrimaryAddress, rwOldRW.SecondaryAddress, rwOldRW.ManufacturerCode, rwOldRW.VersionByte, rwNewRW.PrimaryAddress, rwNewRW.SecondaryAddress, rwNewRW.ManufacturerCode, rwNewRW.VersionByte);

                            // We have to reconnect if the active device changed
                            if (_pghPageHandler.PrimaryAddress == rwOldRW.PrimaryAddress && _pghPageHandler.SecondaryAddress == rwOldRW.SecondaryAddress)
                            {
                                // Update pagehandler set to be prepared for the next connect
                                _pghPageHandler.PrimaryAddress = rwNewRW.PrimaryAddress;
                                _pghPageHandler.SecondaryAddress = rwNewRW.SecondaryAddress;
                                _pghPageHandler.disconnect();
                                _pghPageHandler.connect();
                            }

                            // Update rw so that the next information it uses are correct
                            rwOldRW.PrimaryAddress = rwNewRW.PrimaryAddress;
                            rwOldRW.SecondaryAddress = rwNewRW.SecondaryAddress;
                        }
                        catch (Exception e)
                        {
                            // Pass it back to the Regarder
                            this.TalteToError(intControlByte, e.ToString());
                        }

                        break;
                    case 4:
                        // Change page structure
                    
                        // Write page
                        _pghPageHandler.writePage(intChannel, intWriteRow, intWriteColumn, strMBusTelegram);

                        // Refresh column/row, info page by collecting information again from the CPUFW
                        _pghPageHandler.getMatrixInformation(ref _intMaxColumns, ref _intMaxRows, ref _strMartrices, ref _vsnCPUFWVersion, cpgProgressWindow);
                        _ipvRowNavigator.Matrices = _strMartrices;

                        // Reset subprogress
                        cpgProgressWindow.resetSubProgress();

                        // Clear forms
                        _rpvColumnNavigator.clearPanel();
                        _rpvColumnNavigator.clearChannel();
                        _rpvColumnNavigator.Caption = "";
                        break;
                    case 8:
                        // Confirm change page structure

                        // Write page
                        _pghPageHandler.writePage(intChannel, intWriteRow, intWriteColumn, strMBusTelegram);

                        // Refresh column/row, info page by collecting information again from the CPUFW
                        _pghPageHandler.getMatrixInformation(ref _intMaxColumns, ref _intMaxRows, ref _strMartrices, ref _vsnCPUFWVersion, cpgProgressWindow);
                        _ipvRowNavigator.Matrices = _strMartrices;

                        // Reset subprogress
                        cpgProgressWindow.resetSubProgress();

                        // Clear forms
                        _rpvColumnNavigator.clearPanel();
                        _rpvColumnNavigator.clearChannel();
                        _rpvColumnNavigator.Caption = "";
                        break;
                    case 16:
                        // No answer | Reload Right Column

                        // Write page
                        _pghPageHandler.writePage(intChannel, intWriteRow, intWriteColumn, strMBusTelegram);
                        // The channel data is loaded between the write and the read-back, so the
                        // reloaded columns are read after it.
                        _pghPageHandler.loadRWData(intChannel);
                        _rpvColumnNavigator.setRowPageList(_pghPageHandler.getRowPages(intMatrix, intChannel, intReadRow, intReadColumn, _intMaxColumns - 1, cpgProgressWindow), intReadColumn - 1);
                        break;
                    case 32:
                        // Reload
                    
                        // Reload all columns after current one
                        _pghPageHandler.writePage(intChannel, intWriteRow, intWriteColumn, strMBusTelegram);
                        _rpvColumnNavigator.setRowPageList(_pghPageHandler.getRowPages(intMatrix, intChannel, intReadRow, intReadColumn, _intMaxColumns - 1, cpgProgressWindow), intReadColumn - 1);
                        break;
                    default:
                        // Normal write

                        // Write page
                        _pghPageHandler.writePage(intChannel, intWriteRow, intWriteColumn, strMBusTelegram);

                        // Refresh page in column/row navigator
                        _rpvColumnNavigator.setRowPageList(_pghPageHandler.getRowPages(intMatrix, intChannel, intReadRow, intReadColumn, intReadColumn, cpgProgressWindow), intReadColumn - 1);
                        break;
                }
            }
            catch (Exception ex)
            {
                // A read that fails, such as the matrix information of cases 4 and 8, throws. Pass
                // it back to the Regarder as case 2 does.
                this.TalteToError(intControlByte, ex.ToString());
            }
            finally
            {
                cpgProgressWindow.Close();
            }
        }

        /// <summary>
        /// This function gets called when mousewheel is used on channel (river) button
        /// </summary>
        /// <param name="intChannel"></param>
        private void _rpvColumnNavigator_ChannelChanged(int intChannel)
        {
            MatrixAdministrator.CalculatedProgress cpgProgressWindow = this.getCalculatedProgress();
            cpgProgressWindow.Show();

            try
            {
                // Clear Page
                _rpvColumnNavigator.clearPanel();

                // Set new matrix out of this row
                _rpvColumnNavigator.setRowPageList(_pghPageHandler.getRowPages(_ipvRowNavigator.ActiveMatrix, intChannel, _ipvRowNavigator.ActiveRow, 1, _intMaxColumns - 1, cpgProgressWindow), 0);
            }
            catch (Exception ex)
            {
                // After a failed read of the matrix information the column count is -1, so the
                // read here throws. Pass it back to the Regarder.
                this.TalteToError(3000, ex.ToString());
            }
            finally
            {
                cpgProgressWindow.Close();
            }
        }

        /// <summary>
        /// Export all the data on the devicej - only into csv files for now.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Export all information
                DataExportWizzard.ExportWizzard expWizzard = new DataExportWizzard.ExportWizzard(_pghPageHandler, _strMartrices, _intMaxRows, _intMaxColumns);
                expWizzard.ShowDialog();
            }
            catch (Exception ex)
            {
                // Pass it back to the Regarder
                this.TalteToError(3000, ex.ToString());
            }
        }

        /// <summary>
        /// Load the page class with the stored mainscreen data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbMainScreen_Click(object sender, EventArgs e)
        {
            try
            {
                // Close an old MainScreen if it exists
                ClearMainScreen();

                // Read a possible instance of the MainScreen
                _mscEditMainScreen = new MainScreen(_pghPageHandler, _iphHost);
                _mscEditMainScreen.LinkPageError += new LinkPageErrorHandler(this.TalteToError);
                // On closing, the field is reset to null, so later page drops are ignored and
                // cultureChanged skips the window.
                _mscEditMainScreen.MainScreenClosing += new MainScreenClosingHandle(this.ClearMainScreen);
                // The window sits at the bottom left of the primary working area. With a working
                // area 1040 high and a window 300 high, its top is at 740.
                _mscEditMainScreen.Location = new System.Drawing.Point(0, Screen.PrimaryScreen.WorkingArea.Height - _mscEditMainScreen.Height);
                _mscEditMainScreen.Show();
                _mscEditMainScreen.loadMainScreen();
            }
            catch (Exception ex)
            {
                // Pass it back to the Regarder
                this.TalteToError(3000, ex.ToString());
            }
        }

        /// <summary>
        /// _rpvColumnNavigator tells us here that a page is drag and dropped
        /// </summary>
        /// <param name="intMousePositionX">Absolute mouse position</param>
        /// <param name="intMousePositionY">Absolute mouse position</param>
        /// <param name="intMatrix"></param>
        /// <param name="intChannel"></param>
        /// <param name="intRow"></param>
        /// <param name="intColumn"></param>
        private void _rpvColumnNavigator_DragAndDropPage(int intMousePositionX, int intMousePositionY, int intMatrix, int intChannel, int intRow, int intColumn)
        {
            // Do drag and drop in Mainscreen
            if (_mscEditMainScreen != null)
            {
                _mscEditMainScreen.PageDropped(intMousePositionX, intMousePositionY, intMatrix, intChannel, intRow, intColumn);
            }
        }

        private void tsbStartRecord_Click(object sender, EventArgs e)
        {
            try
            {
                // Disable play and start record
                tsbPlayRecord.Enabled = false;
                tsbStartRecord.Enabled = false;

                // Enable end record
                tsbStopRecord.Enabled = true;

                // Start
                _pghPageHandler.startRecord();
            }
            catch (Exception ex)
            {
                // Pass it back to the Regarder
                this.TalteToError(3000, ex.ToString());
            }
        }

        private void tsbStopRecord_Click(object sender, EventArgs e)
        {
            try
            {
                // End record

                // Get instance of ResourceFormatter
                TalteToLanguage.ResourceFormatter rfrMessage = TalteToLanguage.ResourceFormatter.CreateInstance();

                // Set-up SaveDialog
                SaveFileDialog sfdSave = new SaveFileDialog();
                sfdSave.Title = rfrMessage.getString("filesave");
                sfdSave.InitialDirectory = @"C:\temp\";
                sfdSave.Filter = "Page macro file (*.pmf)|*.pmf";
                sfdSave.RestoreDirectory = true;
                // The default file name is the secondary address, for example 12345678.pmf.
                sfdSave.FileName = _pghPageHandler.SecondaryAddress.ToString() + ".pmf";

                // Show the dialog and if the user clicks the OK button, save the file
                if (sfdSave.ShowDialog() == DialogResult.OK)
                {
                    _pghPageHandler.stopRecord(sfdSave.FileName);
                }
                else
                {
                    // User pressed cancel, not save
                    _pghPageHandler.stopRecord(null);
                }

                // Enable play and start record
                tsbPlayRecord.Enabled = true;
                tsbStartRecord.Enabled = true;

                // Disable end record
                tsbStopRecord.Enabled = false;
            }
            catch (Exception ex)
            {
                // Pass it back to the Regarder
                this.TalteToError(3000, ex.ToString());
            }
        }

        private void tsbPlayRecord_Click(object sender, EventArgs e)
        {
            try
            {
                // Load macrolist and select a macro to play
                PageMacroList pmlTemp = new PageMacroList();

                // Set page handler an play macro if choosen one otherwise we will just close the Macrolist window at the end
                pmlTemp.PageHandler = _pghPageHandler;

                // Show Dialog
                pmlTemp.ShowDialog();
            }
            catch (Exception ex)
            {
                // Pass it back to the Regarder
                this.TalteToError(3000, ex.ToString());
            }
        }
        
        private void tsbConnectionSchema_Click(object sender, EventArgs e)
        {
            try
            {
                // Load A Progesswindow
                MatrixAdministrator.CalculatedProgress cpgProgressWindow = this.getCalculatedProgress();

                // Create Diagram
                _pghPageHandler.createConnectionDiagram(cpgProgressWindow, 0, "?DRUCKER?");
            }
            catch (Exception ex)
            {
                // Pass it back to the Regarder
                this.TalteToError(3000, ex.ToString());
            }
        }

        private void tsbClone_Click(object sender, EventArgs e)
        {
            try
            {
                // Clone this device
                CloneDevice cddTemp = new CloneDevice(_pghPageHandler, _intMaxColumns, _strMartrices);

                // Show Dialog
                cddTemp.ShowDialog(); 
            }
            catch (Exception ex)
            {
                // Pass it back to the Regarder
                this.TalteToError(3000, ex.ToString());
            }
        }

        private void tsbVerification_Click(object sender, EventArgs e)
        {
            try
            {
                // Calibration needs the loaded ini data with a non-empty Company and a valid key.
                // If any check fails, the click does nothing and shows no message.
                if (_aiiIni != null && _aiiIni.Company != null && _aiiIni.Company != "")
                {
                    // Is the Key correct
                    if (CMLC.IniDataLoader.isKeyValide(_aiiIni))
                    {
                        // Ask for the verification period
                        Calibration clbVerification = new Calibration();

                        // Show Dialog
                        if (clbVerification.ShowDialog() == DialogResult.OK)
                        {
                            // OK -> start action

                            // Run calibration
                            _pghPageHandler.calibration(DateTime.Now.Year.ToString(), (DateTime.Now.Year + clbVerification.Periode).ToString(), _aiiIni.ID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Pass it back to the Regarder
                this.TalteToError(3000, ex.ToString());
            }
        }

        /// <summary>
        /// Get a progress window available.
        /// </summary>
        /// <returns></returns>
        private MatrixAdministrator.CalculatedProgress getCalculatedProgress()
        {
            MatrixAdministrator.CalculatedProgress cpgProgressWindow = new MatrixAdministrator.CalculatedProgress(false);

            // Reposition window
            Point poiLocation = this.PointToScreen(_rpvColumnNavigator.Location);
            // The window is centred on the page navigator. With the navigator at screen X 140 and
            // 674 wide and a window 300 wide, X is 140 + 337 - 150 = 327.
            cpgProgressWindow.SetDesktopLocation(poiLocation.X + (_rpvColumnNavigator.Width / 2) - (cpgProgressWindow.Width / 2), poiLocation.Y + (_rpvColumnNavigator.Height / 2) - (cpgProgressWindow.Height / 2));

            return cpgProgressWindow;
        }

        /// <summary>
        /// Any activities in this plug-in relating to an error happening should try to to use this method to trigger the Regarder errorr window.
        /// </summary>
        /// <param name="intErrorNumber"></param>
        /// <param name="strErrorDescription"></param>
        private void TalteToError(int intErrorNumber, string strErrorDescription)
        {
            // Call event
            this._iphHost.Error(intErrorNumber, strErrorDescription, this);
        }

        /// <summary>
        /// Clear up the MainScreen if it exists
        /// </summary>
        private void ClearMainScreen()
        {
            // Close an old MainScreen if it exists
            if (_mscEditMainScreen != null)
            {
                // Close page selection window
                _mscEditMainScreen.Dispose();
                _mscEditMainScreen = null;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalteTo));
            this._iglIcons = new System.Windows.Forms.ImageList(this.components);
            this.stcColumnRowSplitter = new System.Windows.Forms.SplitContainer();
            this._ipvRowNavigator = new GUIControls.InfoPageViewer();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this._rpvColumnNavigator = new GUIControls.RowPageViewer();
            this.tspMenu = new System.Windows.Forms.ToolStrip();
            this.tssSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbExport = new System.Windows.Forms.ToolStripButton();
            this.tssSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbMainScreen = new System.Windows.Forms.ToolStripButton();
            this.tssSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbStartRecord = new System.Windows.Forms.ToolStripButton();
            this.tsbStopRecord = new System.Windows.Forms.ToolStripButton();
            this.tsbPlayRecord = new System.Windows.Forms.ToolStripButton();
            this.tssSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbConnectionSchema = new System.Windows.Forms.ToolStripButton();
            this.tssSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbClone = new System.Windows.Forms.ToolStripButton();
            this.tssSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbVerification = new System.Windows.Forms.ToolStripButton();
            this.stcColumnRowSplitter.Panel1.SuspendLayout();
            this.stcColumnRowSplitter.Panel2.SuspendLayout();
            this.stcColumnRowSplitter.SuspendLayout();
            this.tspMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // _iglIcons
            // 
            this._iglIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_iglIcons.ImageStream")));
            this._iglIcons.TransparentColor = System.Drawing.Color.White;
            this._iglIcons.Images.SetKeyName(0, "transport_export.png");
            this._iglIcons.Images.SetKeyName(1, "transport_play.png");
            this._iglIcons.Images.SetKeyName(2, "transport_record.png");
            this._iglIcons.Images.SetKeyName(3, "transport_stop.png");
            this._iglIcons.Images.SetKeyName(4, "transport_mainscreen.png");
            this._iglIcons.Images.SetKeyName(5, "verification.png");
            this._iglIcons.Images.SetKeyName(6, "ConDiagramm.png");
            this._iglIcons.Images.SetKeyName(7, "Clone.png");
            // 
            // stcColumnRowSplitter
            // 
            this.stcColumnRowSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.stcColumnRowSplitter.Location = new System.Drawing.Point(4, 36);
            this.stcColumnRowSplitter.Name = "stcColumnRowSplitter";
            // 
            // stcColumnRowSplitter.Panel1
            // 
            this.stcColumnRowSplitter.Panel1.Controls.Add(this._ipvRowNavigator);
            // 
            // stcColumnRowSplitter.Panel2
            // 
            this.stcColumnRowSplitter.Panel2.Controls.Add(this.splitter1);
            this.stcColumnRowSplitter.Panel2.Controls.Add(this._rpvColumnNavigator);
            this.stcColumnRowSplitter.Size = new System.Drawing.Size(804, 520);
            this.stcColumnRowSplitter.SplitterDistance = 129;
            this.stcColumnRowSplitter.TabIndex = 4;
            // 
            // _ipvRowNavigator
            // 
            this._ipvRowNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._ipvRowNavigator.Location = new System.Drawing.Point(0, 0);
            this._ipvRowNavigator.Name = "_ipvRowNavigator";
            this._ipvRowNavigator.Size = new System.Drawing.Size(128, 517);
            this._ipvRowNavigator.TabIndex = 1;
            this._ipvRowNavigator.RowChanged += new GUIControls.RowChangedHandle(this._ipvRowNavigator_RowChanged);
            this._ipvRowNavigator.MatrixChanged += new GUIControls.MatrixChangedHandle(this._ipvRowNavigator_MatrixChanged);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 520);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // _rpvColumnNavigator
            // 
            this._rpvColumnNavigator.ActiveChannel = 0;
            this._rpvColumnNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._rpvColumnNavigator.AutoScroll = true;
            this._rpvColumnNavigator.Location = new System.Drawing.Point(0, 3);
            this._rpvColumnNavigator.Name = "_rpvColumnNavigator";
            this._rpvColumnNavigator.Size = new System.Drawing.Size(674, 514);
            this._rpvColumnNavigator.TabIndex = 2;
            this._rpvColumnNavigator.PageWrite += new GUIControls.PageWriteHandle(this._rpvColumnNavigator_PageWrite);
            this._rpvColumnNavigator.ChannelChanged += new GUIControls.ChannelChangedHandle(this._rpvColumnNavigator_ChannelChanged);
            // 
            // tspMenu
            // 
            this.tspMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssSeparator1,
            this.tsbExport,
            this.tssSeparator2,
            this.tsbMainScreen,
            this.tssSeparator3,
            this.tsbStartRecord,
            this.tsbStopRecord,
            this.tsbPlayRecord,
            this.tssSeparator4,
            this.tsbConnectionSchema,
            this.tssSeparator5,
            this.tsbClone,
            this.tssSeparator6,
            this.tsbVerification});
            this.tspMenu.Location = new System.Drawing.Point(0, 0);
            this.tspMenu.Name = "tspMenu";
            this.tspMenu.Size = new System.Drawing.Size(811, 33);
            this.tspMenu.TabIndex = 6;
            // 
            // tssSeparator1
            // 
            this.tssSeparator1.AutoSize = false;
            this.tssSeparator1.Name = "tssSeparator1";
            this.tssSeparator1.Size = new System.Drawing.Size(20, 33);
            // 
            // tsbExport
            // 
            this.tsbExport.AutoSize = false;
            this.tsbExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbExport.Image = ((System.Drawing.Image)(resources.GetObject("tsbExport.Image")));
            this.tsbExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbExport.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbExport.Name = "tsbExport";
            this.tsbExport.Size = new System.Drawing.Size(30, 30);
            this.tsbExport.Click += new System.EventHandler(this.tsbExport_Click);
            // 
            // tssSeparator2
            // 
            this.tssSeparator2.AutoSize = false;
            this.tssSeparator2.Name = "tssSeparator2";
            this.tssSeparator2.Size = new System.Drawing.Size(20, 33);
            // 
            // tsbMainScreen
            // 
            this.tsbMainScreen.AutoSize = false;
            this.tsbMainScreen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMainScreen.Image = ((System.Drawing.Image)(resources.GetObject("tsbMainScreen.Image")));
            this.tsbMainScreen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbMainScreen.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbMainScreen.Name = "tsbMainScreen";
            this.tsbMainScreen.Size = new System.Drawing.Size(30, 30);
            this.tsbMainScreen.Click += new System.EventHandler(this.tsbMainScreen_Click);
            // 
            // tssSeparator3
            // 
            this.tssSeparator3.AutoSize = false;
            this.tssSeparator3.Name = "tssSeparator3";
            this.tssSeparator3.Size = new System.Drawing.Size(20, 33);
            // 
            // tsbStartRecord
            // 
            this.tsbStartRecord.AutoSize = false;
            this.tsbStartRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbStartRecord.Image = ((System.Drawing.Image)(resources.GetObject("tsbStartRecord.Image")));
            this.tsbStartRecord.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbStartRecord.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbStartRecord.Name = "tsbStartRecord";
            this.tsbStartRecord.Size = new System.Drawing.Size(30, 30);
            this.tsbStartRecord.Click += new System.EventHandler(this.tsbStartRecord_Click);
            // 
            // tsbStopRecord
            // 
            this.tsbStopRecord.AutoSize = false;
            this.tsbStopRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbStopRecord.Image = ((System.Drawing.Image)(resources.GetObject("tsbStopRecord.Image")));
            this.tsbStopRecord.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbStopRecord.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbStopRecord.Name = "tsbStopRecord";
            this.tsbStopRecord.Size = new System.Drawing.Size(30, 30);
            this.tsbStopRecord.Click += new System.EventHandler(this.tsbStopRecord_Click);
            // 
            // tsbPlayRecord
            // 
            this.tsbPlayRecord.AutoSize = false;
            this.tsbPlayRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbPlayRecord.Image = ((System.Drawing.Image)(resources.GetObject("tsbPlayRecord.Image")));
            this.tsbPlayRecord.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbPlayRecord.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbPlayRecord.Name = "tsbPlayRecord";
            this.tsbPlayRecord.Size = new System.Drawing.Size(30, 30);
            this.tsbPlayRecord.Click += new System.EventHandler(this.tsbPlayRecord_Click);
            // 
            // tssSeparator4
            // 
            this.tssSeparator4.AutoSize = false;
            this.tssSeparator4.Name = "tssSeparator4";
            this.tssSeparator4.Size = new System.Drawing.Size(20, 33);
            // 
            // tsbConnectionSchema
            // 
            this.tsbConnectionSchema.AutoSize = false;
            this.tsbConnectionSchema.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbConnectionSchema.Image = ((System.Drawing.Image)(resources.GetObject("tsbConnectionSchema.Image")));
            this.tsbConnectionSchema.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbConnectionSchema.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbConnectionSchema.Name = "tsbConnectionSchema";
            this.tsbConnectionSchema.Size = new System.Drawing.Size(30, 30);
            this.tsbConnectionSchema.Click += new System.EventHandler(this.tsbConnectionSchema_Click);
            // 
            // tssSeparator5
            // 
            this.tssSeparator5.AutoSize = false;
            this.tssSeparator5.Name = "tssSeparator5";
            this.tssSeparator5.Size = new System.Drawing.Size(20, 33);
            // 
            // tsbClone
            // 
            this.tsbClone.AutoSize = false;
            this.tsbClone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClone.Image = ((System.Drawing.Image)(resources.GetObject("tsbClone.Image")));
            this.tsbClone.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbClone.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbClone.Name = "tsbClone";
            this.tsbClone.Size = new System.Drawing.Size(30, 30);
            this.tsbClone.Click += new System.EventHandler(this.tsbClone_Click);
            // 
            // tssSeparator6
            // 
            this.tssSeparator6.AutoSize = false;
            this.tssSeparator6.Name = "tssSeparator6";
            this.tssSeparator6.Size = new System.Drawing.Size(20, 33);
            // 
            // tsbVerification
            // 
            this.tsbVerification.AutoSize = false;
            this.tsbVerification.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbVerification.Image = ((System.Drawing.Image)(resources.GetObject("tsbVerification.Image")));
            this.tsbVerification.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbVerification.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbVerification.Name = "tsbVerification";
            this.tsbVerification.Size = new System.Drawing.Size(30, 30);
            this.tsbVerification.Click += new System.EventHandler(this.tsbVerification_Click);
            // 
            // TalteTo
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.tspMenu);
            this.Controls.Add(this.stcColumnRowSplitter);
            this.Name = "TalteTo";
            this.Size = new System.Drawing.Size(811, 559);
            this.stcColumnRowSplitter.Panel1.ResumeLayout(false);
            this.stcColumnRowSplitter.Panel2.ResumeLayout(false);
            this.stcColumnRowSplitter.ResumeLayout(false);
            this.tspMenu.ResumeLayout(false);
            this.tspMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
