using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DeviceDriver;
using CyteLor;
using System.Xml.Serialization;
using System.Threading;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;

namespace Device
{

    /// <summary>
    /// Verwaltet alle verfügbaren Geräte.
    /// </summary>
    public class DeviceManager
    {
        /// <summary>
        /// This same list instance is handed to the device-list control and to every COMDevices or
        /// IrDADevices created here. It is therefore cleared and refilled in place, never replaced.
        /// </summary>
        private List<DeviceData> _arlDeviceList = new List<DeviceData>(10);            //ArrayList die alle gefundenen Geräte beinhaltet
        /// <summary>
        /// Null until the AvailableDeviceDrivers setter runs; until then saveMeter names every new
        /// meter "-".
        /// </summary>
        private List<DeviceDriverData> _arlAvailableDeviceDrivers;                      //ArrayList, die alle verfügbaren Gerätetreiber beinhaltet
        private Connection _cntConnectionControl = new Connection();                    //Settings, wie im COM-Error gesucht wird
        private ConnectionSettings _cnsConnectionSettings;                              //Settings zur Kommunikation mit Geräten an der Schnittstelle
        private SearchConditionSettings _scdSearchConditions;                           //Settings für Suchbedingungen
        private BackgroundWorker _bgwSearchThread;                                      //Thread zur Komunikation, der im Hintergrund im COM Fehler sucht
        private DeviceList _dvlDeviceListControl;                                       //Control, in dem die gefundenen Geräte angezeigt werden
        private SearchCondition _scsSerachConditionControl;                             //Control für Suchbedingungen
        private SearchProgress _prgSearchProgress;                                      //dialog für Suchvorgang

        /// <summary>
        /// Event, welcher die Treibersetup-Routine zum Laden eines neuen Treibers für das
        /// Zeigerverfahren anstösst.
        /// </summary>
        public event LoadNewDeviceDriverHandle LoadNewDeviceDriver;

        /// <summary>
        ///     <para>
        ///         Gibt die Settings für die Kommunikation zu Geräten (COM-Error Einstellungen) zurück.
        ///     </para>
        ///     <para>
        ///         Get Accessor
        ///     </para>
        /// </summary>
        public ConnectionSettings ConnectionSettings
        {
            // Null until loadConfiguration has run.
            get { return _cnsConnectionSettings; }
        }

        /// <summary>
        ///     <para>
        ///         Gibt die Suchbedingungen zurück.
        ///     </para>
        ///     <para>
        ///         Get Accessor
        ///     </para>
        /// </summary>
        public SearchConditionSettings SearchConditions
        {
            get { return _scdSearchConditions; }
        }

        /// <summary>
        /// Sets all available device drivers.
        /// </summary>
        public List<DeviceDriverData> AvailableDeviceDrivers
        {
            set
            {
                _arlAvailableDeviceDrivers = value;
                // Renames every device already in the list against the new driver set.
                updateDeviceList();
            }
        }

        /// <summary>
        /// Sets the control to visualize the devices.
        /// </summary>
        public DeviceList DeviceList
        {
            // Any previously set control has its handlers removed and is disposed.
            set { initialiseDeviceList(value); }
        }

        /// <summary>
        /// Sets the search condition control.
        /// </summary>
        public SearchCondition SearchCondition
        {
            set
            {
                _scsSerachConditionControl = value;
                // Hands over the same instance that saveConfiguration writes. Set this only after
                // loadConfiguration, or the control receives null.
                _scsSerachConditionControl.Settings = _scdSearchConditions;
            }
        }


