/*
 * Implements the main window, which hosts one device-driver plugin at a time, plus a small about
 * dialog. The constructor connects a driver manager, which loads plugins from a machine-wide
 * folder, and a device manager, which loads per-user configuration, to the search, driver-info and
 * device-list controls. A search runs DeviceManager.DeviceSearch, and the device manager's
 * LoadNewDeviceDriver event replaces the active plugin with one matched by manufacturer code and
 * version, then embeds, initializes and connects it. The shared field _ipiActivePlugin is checked
 * by every menu handler, and the broadcast commands disconnect that plugin around each
 * device-manager call and reconnect it afterwards. The menu is rebuilt from resource strings
 * whenever the culture changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PluginInterface;

namespace TALRILIAWinII
{
  /// <summary>
  /// Main form; as IPluginHost it receives the Error and MeterChanged callbacks from the plugin
  /// whose Host is set to this form in DeviceManager_LoadNewDeviceDriver.
  /// </summary>
  public class TALRILIAWinII : System.Windows.Forms.Form, IPluginHost
  {
    /// <summary>
    /// Plugins and documentation live under the machine-wide common application data folder, shared
    /// by all users.
    /// </summary>
    private static string DEVICEDRIVERPATH = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\TALRILIAWinII\\plugins";
    private static string DOCUPATH = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\TALRILIAWinII\\documentation\\";
    /// <summary>
    /// Configuration is per user and ends with a backslash; the same path is passed to
    /// loadConfiguration at startup and saveConfiguration on closing.
    /// </summary>
    private static string CONFIGPATH = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\TALRILIAWinII\\";

    private System.ComponentModel.IContainer components;
    private Device.SearchCondition scsSearchConditions;
    private Device.DeviceList devDeviceList;
    private System.Windows.Forms.Panel pnlLoadedDeviceDriver;
    private System.Windows.Forms.MainMenu mnmMenu;
    private Device.DeviceManager _dvmDeviceManager = new Device.DeviceManager();
    private DeviceDriver.DeviceDriverManager _ddmDeviceDriverManager = new DeviceDriver.DeviceDriverManager();
    private DeviceDriver.DeviceDriverInfo ddiDeviceDriverInfo;
    private System.Windows.Forms.SplitContainer spcMainSplitterContainer;
    private System.Windows.Forms.Splitter sptMainSplitter;
    /// <summary>
    /// Null whenever no driver is loaded, so every use below is guarded by a null check.
    /// </summary>
    private IPlugin _ipiActivePlugin = null;

    /// <summary>
    /// Releases only the designer container; the active plugin is disposed earlier, through
    /// disconnectPlugin in the Closing handler.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TALRILIAWinII));
      this.pnlLoadedDeviceDriver = new System.Windows.Forms.Panel();
      this.mnmMenu = new System.Windows.Forms.MainMenu(this.components);
      this.spcMainSplitterContainer = new System.Windows.Forms.SplitContainer();
      this.scsSearchConditions = new Device.SearchCondition();
      this.ddiDeviceDriverInfo = new DeviceDriver.DeviceDriverInfo();
      this.devDeviceList = new Device.DeviceList();
      this.sptMainSplitter = new System.Windows.Forms.Splitter();
      this.spcMainSplitterContainer.Panel1.SuspendLayout();
      this.spcMainSplitterContainer.Panel2.SuspendLayout();
      this.spcMainSplitterContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlLoadedDeviceDriver
      // 
      this.pnlLoadedDeviceDriver.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.pnlLoadedDeviceDriver.AutoScroll = true;
      this.pnlLoadedDeviceDriver.BackColor = System.Drawing.SystemColors.Control;
      this.pnlLoadedDeviceDriver.Location = new System.Drawing.Point(3, 3);
      this.pnlLoadedDeviceDriver.Name = "pnlLoadedDeviceDriver";
      this.pnlLoadedDeviceDriver.Size = new System.Drawing.Size(557, 558);
      this.pnlLoadedDeviceDriver.TabIndex = 0;
      // 
      // spcMainSplitterContainer
      // 
      this.spcMainSplitterContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.spcMainSplitterContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.spcMainSplitterContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.spcMainSplitterContainer.Location = new System.Drawing.Point(0, 0);
      this.spcMainSplitterContainer.Name = "spcMainSplitterContainer";
      // 
      // spcMainSplitterContainer.Panel1
      // 
      this.spcMainSplitterContainer.Panel1.Controls.Add(this.scsSearchConditions);
      this.spcMainSplitterContainer.Panel1.Controls.Add(this.ddiDeviceDriverInfo);
      this.spcMainSplitterContainer.Panel1.Controls.Add(this.devDeviceList);
      // 
      // spcMainSplitterContainer.Panel2
      // 
      this.spcMainSplitterContainer.Panel2.Controls.Add(this.sptMainSplitter);
      this.spcMainSplitterContainer.Panel2.Controls.Add(this.pnlLoadedDeviceDriver);
      this.spcMainSplitterContainer.Size = new System.Drawing.Size(907, 568);
      this.spcMainSplitterContainer.SplitterDistance = 336;
      this.spcMainSplitterContainer.TabIndex = 12;
      // 
      // scsSearchConditions
      // 
      this.scsSearchConditions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.scsSearchConditions.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.scsSearchConditions.Location = new System.Drawing.Point(5, 3);
      this.scsSearchConditions.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.scsSearchConditions.Name = "scsSearchConditions";
      this.scsSearchConditions.Settings = null;
      this.scsSearchConditions.Size = new System.Drawing.Size(324, 230);
      this.scsSearchConditions.TabIndex = 9;
      this.scsSearchConditions.TabStop = false;
      this.scsSearchConditions.SearchForDevices += new Device.SearchForDevicesHandler(this.searchForDevices);

      // 
      // ddiDeviceDriverInfo
      // 
      this.ddiDeviceDriverInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.ddiDeviceDriverInfo.Location = new System.Drawing.Point(3, 240);
      this.ddiDeviceDriverInfo.Name = "ddiDeviceDriverInfo";
      this.ddiDeviceDriverInfo.Size = new System.Drawing.Size(326, 20);
      this.ddiDeviceDriverInfo.State = DeviceDriver.DeviceDriverInfoState.NOT_CONNECTED;
      this.ddiDeviceDriverInfo.TabIndex = 11;
      this.ddiDeviceDriverInfo.TabStop = false;
      // 
      // devDeviceList
      // 
      this.devDeviceList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.devDeviceList.Devices = null;
      this.devDeviceList.Location = new System.Drawing.Point(5, 266);
      this.devDeviceList.Name = "devDeviceList";
      this.devDeviceList.Size = new System.Drawing.Size(326, 295);
      this.devDeviceList.TabIndex = 7;
      // 
      // sptMainSplitter
      // 
      this.sptMainSplitter.BackColor = System.Drawing.SystemColors.Control;
      this.sptMainSplitter.Location = new System.Drawing.Point(0, 0);
      this.sptMainSplitter.Name = "sptMainSplitter";
      this.sptMainSplitter.Size = new System.Drawing.Size(3, 564);
      this.sptMainSplitter.TabIndex = 0;
      this.sptMainSplitter.TabStop = false;
      // 
      // TALRILIAWinII
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(907, 568);
      this.Controls.Add(this.spcMainSplitterContainer);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Menu = this.mnmMenu;
      this.Name = "TALRILIAWinII";
      this.Text = "TALRILIA Win II";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Closing += new System.ComponentModel.CancelEventHandler(this.TALRILIAWin_Closing);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TALRILIAWinII_FormClosing);
      this.spcMainSplitterContainer.Panel1.ResumeLayout(false);
      this.spcMainSplitterContainer.Panel2.ResumeLayout(false);
      this.spcMainSplitterContainer.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Order matters: controls must exist before they are handed to the managers, the driver path
    /// and logging flag must be set before LoadDeviceDrivers, and AvailableDeviceDrivers is read
    /// only after loading so the device manager sees the loaded list.
    /// </summary>
    public TALRILIAWinII()
    {
      InitializeComponent();
      bool boolLoggingIsOn = checkLogger();
      _ddmDeviceDriverManager.DeviceDriverInfo = ddiDeviceDriverInfo;
      _ddmDeviceDriverManager.DeviceDriverPath = DEVICEDRIVERPATH;
      _ddmDeviceDriverManager.LoggerIsRunning = boolLoggingIsOn;
      _ddmDeviceDriverManager.LoadDeviceDrivers();
      _dvmDeviceManager.loadConfiguration(CONFIGPATH);
      _dvmDeviceManager.AvailableDeviceDrivers = _ddmDeviceDriverManager.AvilableDeviceDrivers;
      _dvmDeviceManager.DeviceList = devDeviceList;
      _dvmDeviceManager.SearchCondition = scsSearchConditions;
      _dvmDeviceManager.LoadNewDeviceDriver += new Device.LoadNewDeviceDriverHandle(this.DeviceManager_LoadNewDeviceDriver);
      // Builds the menu for the startup culture and lets child controls set their texts.
      updateLanguage();
    }

    /// <summary>
    /// Returns true if any command-line argument equals /LOG=ON, ignoring case, so "app.exe
    /// /log=on" gives true and "/LOG=OFF" gives false.
    /// </summary>
    private bool checkLogger()
    {
      bool boolLoggingIsOn = false;
      string[] parameters = System.Environment.GetCommandLineArgs();
      // GetCommandLineArgs puts the program path first, so a length of one means no switches were
      // given; the loop still compares that first element too.
      if (parameters != null && parameters.Length > 1)
      {
        foreach (string parameter in parameters)
        {
          if (parameter.ToUpper().Equals("/LOG=ON"))
          {
            boolLoggingIsOn = true;
          }
        }
      }
      return boolLoggingIsOn;
    }

    /// <summary>
    /// Saves the device manager's configuration to the per-user folder each time the form closes.
    /// </summary>
    private void TALRILIAWinII_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      _dvmDeviceManager.saveConfiguration(CONFIGPATH);
    }

    /// <summary>
    /// Disconnects and disposes the active plugin before the window goes away.
    /// </summary>
    private void TALRILIAWin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      this.disconnectPlugin();
    }

    private void mniDisconnectClick(object sender, System.EventArgs e)
    {
      this.disconnectPlugin();
    }

    /// <summary>
    /// Does nothing when no plugin is loaded; otherwise it disconnects before Dispose, nulls the
    /// field so later handlers skip the plugin, removes its control from the right panel and resets
    /// the info display.
    /// </summary>
    private void disconnectPlugin()
    {
      if (_ipiActivePlugin != null)
      {
        _ipiActivePlugin.disconnect();
        _ipiActivePlugin.Dispose();
        _ipiActivePlugin = null;
        pnlLoadedDeviceDriver.Controls.Clear();
        ddiDeviceDriverInfo.State = DeviceDriver.DeviceDriverInfoState.NOT_CONNECTED;
      }
    }

    private void mniCloseClick(object sender, System.EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// On OK, both the formatting culture and the UI culture are set from the chosen culture, the
    /// menu and controls are relabeled, and the active plugin is told so it can relabel its own
    /// interface.
    /// </summary>
    private void mniLanguageClick(object sender, System.EventArgs e)
    {
      LanguageForm frmLanguage = new LanguageForm();
      if (frmLanguage.ShowDialog() == DialogResult.OK)
      {
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(frmLanguage.ActiveCulture.ToString());
        System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(frmLanguage.ActiveCulture.ToString());
        updateLanguage();
        if (_ipiActivePlugin != null)
        {
          _ipiActivePlugin.cultureChanged();
        }
      }
    }

    /// <summary>
    /// The plugin is disconnected while the connection dialog is open and reconnected only if the
    /// dialog returns Cancel; after any other result it stays disconnected.
    /// </summary>
    private void mniConnectionClick(object sender, System.EventArgs e)
    {
      if (_ipiActivePlugin != null)
      {
        _ipiActivePlugin.disconnect();
      }
      if (_dvmDeviceManager.ConnectionControl.ShowDialog() == DialogResult.Cancel)
      {
        if (_ipiActivePlugin != null)
        {
          _ipiActivePlugin.connect();
        }
      }
    }

    /// <summary>
    /// Shows the driver manager's plugin list dialog modally.
    /// </summary>
    private void mniPluginClick(object sender, System.EventArgs e)
    {
      _ddmDeviceDriverManager.DeviceDriverListForm.ShowDialog();
    }

    /// <summary>
    /// Pattern shared by the broadcast commands: disconnect the plugin, send the command through
    /// the device manager, reconnect; on any exception the full exception text is shown and the
    /// plugin is reconnected, so a failed broadcast does not leave it disconnected.
    /// </summary>
    private void mniDateClick(object sender, System.EventArgs e)
    {
      BroadcastDate frmBroadcastDate = new BroadcastDate();
      if (frmBroadcastDate.ShowDialog() == DialogResult.OK)
      {
        try
        {
          if (_ipiActivePlugin != null)
          {
            _ipiActivePlugin.disconnect();
          }
          _dvmDeviceManager.setDate(255, frmBroadcastDate.DeviceDate); //Broadcast: 255
          if (_ipiActivePlugin != null)
          {
            _ipiActivePlugin.connect();
          }
        }
        catch (Exception ex)
        {
          CyteLor.ResourceFormatter formatError = CyteLor.ResourceFormatter.CreateInstance();
          System.Windows.Forms.MessageBox.Show(ex.ToString(), formatError.getString("error") + ":", MessageBoxButtons.OK, MessageBoxIcon.Error);
          if (_ipiActivePlugin != null)
          {
            _ipiActivePlugin.connect();
          }
        }
      }
    }

    /// <summary>
    /// Same disconnect, broadcast, reconnect pattern, passing the billing date number and the date
    /// chosen in the dialog.
    /// </summary>
    private void mniIBillingDateClick(object sender, System.EventArgs e)
    {
      BroadcastBillingDate frmBroadcastBillingDate = new BroadcastBillingDate();
      if (frmBroadcastBillingDate.ShowDialog() == DialogResult.OK)
      {
        try
        {
          if (_ipiActivePlugin != null)
          {
            _ipiActivePlugin.disconnect();
          }
          _dvmDeviceManager.setBillingDate(255, frmBroadcastBillingDate.BillingDateNumber, frmBroadcastBillingDate.DeviceBillingDate); //Broadcast: 255
          if (_ipiActivePlugin != null) 
          {
            _ipiActivePlugin.connect();
          }
        }
        catch (Exception ex)
        {
          CyteLor.ResourceFormatter formatError = CyteLor.ResourceFormatter.CreateInstance();
          System.Windows.Forms.MessageBox.Show(ex.ToString(), formatError.getString("error") + ":", MessageBoxButtons.OK, MessageBoxIcon.Error);
          if (_ipiActivePlugin != null) 
          {
            _ipiActivePlugin.connect();
          }
        }
      }
    }

    /// <summary>
    /// Same pattern, sending the baud rate chosen in the dialog.
    /// </summary>
    private void mniBaudrateClick(object sender, System.EventArgs e)
    {
      BroadcastBaudrate frmBroadcastBaudrate = new BroadcastBaudrate();
      if (frmBroadcastBaudrate.ShowDialog() == DialogResult.OK)
      {
        try
        {
          if (_ipiActivePlugin != null)
          {
            _ipiActivePlugin.disconnect();
          }
          _dvmDeviceManager.setBaudrate(255, frmBroadcastBaudrate.DeviceBaudrate); //Broadcast: 255
          if (_ipiActivePlugin != null)
          {
            _ipiActivePlugin.connect();
          }
        }
        catch (Exception ex)
        {
          CyteLor.ResourceFormatter formatError = CyteLor.ResourceFormatter.CreateInstance();
          System.Windows.Forms.MessageBox.Show(ex.ToString(), formatError.getString("error") + ":", MessageBoxButtons.OK, MessageBoxIcon.Error);
          if (_ipiActivePlugin != null)
          {
            _ipiActivePlugin.connect();
          }
        }
      }
    }

    /// <summary>
    /// Unlike the other broadcast commands, this runs immediately without a dialog.
    /// </summary>
    private void mniAppResetClick(object sender, System.EventArgs e)
    {
      try
      {
        if (_ipiActivePlugin != null)
        {
          _ipiActivePlugin.disconnect();
        }
        _dvmDeviceManager.appReset(255); //Broadcast: 255
        if (_ipiActivePlugin != null)
        {
          _ipiActivePlugin.connect();
        }
      }
      catch (Exception ex)
      {
        CyteLor.ResourceFormatter formatError = CyteLor.ResourceFormatter.CreateInstance();
        System.Windows.Forms.MessageBox.Show(ex.ToString(), formatError.getString("error") + ":", MessageBoxButtons.OK, MessageBoxIcon.Error);
        if (_ipiActivePlugin != null)
        {
          _ipiActivePlugin.connect();
        }
      }
    }

    private void mniInfoClick(object sender, System.EventArgs e)
    {
      AppInformation frmAppInfo = new AppInformation();
      frmAppInfo.ShowDialog();
    }

    /// <summary>
    /// The clicked item's text is a file name added by updateLanguage; the subfolder is picked
    /// again from the current culture, falling back to "en\\", and Process.Start opens the file
    /// with its associated program, for example DOCUPATH\de\manual.pdf under culture de-DE.
    /// </summary>
    private void mniDocumentationClick(object sender, System.EventArgs e)
    {
      string language = "en\\";
      try
      {
        System.Windows.Forms.MenuItem itmMenu = (System.Windows.Forms.MenuItem)sender;
        if (System.IO.Directory.Exists(DOCUPATH + System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + "\\"))
        {
          language = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + "\\";
        }
        System.Diagnostics.Process.Start(DOCUPATH + language + itmMenu.Text);

      }
      catch (Exception ex)
      {
        CyteLor.ResourceFormatter formatError = CyteLor.ResourceFormatter.CreateInstance();
        System.Windows.Forms.MessageBox.Show(ex.ToString(), formatError.getString("documentation"), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Plugin error reports are shown only in the driver-info control.
    /// </summary>
    public void Error(int intErrorCode, string strErrorMessage, IPlugin Plugin)
    {
      ddiDeviceDriverInfo.error(intErrorCode, strErrorMessage);
    }

    /// <summary>
    /// Forwards a plugin's report that a meter's addresses, manufacturer code or version changed,
    /// passing old and new values so the device manager can update its entry.
    /// </summary>
    public void MeterChanged(int intOldPrimaryAddress, int intOldSecondaryAddress, string strOldManufacturerCode, string strOldVersion, int intNewPrimaryAddress, int intNewSecondaryAddress, string strNewManufacturerCode, string strNewVersion)
    {
      _dvmDeviceManager.DeviceChanged(intOldPrimaryAddress, intOldSecondaryAddress, strOldManufacturerCode, strOldVersion, intNewPrimaryAddress, intNewSecondaryAddress, strNewManufacturerCode, strNewVersion);
    }

    /// <summary>
    /// Clears and rebuilds the whole menu from resource strings for the current culture, so
    /// repeated calls after a language change never duplicate items.
    /// </summary>
    private void updateLanguage()
    {
      mnmMenu.MenuItems.Clear();
      CyteLor.ResourceFormatter formatLanguage = CyteLor.ResourceFormatter.CreateInstance();

      System.IO.FileInfo fileinfo = null;
      string language = "en\\";

      System.Windows.Forms.MenuItem mniApplication = new System.Windows.Forms.MenuItem(formatLanguage.getString("application"));
      System.Windows.Forms.MenuItem mniSettings = new System.Windows.Forms.MenuItem(formatLanguage.getString("settings"));
      System.Windows.Forms.MenuItem mniBroadcast = new System.Windows.Forms.MenuItem(formatLanguage.getString("broadcast"));
      System.Windows.Forms.MenuItem mniHelp = new System.Windows.Forms.MenuItem(formatLanguage.getString("help"));

      mnmMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{mniApplication, mniSettings, mniBroadcast, mniHelp});

      System.Windows.Forms.MenuItem mniDisconnect = new System.Windows.Forms.MenuItem(formatLanguage.getString("disconnect"), new System.EventHandler(this.mniDisconnectClick));
      System.Windows.Forms.MenuItem mniLanguage = new System.Windows.Forms.MenuItem(formatLanguage.getString("language"), new System.EventHandler(this.mniLanguageClick));
      System.Windows.Forms.MenuItem mniClose = new System.Windows.Forms.MenuItem(formatLanguage.getString("close"), new System.EventHandler(this.mniCloseClick));

      mniApplication.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{mniLanguage, mniDisconnect, mniClose});

      System.Windows.Forms.MenuItem mniConnection = new System.Windows.Forms.MenuItem(formatLanguage.getString("connection"), new System.EventHandler(this.mniConnectionClick));
      System.Windows.Forms.MenuItem mniPlugin = new System.Windows.Forms.MenuItem(formatLanguage.getString("plugin"), new System.EventHandler(this.mniPluginClick));

      mniSettings.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{mniConnection, mniPlugin});

      System.Windows.Forms.MenuItem mniDate = new System.Windows.Forms.MenuItem(formatLanguage.getString("date"), new System.EventHandler(this.mniDateClick));
      System.Windows.Forms.MenuItem mniBillingDate = new System.Windows.Forms.MenuItem(formatLanguage.getString("billingdate"), new System.EventHandler(this.mniIBillingDateClick));
      System.Windows.Forms.MenuItem mniBaudrate = new System.Windows.Forms.MenuItem(formatLanguage.getString("communicationspeed"), new System.EventHandler(this.mniBaudrateClick));
      System.Windows.Forms.MenuItem mniAppReset = new System.Windows.Forms.MenuItem(formatLanguage.getString("appreset"), new System.EventHandler(this.mniAppResetClick));

      mniBroadcast.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{mniDate, mniBillingDate, mniBaudrate, mniAppReset});

      System.Windows.Forms.MenuItem mniDocumentation = new System.Windows.Forms.MenuItem(formatLanguage.getString("documentation"));
      System.Windows.Forms.MenuItem mniInfo = new System.Windows.Forms.MenuItem(formatLanguage.getString("info"), new System.EventHandler(this.mniInfoClick));

      // Uses the two-letter language folder, such as "de\\", if it exists, otherwise "en\\"; if
      // neither folder exists Directory.GetFiles throws, and nothing here catches it, including
      // during construction.
      if (System.IO.Directory.Exists(DOCUPATH + System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + "\\"))
      {
        language = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + "\\";
      }
      // Each file in the chosen folder becomes one Help item named after the file, and
      // mniDocumentationClick later rebuilds the path from that name.
      foreach (string filepath in System.IO.Directory.GetFiles(DOCUPATH + language))
      {
        fileinfo = new System.IO.FileInfo(filepath);
        mniDocumentation.MenuItems.Add(fileinfo.Name, new System.EventHandler(this.mniDocumentationClick));
      }

      mniHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{mniDocumentation, mniInfo});

      //pass language to controls
      ddiDeviceDriverInfo.updateLanguage();
      // Child controls and the managers' dialogs refresh their own texts from the new culture.
      devDeviceList.updateLanguage();
      _ddmDeviceDriverManager.DeviceDriverListForm.updateLanguage();
      scsSearchConditions.updateLanguage();
      _dvmDeviceManager.ConnectionControl.updateLanguage();
    }

    /// <summary>
    /// Handler for the search control's SearchForDevices event; it drops the active plugin and
    /// clears its panel before searching.
    /// </summary>
    private void searchForDevices()
    {
      if (_ipiActivePlugin != null)
      {
        _ipiActivePlugin.disconnect();
        _ipiActivePlugin = null;
      }
      pnlLoadedDeviceDriver.Controls.Clear();
      ddiDeviceDriverInfo.State = DeviceDriver.DeviceDriverInfoState.NOT_CONNECTED;
      // Forces the info control to repaint before the search blocks the UI thread.
      ddiDeviceDriverInfo.Refresh();
      this.Cursor = Cursors.WaitCursor;
      // The search runs synchronously under a wait cursor; found devices may raise
      // LoadNewDeviceDriver during it.
      _dvmDeviceManager.DeviceSearch();
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Replaces any active plugin with a fresh driver instance chosen by the device's manufacturer
    /// code and version, then embeds it in the right panel, initializes it with connection settings
    /// and device addresses, and connects.
    /// </summary>
    private void DeviceManager_LoadNewDeviceDriver(Device.DeviceData dvdNewDevice)
    {
      if (_ipiActivePlugin != null)
      {
        _ipiActivePlugin.disconnect();
        _ipiActivePlugin.Dispose();
      }
      // Cleared before the try block, so if GetDeviceDriverInstance throws no reference to the
      // disposed plugin remains.
      _ipiActivePlugin = null;
      pnlLoadedDeviceDriver.Controls.Clear();
      try
      {
        _ipiActivePlugin = _ddmDeviceDriverManager.GetDeviceDriverInstance(dvdNewDevice.ManufacturerCode, dvdNewDevice.Version);
        if (_ipiActivePlugin != null)
        {
          // Set before Initialize and connect, so the plugin can call Error and MeterChanged on
          // this form from then on.
          _ipiActivePlugin.Host = this;
          _ipiActivePlugin.MainInterface.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
          // Sized to the panel and anchored on all sides, so it follows the panel when the window
          // or splitter is resized.
          _ipiActivePlugin.MainInterface.Size = new System.Drawing.Size(this.pnlLoadedDeviceDriver.Width, this.pnlLoadedDeviceDriver.Height);
          this.pnlLoadedDeviceDriver.Controls.Add(_ipiActivePlugin.MainInterface);
          // The port number becomes a name, for example ComPort 3 gives "COM3".
          _ipiActivePlugin.Initialize(_dvmDeviceManager.ConnectionSettings.ConnectionCategory, _dvmDeviceManager.SearchConditions.ConnectionType,
            "COM" + _dvmDeviceManager.ConnectionSettings.ComPort.ToString(),
            _dvmDeviceManager.ConnectionSettings.Baudrate, _dvmDeviceManager.ConnectionSettings.TimeoutOffset, dvdNewDevice.PrimaryAddress,
            dvdNewDevice.SecondaryAddress, dvdNewDevice.Version, dvdNewDevice.ManufacturerCode);
          _ipiActivePlugin.connect();
          // The info display shows connected only after connect returns without throwing.
          ddiDeviceDriverInfo.State = DeviceDriver.DeviceDriverInfoState.CONNECTED;
        }
        else
        {
          CyteLor.ResourceFormatter formatError = CyteLor.ResourceFormatter.CreateInstance();
          // A null instance means the driver manager found no matching driver; the user sees the
          // "missingdefaultplugin" message.
          System.Windows.Forms.MessageBox.Show(formatError.getString("missingdefaultplugin"), formatError.getString("error") + ":");
        }
      }
      catch (Exception ex)
      {
        CyteLor.ResourceFormatter formatError = CyteLor.ResourceFormatter.CreateInstance();
        System.Windows.Forms.MessageBox.Show(ex.ToString(), formatError.getString("error") + ":");
      }
    }
  }

  /// <summary>
  /// About dialog; the constructor replaces the designer's placeholder texts with resource strings.
  /// </summary>
  public class AppInformation : System.Windows.Forms.Form
  {
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.PictureBox pibAMTLogo;
    private System.Windows.Forms.Button btnClose;
    private System.Windows.Forms.Label lblCopyRight;
    private System.Windows.Forms.Label lblVersion;
    private System.Windows.Forms.Label lblVersionNumber;

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppInformation));
      this.pibAMTLogo = new System.Windows.Forms.PictureBox();
      this.btnClose = new System.Windows.Forms.Button();
      this.lblCopyRight = new System.Windows.Forms.Label();
      this.lblVersion = new System.Windows.Forms.Label();
      this.lblVersionNumber = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pibAMTLogo)).BeginInit();
      this.SuspendLayout();
      // 
      // pibAMTLogo
      // 
      this.pibAMTLogo.Image = ((System.Drawing.Image)(resources.GetObject("pibAMTLogo.Image")));
      this.pibAMTLogo.Location = new System.Drawing.Point(8, 7);
      this.pibAMTLogo.Name = "pibAMTLogo";
      this.pibAMTLogo.Size = new System.Drawing.Size(184, 88);
      this.pibAMTLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pibAMTLogo.TabIndex = 0;
      this.pibAMTLogo.TabStop = false;
      // 
      // btnClose
      // 
      this.btnClose.Location = new System.Drawing.Point(208, 72);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(168, 23);
      this.btnClose.TabIndex = 1;
      this.btnClose.Text = "btnClose";
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // lblCopyRight
      // 
      this.lblCopyRight.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblCopyRight.Location = new System.Drawing.Point(208, 8);
      this.lblCopyRight.Name = "lblCopyRight";
      this.lblCopyRight.Size = new System.Drawing.Size(168, 23);
      this.lblCopyRight.TabIndex = 2;
      this.lblCopyRight.Text = "lblCopyRight";
      this.lblCopyRight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblVersion
      // 
      this.lblVersion.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblVersion.Location = new System.Drawing.Point(208, 40);
      this.lblVersion.Name = "lblVersion";
      this.lblVersion.Size = new System.Drawing.Size(56, 23);
      this.lblVersion.TabIndex = 3;
      this.lblVersion.Text = "lblVersion";
      this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblVersionNumber
      // 
      this.lblVersionNumber.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblVersionNumber.Location = new System.Drawing.Point(280, 40);
      this.lblVersionNumber.Name = "lblVersionNumber";
      this.lblVersionNumber.Size = new System.Drawing.Size(96, 23);
      this.lblVersionNumber.TabIndex = 4;
      this.lblVersionNumber.Text = "lblVersionNumber";
      this.lblVersionNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // AppInformation
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(392, 103);
      this.Controls.Add(this.lblVersionNumber);
      this.Controls.Add(this.lblVersion);
      this.Controls.Add(this.lblCopyRight);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.pibAMTLogo);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AppInformation";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Infos";
      ((System.ComponentModel.ISupportInitialize)(this.pibAMTLogo)).EndInit();
      this.ResumeLayout(false);

    }

    public AppInformation()
    {
      InitializeComponent();
      CyteLor.ResourceFormatter formatLanguage = CyteLor.ResourceFormatter.CreateInstance();
      this.Text = formatLanguage.getString("information");
      lblCopyRight.Text = formatLanguage.getString("copyright");
      lblVersion.Text = formatLanguage.getString("version");
      lblVersionNumber.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
      btnClose.Text = formatLanguage.getString("close");
    }

    private void btnClose_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }
  }

}