        /// <summary>
        ///     <para>
        ///         Gibt die Connection zurück.
        ///     </para>
        ///     <para>
        ///         Get Accessor
        ///     </para>
        /// </summary>
        public Connection ConnectionControl
        {
            get
            {
                // Refreshes the control from its settings every time it is fetched.
                _cntConnectionControl.updateGUI();
                return _cntConnectionControl;
            }
        }

        
        /// <summary>
        /// Initialises the device-list control
        /// </summary>
        /// <param name="dvlDeviceListControl"></param>
        private void initialiseDeviceList(DeviceList dvlDeviceListControl)
        {
	        //Falls ein altes Device-List Control vorhanden ist, lösche alle Handler
	        if(_dvlDeviceListControl != null)
	        {
		        // Detach the handlers before disposing, so the old control can no longer call into
		        // this manager.
		        _dvlDeviceListControl.LoadDeviceList -= new DeviceListHandle(loadDeviceList);
		        _dvlDeviceListControl.SaveDeviceList -= new DeviceListHandle(saveDeviceList);
		        _dvlDeviceListControl.DeviceChanged -= new DeviceChangedHandle(DeviceChanged);
		        _dvlDeviceListControl.Dispose();
		        _dvlDeviceListControl = null;
	        }
	
	        //Setze neue Referenz auf Device List Control
	        _dvlDeviceListControl = dvlDeviceListControl;
	
	        //Teile Device List Control alle verfügbaren Geräte mit
	        _dvlDeviceListControl.Devices = this._arlDeviceList;
	
	        //Füge Eventhandler zu Device List Control hinzu
	        _dvlDeviceListControl.LoadDeviceList += new DeviceListHandle(loadDeviceList);
	        _dvlDeviceListControl.SaveDeviceList += new DeviceListHandle(saveDeviceList);
	        _dvlDeviceListControl.DeviceChanged += new DeviceChangedHandle(DeviceChanged);
        }


        /// <summary>
        /// Lädt Konfigurationsdaten aus einer Datei und hinterlegt sie in den internen Arrays.
        /// </summary>
        /// <param name="strPath">Dateipfad, aus welcher die Information geladen werden soll</param>
        public void loadConfiguration(string strPath)
        {
	        // File names are appended directly, so strPath must end with a separator. For example,
	        // "C:\cfg\" gives "C:\cfg\ConnectionSettings.ini".
	        if(!Directory.Exists(strPath + ""))
	        {
		        Directory.CreateDirectory(strPath + "");
	        }		
	
	        // loadObject never returns null: a missing or unreadable file yields a default
	        // instance. Both fields and the culture settings are therefore always set after these
	        // lines.
	        _cnsConnectionSettings = (ConnectionSettings)loadObject(strPath + "ConnectionSettings.ini", typeof(ConnectionSettings));
	        _scdSearchConditions = (SearchConditionSettings)loadObject(strPath + "SearchConditions.ini", typeof(SearchConditionSettings));
	        CultureSettings cltCultureSettings = (CultureSettings)loadObject(strPath + "CultureSettings.ini", typeof(CultureSettings));
	
	        // The connection control receives the same instance, so its edits are what
	        // saveConfiguration later writes.
	        _cntConnectionControl.ConnectionSettings = this._cnsConnectionSettings;
	        // Only the calling thread's cultures are changed. Both the formatting culture and the
	        // UI resource culture take the stored name.
	        System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(cltCultureSettings.Name);
	        System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(cltCultureSettings.Name);
        }


        /// <summary>
        /// Speichert Konfigurationsdaten in angegebene Datei.
        /// </summary>
        /// <param name="strPath">Dateipfad, wo Informationen gespeichert werden sollen</param>
        public void saveConfiguration(string strPath)
        {
	        CultureSettings cltCultureSettings = new CultureSettings();
	        // Only CurrentCulture is stored; loadConfiguration applies that name to both cultures.
	        cltCultureSettings.Name = System.Threading.Thread.CurrentThread.CurrentCulture.Name;

	        saveObejct(strPath + "\\ConnectionSettings.ini", this._cnsConnectionSettings);
	        saveObejct(strPath + "\\SearchConditions.ini", this._scdSearchConditions);
	        saveObejct(strPath + "\\CultureSettings.ini", cltCultureSettings);
        }

        
        /// <summary>
        /// Sucht nach Geräten am angeschlossenen Meßgeräte/Schnittstelle
        /// </summary>
        public void DeviceSearch()
        {
	        // Any previous search worker is cancelled, with a wait of up to 500 ms, and disposed
	        // before a new one starts.
	        cancelThread(_bgwSearchThread, 500);
	
	        //Starte Threads
	        _bgwSearchThread = new BackgroundWorker();
	        _bgwSearchThread.WorkerReportsProgress = true;
	        _bgwSearchThread.WorkerSupportsCancellation = true;
	        _bgwSearchThread.DoWork += new DoWorkEventHandler(Worker_doWork);
	        _bgwSearchThread.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
	        _bgwSearchThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
	        // The worker must start before ShowDialog, which blocks until the dialog is closed by
	        // Worker_RunWorkerCompleted or Progress_CancelSearch. Started from the UI thread, its
	        // ProgressChanged and RunWorkerCompleted are raised on that thread.
	        _bgwSearchThread.RunWorkerAsync();
	
            //Erstelle Suchfortschrittsbalken
            _prgSearchProgress = new SearchProgress();
            _prgSearchProgress.CancelSearch += new CancelSearchHandle(Progress_CancelSearch);
            // The modal loop keeps pumping messages, so progress and completion events are
            // delivered while the dialog is open.
            _prgSearchProgress.ShowDialog();
        }


        /// <summary>
        /// Wird aufgerufen, wenn eine Veränderung bei den Geräten auf der Schnittstelle festgestellt wird.
        /// </summary>
        /// <param name="intOldPrimaryAddress">Alte primäre Adresse</param>
        /// <param name="intOldSecondaryAddress">Alte secondäre Adresse</param>
        /// <param name="strOldManufacturerCode">Alter Herstellercode</param>
        /// <param name="strOldVersion">Alte Version</param>
        /// <param name="intNewPrimaryAddress">Neue primäre Adresse</param>
        /// <param name="intNewSecondaryAddress">Neue secondäre Adresse</param>
        /// <param name="strNewManufacturerCode">Neuer Herstellercode</param>
        /// <param name="strNewVersion">Neue Version</param>
        public void DeviceChanged(int intOldPrimaryAddress, int intOldSecondaryAddress, string strOldManufacturerCode, string strOldVersion,
    							  int intNewPrimaryAddress, int intNewSecondaryAddress, string strNewManufacturerCode, string strNewVersion)
        {
	        // Stays null if no device has both old addresses; null is then passed to
	        // displayDeviceList. Every matching device is changed, and the last match is
	        // displayed.
	        DeviceData dvcDevice = null;
	
	        foreach(DeviceData dvcLoopDevice in this._arlDeviceList)
	        {
		        if(dvcLoopDevice.PrimaryAddress == intOldPrimaryAddress && dvcLoopDevice.SecondaryAddress == intOldSecondaryAddress)
		        {
			        dvcLoopDevice.PrimaryAddress = intNewPrimaryAddress;
			        dvcLoopDevice.SecondaryAddress = intNewSecondaryAddress;
			        dvcDevice = dvcLoopDevice;
		        }
	        }
	
	        this._dvlDeviceListControl.displayDeviceList(dvcDevice);
        }


        /// <summary>
        /// Setzt das Datum und die Uhrzeit eines Gerätes
        /// </summary>
        /// <param name="intPrimaryAddress">Primäre Adresse des Gerätes</param>
        /// <param name="dttDate">Datum+Uhrzeit, welches eingestellt werden soll</param>
        public void setDate(int intPrimaryAddress, DateTime dttDate)
        {
	        // A fresh IDevice is built on each call from the connection category in effect at that
	        // moment.
	        IDevice dvcSpecificDevice = getSpecificDevices(this._cnsConnectionSettings.ConnectionCategory);
	
	        // A false return is reported as a connection error in a modal box that blocks the
	        // caller.
	        if(!dvcSpecificDevice.setDate(this._cnsConnectionSettings.ComPort, this._cnsConnectionSettings.Baudrate, 
									        this._cnsConnectionSettings.TimeoutOffset, intPrimaryAddress, dttDate))
	        {
                MessageBox.Show(ResourceFormatter.CreateInstance().getString("connectionerror"),
                                     ResourceFormatter.CreateInstance().getString("error"),
							         MessageBoxButtons.OK, MessageBoxIcon.Error);
	        }
        }


        /// <summary>
        /// Setzt das Abrechnungsdatum des Gerätes
        /// </summary>
        /// <param name="intPrimaryAddress">Primäre Adresse des Gerätes</param>
        /// <param name="intBillingDateNumber">Nummer des Abrechnungsdatums das geändert wird (bei mehreren möglichen)</param>
        /// <param name="dttDate">Datum+Uhrzeit, welches eingestellt werden soll</param>
        public void setBillingDate(int intPrimaryAddress, int intBillingDateNumber, DateTime dttDate)
        {
	        // Same pattern as setDate: fresh IDevice per call, false shown as a connection error.
	        IDevice dvcSpecificDevice = getSpecificDevices(this._cnsConnectionSettings.ConnectionCategory);
	
	        if(!dvcSpecificDevice.setBillingDate(this._cnsConnectionSettings.ComPort, this._cnsConnectionSettings.Baudrate, 
										           this._cnsConnectionSettings.TimeoutOffset, intPrimaryAddress, intBillingDateNumber, dttDate))
	        {
                MessageBox.Show(ResourceFormatter.CreateInstance().getString("connectionerror"),
                                     ResourceFormatter.CreateInstance().getString("error"),
							         MessageBoxButtons.OK, MessageBoxIcon.Error);
	        }
        }


        /// <summary>
        /// Ändert die Baudrate eines Gerätes
        /// </summary>
        /// <param name="intPrimaryAddress">Eindeutige Identification des Gerätes</param>
        /// <param name="intNewBaudrate">Neue Baudrate, die eingestellt werden soll</param>
        public void setBaudrate(int intPrimaryAddress, int intNewBaudrate)
        {
	        IDevice dvcSpecificDevice = getSpecificDevices(this._cnsConnectionSettings.ConnectionCategory);
	
	        // The meter is addressed at the configured baud rate. The configured setting is not
	        // changed here, so later calls still use the old rate.
	        if(!dvcSpecificDevice.setBaudrate(this._cnsConnectionSettings.ComPort, this._cnsConnectionSettings.Baudrate, 
										            this._cnsConnectionSettings.TimeoutOffset, intPrimaryAddress, intNewBaudrate))
	        {
                MessageBox.Show(ResourceFormatter.CreateInstance().getString("connectionerror"),
                                     ResourceFormatter.CreateInstance().getString("error"),
							         MessageBoxButtons.OK, MessageBoxIcon.Error);
	        }
        }


        /// <summary>
        /// Führt einen Ressettbefehl am Gerät aus
        /// </summary>
        /// <param name="intPrimaryAddress">Primäre Adresse des Gerätes</param>
        public void appReset(int intPrimaryAddress)
        {
	        // Same pattern as setDate: fresh IDevice per call, false shown as a connection error.
	        IDevice dvcSpecificDevice = getSpecificDevices(this._cnsConnectionSettings.ConnectionCategory);
	
	        if(!dvcSpecificDevice.appReset(this._cnsConnectionSettings.ComPort, this._cnsConnectionSettings.Baudrate, 
									        this._cnsConnectionSettings.TimeoutOffset, intPrimaryAddress))
	        {
                MessageBox.Show(ResourceFormatter.CreateInstance().getString("connectionerror"),
                                     ResourceFormatter.CreateInstance().getString("error"),
							         MessageBoxButtons.OK, MessageBoxIcon.Error);
	        }
        }


        #region Thread Handling
        /// <summary>
        /// Sucht Geräte in Thread.
        /// </summary>
        private void Worker_doWork(Object sender, DoWorkEventArgs e)
        {
	        BackgroundWorker bgwWorker = sender as BackgroundWorker;
	        // Runs on the worker thread and reads the settings as they are when the search starts.
	        IDevice dvcSpecificDevice = getSpecificDevices(this._cnsConnectionSettings.ConnectionCategory);

	        switch(this._scdSearchConditions.ConnectionType)
	        {
		        // Complete and unknown connection types take the same path: PrimarySearch with 254
		        // as both bounds.
		        case (int)connCondition.complete:		//Complete
					dvcSpecificDevice.PrimarySearch(bgwWorker, e, this._cnsConnectionSettings.ComPort, this._cnsConnectionSettings.Baudrate,
													this._cnsConnectionSettings.TimeoutOffset, 254, 254);
					break;

		        case (int)connCondition.primary: 		//primär
					// Without DeviceRange, the single address is passed as both lower and upper
					// bound.
					if(this._scdSearchConditions.DeviceRange)
						dvcSpecificDevice.PrimarySearch(bgwWorker, e, this._cnsConnectionSettings.ComPort, this._cnsConnectionSettings.Baudrate,
														this._cnsConnectionSettings.TimeoutOffset, this._scdSearchConditions.PrimaryLowerValue,
														this._scdSearchConditions.PrimaryUpperValue);
					else
						dvcSpecificDevice.PrimarySearch(bgwWorker, e, this._cnsConnectionSettings.ComPort, this._cnsConnectionSettings.Baudrate,
														this._cnsConnectionSettings.TimeoutOffset, this._scdSearchConditions.SinglePrimary,
														this._scdSearchConditions.SinglePrimary);
					break;

		        case (int)connCondition.secondary:	//secundär
					// Same choice as the primary case, with secondary addresses.
					if(this._scdSearchConditions.DeviceRange)
						dvcSpecificDevice.SecondarySearch(bgwWorker, e, this._cnsConnectionSettings.ComPort, this._cnsConnectionSettings.Baudrate,
													      this._cnsConnectionSettings.TimeoutOffset, this._scdSearchConditions.SecondaryLowerValue,
													      this._scdSearchConditions.SecondaryUpperValue);
					else
						dvcSpecificDevice.SecondarySearch(bgwWorker, e, this._cnsConnectionSettings.ComPort, this._cnsConnectionSettings.Baudrate,
														  this._cnsConnectionSettings.TimeoutOffset, this._scdSearchConditions.SingleSecondary,
														  this._scdSearchConditions.SingleSecondary);
					break;

		        default:
					dvcSpecificDevice.PrimarySearch(bgwWorker, e, this._cnsConnectionSettings.ComPort, this._cnsConnectionSettings.Baudrate,
													this._cnsConnectionSettings.TimeoutOffset, 254, 254);
					break;
	        }
        }


        /// <summary>
        /// Wird während des Suchprozesses aufgerufen. Informiert über den Fortschritt.
        /// </summary>
        private void Worker_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
	        // Only DeviceData states are stored; any other progress report is ignored here.
	        if(e.UserState is DeviceData)
	        {
		        DeviceData dvcNewDevice = e.UserState as DeviceData;
		        // Runs on the UI thread, so the list and its control are changed from that thread.
		        this.saveMeter(dvcNewDevice);
	        }
        }


        /// <summary>
        /// Wird ausgeführt, wenn der Suchvorgang endet.
        /// </summary>
        private void Worker_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            //Falls ein Error auf der Schnittstelle passiert ist, während der Suche
            // Shown while the progress dialog is still open: on Mono a box shown after its Close returns at once and ShowDialog never returns.
	        if(!e.Cancelled && (e.Error != null || !((bool)e.Result)))
	        {
                // Reached only when the run was not cancelled. Cancelled is tested first because
                // reading Result of a cancelled run throws. The search driver must set e.Result to
                // a bool, and false (or an exception in the search, e.Error) means an interface error.
                MessageBox.Show(ResourceFormatter.CreateInstance().getString("connectionerror"),
                                     ResourceFormatter.CreateInstance().getString("error"),
							         MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

	        //Stopp Suchfortschrittsbalken
	        if(this._prgSearchProgress != null)
	        {
		        // Null here when the user cancelled, because Progress_CancelSearch already closed
		        // the dialog.
		        this._prgSearchProgress.stopTimer();
		        this._prgSearchProgress.CancelSearch -= new CancelSearchHandle(Progress_CancelSearch);
		        this._prgSearchProgress.Close();
		        this._prgSearchProgress.Dispose();
		        this._prgSearchProgress = null;
	        }
        }


        /// <summary>
        /// Wird ausgeführt, wenn der Anwender die Suche im Suchdialog abbricht.
        /// </summary>
        private void Progress_CancelSearch()
        {
	        //Timer zum Aktualisieren der Statuszeile stoppen
	        this._prgSearchProgress.stopTimer();
	
	        //Thread zur Suche stoppen
	        cancelThread(this._bgwSearchThread, 500);
	
	        //Stopp Suchfortschrittsbalken
	        this._prgSearchProgress.CancelSearch -= new CancelSearchHandle(Progress_CancelSearch);
	        // Closing the dialog ends ShowDialog in DeviceSearch. Nulling the field makes
	        // Worker_RunWorkerCompleted skip the dialog cleanup later.
	        this._prgSearchProgress.Close();
	        this._prgSearchProgress.Dispose();
	        this._prgSearchProgress = null;
        }


        /// <summary>
        /// Überprüft, ob Thread bereits existiert und terminiert ihn
        /// </summary>
        /// <param name="bgwThreadToStop">Referenz auf den zu stoppenden Threat</param>
        /// <param name="intTimeToWaitInMilliSeconds">Zu wartende Zeit</param>
        private void cancelThread(BackgroundWorker bgwThreadToStop, int intTimeToWaitInMilliSeconds)
        {
	        // Nothing to do before the first search.
	        if(bgwThreadToStop != null)
	        {
		        if(bgwThreadToStop.IsBusy)
		        {
			        // CancelAsync only sets CancellationPending; the running search must poll it
			        // to stop.
			        bgwThreadToStop.CancelAsync();
			        // Blocks the calling thread, normally the UI thread, so no worker events are
			        // delivered during the wait.
			        System.Threading.Thread.Sleep(intTimeToWaitInMilliSeconds);
		        }

		        bgwThreadToStop.Dispose();
		        bgwThreadToStop = null;
	        }
        }

        #endregion


        #region Datei-Handling


        /// <summary>
        /// Speichert ein neues Gerät in der DeviceListe
        /// </summary>
        /// <param name="mtrNewMeter">Zeiger auf das neue Gerät</param>
        private void saveMeter(DeviceData mtrNewMeter)
        {
	        // Starts as "-". It takes the DeviceName of any driver whose manufacturer code matches
	        // and lists this version; if several match, the last one wins.
	        mtrNewMeter.DeviceName = "-";
	        bool blListed = false;

	        if(_arlAvailableDeviceDrivers != null)
	        {
		        foreach(DeviceDriverData mdLoopMeterDescription in this._arlAvailableDeviceDrivers)
		        {
			        if(mtrNewMeter.ManufacturerCode == mdLoopMeterDescription.Manufacturercode)
			        {
				        string[] arrDevDescVB = mdLoopMeterDescription.Versionbytes;

				        for(int i = 0; i < arrDevDescVB.Length; i++)
				        {
					        if(mtrNewMeter.Version == arrDevDescVB[i])
					        {
						        mtrNewMeter.DeviceName = mdLoopMeterDescription.DeviceName;
					        }
				        }
			        }
		        }
	        }

	        // A meter equal by DeviceData.Equals to one already listed is not added. The listed
	        // entry keeps its old name.
	        foreach(DeviceData mtrLoopMeter in this._arlDeviceList)
	        {
		        if(mtrNewMeter.Equals(mtrLoopMeter))
		        {
			        blListed = true;
		        }
	        }

	        if(blListed == false)
	        {
		        this._arlDeviceList.Add(mtrNewMeter);

	        }
	        //Aktualisiere DeviceList-Control
	        this._dvlDeviceListControl.Refresh();
        }


        private void saveDeviceList(string strPath)
        {
	        Stream fsFileStream = null;

	        try
	        {
		        // FileMode.Create truncates an existing file. Exceptions propagate to whoever
		        // raised SaveDeviceList.
		        fsFileStream = File.Open(strPath, FileMode.Create);

		        if(fsFileStream != null)
		        {
			        XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<DeviceData>));
			        xmlSerializer.Serialize(fsFileStream, _arlDeviceList);
		        }
	        }
	        finally
	        {
		        if(fsFileStream != null)
			        fsFileStream.Close();
	        }
        }


        /// <summary>
        /// Lädt Gerätelliste aus Datei im XML Format
        /// </summary>
        /// <param name="strPath">Pfad und Name zur XML Datei</param>
        private void loadDeviceList(string strPath)
        {
	        Stream fsFileStream = null;

	        List<DeviceData> arrDeviceList = null;

	        try
	        {
		        // Open or deserialize errors propagate to the caller. The in-memory list is
		        // cleared only after deserialization succeeds, so a bad file leaves it unchanged.
		        fsFileStream = File.Open(strPath, FileMode.Open);

		        if(fsFileStream != null)
		        {
			        XmlSerializer xmlDeserializer = new XmlSerializer(typeof(List<DeviceData>));
			        arrDeviceList = (List<DeviceData>)xmlDeserializer.Deserialize(createSafeXmlReader(fsFileStream));

			        // Refilled in place rather than reassigned, because the control and the device
			        // classes hold this same list instance.
			        this._arlDeviceList.Clear();
			        foreach(DeviceData dvcLoopDevice in arrDeviceList)
			        {
				        this._arlDeviceList.Add(dvcLoopDevice);
			        }
		        }
	        }
	        finally
	        {
		        if(fsFileStream != null)
			        fsFileStream.Close();
	        }
        }

        #endregion


        /// <summary>
        /// LoadNewDeviceDriver
        /// </summary>
        private void DeviceChanged(int intIndex)
        {
	        DeviceData dvdDevice = null;
	
	        // An index outside the list passes a null device to the handlers.
	        if(intIndex >= 0 && intIndex < this._arlDeviceList.Count)
	        {
		        dvdDevice = this._arlDeviceList[intIndex];
	        }

	        // LoadNewDeviceDriver needs a subscriber before the control raises DeviceChanged,
	        // since it is invoked without a null check.
	        LoadNewDeviceDriver(dvdDevice);
        }


        /// <summary>
        /// Ersetzt die Namen der einzelnen Geräte in der Gerätetabelle
        /// </summary>
        private void updateDeviceList()
        {
	        // Does nothing on an empty list. The naming rule matches saveMeter: "-" unless a
	        // driver with a matching manufacturer code lists the version, and the last match wins.
	        if(this._arlDeviceList != null && this._arlDeviceList.Count > 0)
	        {
		        foreach(DeviceData mtrLoopMeter in this._arlDeviceList)
		        {
			        mtrLoopMeter.DeviceName = "-";
			        foreach(DeviceDriverData mdLoopMeterDesc in this._arlAvailableDeviceDrivers)
			        {							
				        if(mtrLoopMeter.ManufacturerCode == mdLoopMeterDesc.Manufacturercode)
				        {
					        string[] arrDevDescVB = mdLoopMeterDesc.Versionbytes;

					        foreach(string strDevDescVB in arrDevDescVB)
					        {
						        if(mtrLoopMeter.Version == strDevDescVB)
						        {
							        mtrLoopMeter.DeviceName = mdLoopMeterDesc.DeviceName;
						        }
					        }
				        }
			        }
		        }
	        }
        }


        #region Hilfsfunktionen

        /// <summary>
        /// Gibt die Referenz auf die Devices wider zurück.
        /// </summary>
        /// <param name="intConnectionCategory">Verbindungstype (Modem, Kabel, IrDA, etc.)</param>
        /// <returns>Devices</returns>
        private IDevice getSpecificDevices(int intConnectionCategory)
        {
	        IDevice dvcDevices = null;

	        // Any category other than IrDA, including unknown values, falls back to COM.
	        switch (intConnectionCategory) 
	        {
		        case (int)connCategory.catCOMDevices:
					dvcDevices = new COMDevices(this._arlDeviceList);
					break;

		        case (int)connCategory.catIrDADevices:
					dvcDevices = new IrDADevices(this._arlDeviceList);
					break;

		        default:
					dvcDevices = new COMDevices(this._arlDeviceList);
					break;
	        }

	        return dvcDevices;
        }


        /// <summary>
        /// Erzeugt einen XML-Reader, der keine DTDs und externen Entitäten verarbeitet.
        /// </summary>
        /// <param name="stmStream">Zu lesender Datenstrom</param>
        /// <returns>XML-Reader</returns>
        private XmlReader createSafeXmlReader(Stream stmStream)
        {
	        XmlReaderSettings xrsSettings = new XmlReaderSettings();
	        // DTDs are skipped, and with no resolver, external entities and documents are not
	        // fetched while reading.
	        xrsSettings.DtdProcessing = DtdProcessing.Ignore;
	        xrsSettings.XmlResolver = null;

	        return XmlReader.Create(stmStream, xrsSettings);
        }


        /// <summary>
        /// Lädt ein Object aus einer Datei.
        /// </summary>
        /// <param name="strFilePath">Dateiname</param>
        /// <param name="tpyType">Typ des ContentObjects</param>
        /// <returns>Geladenes Objekt</returns>
        private object loadObject(string strFilePath, Type tpyType)
        {
	        // This default instance is returned when the file is missing, empty or fails to
	        // deserialize; every exception is swallowed.
	        object objObject = Activator.CreateInstance(tpyType);

	        if(File.Exists(strFilePath))
	        {
		        FileStream fsFileStream = null;
		        try
		        {
			        XmlSerializer xmlDeserializer = new XmlSerializer(tpyType);
			        fsFileStream = File.Open(strFilePath, FileMode.Open, FileAccess.Read);
			        object objLoaded = xmlDeserializer.Deserialize(createSafeXmlReader(fsFileStream));
			        if(objLoaded != null)
				        objObject = objLoaded;
		        }
		        catch(Exception)
		        {			        
		        }
		        finally
		        {
			        if(fsFileStream != null)
				        fsFileStream.Close();
		        }
	        }

	        return objObject;
        }


        /// <summary>
        /// Speichert eine Object in eine Datei.
        /// </summary>
        /// <param name="strFilePath">Dateiname</param>
        /// <param name="objObject">Zu speicherndes Objekt</param>
        private void saveObejct(string strFilePath, object objObject)
        {
	        FileStream fsFileStream = null;
	        try
	        {
		        // Create truncates first. With a null object, the file stays empty, and loadObject
		        // then falls back to defaults.
		        fsFileStream = File.Open(strFilePath, FileMode.Create, FileAccess.Write);
		        if(objObject != null)
		        {
			        XmlSerializer xmlSerializer = new XmlSerializer(objObject.GetType());
			        xmlSerializer.Serialize(fsFileStream, objObject);
		        }
	        }
	        finally
	        {
		        if(fsFileStream != null)
			        fsFileStream.Close();
	        }
        }
        #endregion
    }
}
