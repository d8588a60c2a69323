/*
 * Provides the settings and readout interface for one M-Bus device inside a plugin host. The
 * constructor creates the VelnefenMB device object, sets the default tab and localizes the
 * captions. Initialize opens the serial port and sets the device addresses, and connect either
 * reaches the device or falls back to ConnectToDevice before switching to the default tab.
 * Selecting a tab refreshes that page through DisplayActualTab. The Write button sends the page
 * recorded in m_ActualPage to the device through a Write_ method or ExportData. Those methods send
 * only the settings whose controls carry a true bool in their Tag, and they put exception text
 * into LastError instead of rethrowing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using PluginInterface;
using Progress;
using Communication;
using VelnefenMB;


namespace VelnefenMB
{
	public partial class ControlVelnefenMB : PluginControl
	{
		#region Member

		/// <summary>
		/// Device object created in the constructor; every read and write to the meter in this
		/// control goes through it.
		/// </summary>
		VelnefenMB                  m_Device;

		// Progressbar zur Anzeige der laufenden Datenübertragung
		private CalculatedProgress m_Progress = null;

		/// <summary>
		/// Tab that connect switches to; the constructor starts it at Geraet.
		/// </summary>
		private ControlVelnefenMB.EnumTabPage m_DefaultPage;
		/// <summary>
		/// Page whose values the Write button sends; m_BtnWrite_Click switches on this, not on the
		/// tab control's SelectedIndex.
		/// </summary>
		private ControlVelnefenMB.EnumTabPage m_ActualPage;

		/// <summary>
		/// REQ_UD2 data selection, starting at SelektionStandard and replaced by Write_ReqUD2 from
		/// the checked radio button.
		/// </summary>
		private VelnefenMB.MBusData   m_Selektion;
		/// <summary>
		/// Holds the last caught exception as "method name, tab, exception text", so a failed write
		/// leaves a trace without interrupting the UI.
		/// </summary>
		private string             m_LastError;
		/// <summary>
		/// Copy of the arguments of the plugin Initialize override, kept in the control.
		/// </summary>
		private InitializeData     m_InitializeData;

		#endregion

		private System.ComponentModel.IContainer components;
		private ListView m_LVwStandard;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private ColumnHeader columnHeader4;
		private ColumnHeader columnHeader5;
		private Label label1;
		private Label m_TxtFabNr;
		private TabControl m_TabCtrlMain;
		private TabPage m_TabParam;
		private TabPage m_TabTabelle;
		private Label m_TxtTyp;
		private TextBox m_TBxEntprellFilter1;
		private Label m_TxtEntprellFiler1;
		private TextBox m_TBxImpulswert1;
		private Label m_TxtImpulswert1;
		private TextBox m_TBxWaermetraeger;
		private Label m_TxtWaermetraeger;
		private TextBox m_TBxEinbauseite;
		private Label m_TxtEinbauseite;
		private TextBox m_TBxGeber;
		private Label m_TxtGeber;
		private TextBox m_TBxKommentar;
		private TextBox m_TBxTyp;
		private TextBox m_TBxLaufzeit;
		private Label m_TxtLaufzeit;
		private TextBox m_TBxLeistung;
		private Label m_TxtLeistung;
		private TextBox m_TBxDurchfluss;
		private Label m_TxtDurchfluss;
		private TextBox m_TBxTempDifferenz;
		private Label m_TxtTempDifferenz;
		private TextBox m_TBxTempKaltseite;
		private Label m_TxtTempKaltseite;
		private TextBox m_TBxTempWarmseite;
		private Label m_TxtTempWarmseite;
		private TextBox m_TBxVolumen;
		private Label m_TxtVolumen;
		private TextBox m_TBxEnergie;
		private Label m_TxtEnergie;
		private TextBox m_TBxDatum;
		private Label m_TxtDatum;
		private TextBox m_TBxStatus;
		private Label m_TxtStatus;
		private TextBox m_TBxFW;
		private TextBox m_TBxBaud;
		private Label m_TxtBaud;
		private TextBox m_TBxLockLevel;
		private Label m_TxtLockLevel;
		private TextBox m_TBxPrimAdresse;
		private Label m_TxtPrimAdresse;
		private Label m_TxtAdr;
		private Label m_TxtAdrNr;
		private TabPage m_TabLogger;
		private ListView m_LVwLogger;
		private ColumnHeader Datum;
		private ColumnHeader Energie;
		private ColumnHeader Volumen;
		private ColumnHeader PMaxDatum;
		private ColumnHeader PMaxWert;
		private ColumnHeader QMaxDatum;
		private ColumnHeader QMaxWert;
		private TabPage m_TabKarten;
		private TextBox m_TBxAusgang4;
		private TextBox m_TBxAusgang3;
		private Label m_TxtAusgang4;
		private Label m_TxtAusgang3;
		private TextBox m_TBxAusgang2;
		private TextBox m_TBxAusgang1;
		private Label m_TxtAusgang1;
		/// <summary>
		/// Each item's Tag holds a VelnefenMB.FunktionAusgang, which Write_Karten hands to the
		/// OutputFunction dialog.
		/// </summary>
		private ListView m_LVwKarten;
		private ColumnHeader KarteNummer;
		private ColumnHeader KarteFunktion;
		private ColumnHeader KarteParameter;
		private ColumnHeader KarteSchaltbereich;
		private ColumnHeader KarteWert;
		private ColumnHeader KarteMax;
		private ColumnHeader KarteEreignis;
		/// <summary>
		/// Disabled at the start of each click so a write cannot be started twice; Write_Debug
		/// enables it again as its first step.
		/// </summary>
		private Button m_BtnWrite;
		/// <summary>
		/// Tag of each Stichtag picker holds a bool; only a true value makes Write_Aufzeichnung
		/// send that date.
		/// </summary>
		private DateTimePicker m_DTP_Stichtag1;
		private Label m_LblStichtag2;
		private Label m_LblStichtag1;
		private Label m_LblIntegrationszeit;
		private Label m_LblLoggerPeriode;
		private DateTimePicker m_DTP_Stichtag2;
		/// <summary>
		/// Write_Aufzeichnung clears this box before calling ResetLogger, so one tick causes one
		/// reset.
		/// </summary>
		private CheckBox m_CBxResetLoggerData;
		/// <summary>
		/// Tag holds a bool that lets the period be sent; each item's Tag holds the int period
		/// passed to SetLoggerPeriode.
		/// </summary>
		private ListView m_LVwPeriode;
		private ColumnHeader Periode;
		/// <summary>
		/// Same pattern as m_LVwPeriode: a bool in Tag, and each item's Tag holds the int passed to
		/// SetIntegrationszeit.
		/// </summary>
		private ListView m_LVwIntegrationszeit;
		private ColumnHeader columnHeader6;
		private TextBox m_EBxDatumMB;
		private Label m_TxtDatumMB;
		private TabPage m_TabGeraet;
		private GroupBox m_GBxEinbauseite;
		private RadioButton m_RBtWarmseite;
		private RadioButton m_RBtKaltseite;
		private NumericUpDown m_NUD_Impulswert1;
		private NumericUpDown m_NUD_Impulswert2;
		private Label m_LblImpulswert2;
		private Label m_LblImpulswert1;
		private NumericUpDown m_NUD_Primary;
		private Label m_LblAdresse;
		private TextBox m_EBxTextFeld2;
		private TextBox m_EBxTextFeld1;
		private Label m_LblTextFeld;
		private Label m_LblEnergie1;
		private ComboBox m_CBxEnergie1Einheit;
		private ComboBox m_CBxEnergie1Komma;
		private Label m_LblVolumen1;
		private Label m_LblEnergie2;
		private ComboBox m_CBxVolumen2Einheit;
		private ComboBox m_CBxVolumen2Komma;
		private Label m_LblVolumen2;
		private ComboBox m_CBxEnergie2Einheit;
		private ComboBox m_CBxEnergie2Komma;
		private ComboBox m_CBxVolumen1Einheit;
		private ComboBox m_CBxVolumen1Komma;
		/// <summary>
		/// The checked radio button in this group decides the selection that Write_ReqUD2 stores in
		/// m_Selektion.
		/// </summary>
		private GroupBox m_GBxReqUD2;
		private RadioButton m_RBnRQUD2HiRes;
		private RadioButton m_RBnRQUD2Alarm;
		private RadioButton m_RBnRQUD2FabNr;
		private RadioButton m_RBnRQUD2Impulswerte;
		private RadioButton m_RBnRQUD2Textfeld;
		private RadioButton m_RBnRQUD2Logger2;
		private RadioButton m_RBnRQUD2Logger1;
		private RadioButton m_RBnRQUD2Stichtag2;
		private RadioButton m_RBnRQUD2Stichtag1;
		private RadioButton m_RBnRQUD2AnyVIF;
		private RadioButton m_RBnRQUD2Standard;
		private CheckBox m_CBxEntprellFilter1;
		private TabPage m_TabService;
		private ListView m_LVwService;
		private ColumnHeader columnHeader7;
		private ColumnHeader columnHeader13;
		private ComboBox m_CBxBaudrate;
		private Label m_LblBaudrate;
		private TextBox m_EBxDeviceType;
		private Label m_LblDeviceType;
		private CheckBox m_CBxEntprellFilter2;
		private TabPage m_TabError;
		private TextBox m_EBxLastError;
		private TabPage m_TabExport;
		private ColumnHeader Attribut;
		private TextBox m_EBxGeberTyp;
		private Label m_LblGeberTyp;
		private TextBox m_EBxAccessTag;
		private Label m_LblAccessTag;
		private TextBox m_EBxFluid;
		private Label m_LblFluid;
		private ColumnHeader columnHeader8;
		private TabPage m_TabDebug;
		/// <summary>
		/// Selected index chooses the decoder in Write_Debug: 0 date and time, 1 date, 2 float, 3
		/// CP850 text, 4 integer.
		/// </summary>
		private ListBox m_LBxDataTypes;
		private TextBox m_EBxDebugInput;
		private Label m_LblAusgabe;
		private Label m_LblEingabe;
		/// <summary>
		/// Shows debug results, and all four write handlers also put exception text here.
		/// </summary>
		private TextBox m_EBxDebugOutput;
		private CheckBox m_CBxDebugRightToLeft;
		private Button m_BtnTest;
		private Button m_BtnDump;
		private Label m_LblMemoryDump;
		private Label LblDebugBis;
		private TextBox m_EBxDumpTo;
		private TextBox m_EBxDumpFrom;
		private TabPage m_TabSichern;
		private Button m_BtnLaden;
		private Button m_BtnSichern;
		private Label m_TxtFW;
		private Label m_TxtAusgang2;
		private GroupBox m_GBxFuehler;
		private RadioButton m_RBnPt500;
		private RadioButton m_RBnPt100;
		private CheckBox m_CBxBeleuchtung;
		private NumericUpDown m_NUD_KaltBis;
		private NumericUpDown m_NUD_KaltVon;
		private Label m_LblKaltBis;
		private Label m_LblKaltVon;
		private Label m_LblKaltBereich;
		private NumericUpDown m_NUD_WarmBis;
		private NumericUpDown m_NUD_WarmVon;
		private Label m_LblWarmBis;
		private Label m_LblWarmVon;
		private Label m_LblWarmBereich;
		private NumericUpDown m_NUD_FluidNr;
		private Label m_LblFluidNr;
		private GroupBox m_GBxNeuesDatum;
		private RadioButton m_RBnBenutzerDatum;
		private RadioButton m_RBnWindowsDatum;
		private DateTimePicker m_DTP_BenutzerDatum;
		private Label m_TxtTextfeld;
		private GroupBox m_GBxHeader;
		private RadioButton m_RBtLong;
		private RadioButton m_RBtShort;
		private TextBox m_TBxEingang2;
		private TextBox m_TBxEingang1;
		private Label m_TxtEingang2;
		private Label m_TxtEingang1;
		private GroupBox m_GBxLockLevel;
		private Button m_BtnErhoehen;
		private CheckBox m_CBxBlinken;
		private RadioButton m_RBnLevel2;
		private RadioButton m_RBnLevel1;
		private RadioButton m_RBnLevel0;
		private TextBox m_TBxLockTemp;
		private Label m_LblTemporaer;
		private CheckBox m_CBxSetLockTemporaer;
		private ComboBox m_CBxSprache;
		private Label m_LblSprache;
		private Label m_LblSchleichT;
		private NumericUpDown m_NUD_SchleichT;
		private Label m_LblSchleichQ;
		private NumericUpDown m_NUD_SchleichQ;
		private Label m_LblSchleichmenge;
		/// <summary>
		/// Tag holds the bool that lets Write_Karten send the damping; the list position is mapped
		/// to a damping value there.
		/// </summary>
		private ListBox m_LBxDamping;
		private Label m_TxtDamping;
		private TreeView m_TVwExport;
		private TabPage m_TabCmd;
		private Button m_BtnCmd_Spitzenwerte;
		private Button m_BtnCmd_Alarm;
		private Button m_BtnCmd_Enter;
		private Button m_BtnCmd_UpDown;
		private Button m_BtnCmd_Down;
		private Button m_BtnCmd_Up;
		private Button m_BtnCmd_Ereignis;
		private Button m_BtnCmd_LichtAus;
		private Button m_BtnCmd_LichtAn;
		private Button m_BtnCmd_Aufzeichnung;
		private Button m_BtnCmd_Zaehler;
		private Button m_BtnCmd_TestZaehler;
		private Label m_TxtSchutzgradNr;
		private Label m_TxtSchutzgrad;
		private GroupBox m_GBxInput2;
		private GroupBox m_GBxInput1;
		private CheckBox m_CBxMBus;

		/// <summary>
		/// Returns an empty string and shows a message box when the lookup throws.
		/// </summary>
		public static string T(string id)
		{
			string text = "";

			try
			{
				// Lookup text for a resource id; any exception from the lookup is shown in a
				// message box and the empty string is returned.
				text = s_ResourceManager.GetString(id);
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.ToString(), "ControlVelnefenMB - Text Ressource laden");
			}
			return text;
		}

		public ControlVelnefenMB()
		{
			InitializeComponent();

			m_Device          = new VelnefenMB();
			m_Progress        = null;
			m_DefaultPage     = EnumTabPage.Geraet;
			m_ActualPage      = DefaultPage;
			m_Selektion       = VelnefenMB.SelektionStandard;

			// Name of the Windows account running the process; the test below is case-sensitive
			// and matches "dev" anywhere in it.
			string strUserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
			
			// Removes the debug page by its control name unless the account name contains "dev".
			// The page object still exists, so cultureChanged can still set its caption.
			if (false == strUserName.Contains("dev")) // nur Development
			  m_TabCtrlMain.TabPages.RemoveByKey("m_TabDebug");

			// Sets the localized captions and shows the selected page before the control is first
			// displayed.
			cultureChanged();
		}

		/// <summary>
		/// Set before connect to choose the tab it opens; changing it does not change m_ActualPage.
		/// </summary>
		public ControlVelnefenMB.EnumTabPage DefaultPage
		{
			set { m_DefaultPage = value; }
			get { return m_DefaultPage; }
		}

		public String LastError
		{
			get { return m_LastError; }
			set { m_LastError = value; }
		}
		
		public override void connect()
		{
			// If Connect with the configured address mode fails, ConnectToDevice(true) is used as
			// the second way to reach the device.
			if (false == m_Device.Connect(m_Device.Connection.Type))
				this.ConnectToDevice(true);

			// Switching the index raises SelectedIndexChanged, which fills the default page
			// through DisplayActualTab. The check avoids setting an index that is already
			// selected.
			if (this.m_TabCtrlMain.SelectedIndex != (int) m_DefaultPage)
				this.m_TabCtrlMain.SelectedIndex = (int) m_DefaultPage;
		}

		public override void disconnect()
		{
			try
			{
				// Exceptions from closing the connection go to the host as error 2000 instead of
				// reaching the caller.
				this.m_Device.Disconnect();
			}
			catch (Exception Ex)
			{
				VelnefenMBError(2000, Ex.ToString());
			}
		}

		public override void Initialize(int category, int type, string serialPort,
																 int COMSpeed, int intTimeoutOffset, int Primary,
																 int Secondary, string variant, string manufacturer)
		{
			// The arguments are recorded first, and then the overload below runs with the base
			// class's UseFIFO setting.
			this.m_InitializeData.category         = category;
			this.m_InitializeData.type             = type;
			this.m_InitializeData.COMPort	         = serialPort;
			this.m_InitializeData.COMSpeed         = COMSpeed;
			this.m_InitializeData.intTimeoutOffset = intTimeoutOffset;
			this.m_InitializeData.Primary          = Primary;
			this.m_InitializeData.Secondary        = Secondary;
			this.m_InitializeData.variant          = variant;
			this.m_InitializeData.manufacturer     = manufacturer;
			this.Initialize(category, type, serialPort, COMSpeed,
										  intTimeoutOffset, Primary,
										  Secondary, variant, manufacturer, base.UseFIFO);
		}

		public void Initialize(int category, int type, string serialPort,
																 int COMSpeed, int intTimeoutOffset, int Primary,
																 int Secondary, string variant, string manufacturer,
																 bool useFIFO)
		{
	  	// Port 1 and address mode None remain if parsing fails, because the exception skips the
	  	// switch.
	  	uint  ComPortNr    = 1;
			Communication.MBus.AddressMode AdrMode = Communication.MBus.AddressMode.None;

			try
			{
	  	  // Nummer aus ComPortString ermitteln und als ComPort erklären
	  	  ComPortNr = uint.Parse(string.Join("", System.Text.RegularExpressions.Regex.Split(serialPort, @"[^\d]")));

	  	  // Gewünschten AdressMode anhand übergebenem Adresstyp bestimmen
	  	  switch (type)
	  	  {
	  	  	// Any type other than 0, 1 or 2 leaves AdrMode at None.
	  	  	case 0: AdrMode = Communication.MBus.AddressMode.MBUS_ADDRESSING_MODE_PRIMARY; break;
	  	  	case 1: AdrMode = Communication.MBus.AddressMode.MBUS_ADDRESSING_MODE_SECONDARY; break;
	  	  	case 2: AdrMode = Communication.MBus.AddressMode.MBUS_ADDRESSING_MODE_SECUNDARY_WITH_WILDCARD; break;
	  	  }
			}
			catch (Exception Ex)
			{
				// The failure is only recorded, and InitCommunication below still runs with port
				// 1.
				this.LastError = "Initialize\t" + Ex.ToString();
			}

			// Addresses, variant and manufacturer are only taken over when the port opens;
			// otherwise the connection type is reset to None and the previous addresses remain.
			if (this.m_Device.InitCommunication(ComPortNr, (uint) COMSpeed, useFIFO) == true)
			{
				// The unchecked cast keeps the low 8 bits: Primary 300 becomes 44 and 256 becomes
				// 0.
				this.m_Device.PrimaryAddress    = unchecked((byte) Primary);
			  this.m_Device.SecondaryAddress  = Secondary;
			  this.m_Device.Connection.Type   = AdrMode;
			  this.m_Device.Variant           = variant;
			  this.m_Device.Manufacturer      = manufacturer;
			}
			else
				this.m_Device.Connection.Type = Communication.MBus.AddressMode.None;
		}

		public override void cultureChanged()
		{
			// Each tab caption comes from T by a resource id. The debug tab is set as well, even
			// if it was removed.
			m_TabCmd.Text               = T("Befehle");
		  m_TabDebug.Text             = T("Debug");
		  m_TabError.Text             = T("Fehler");
		  m_TabExport.Text            = T("Export");
		  m_TabGeraet.Text            = T("Gerät");
		  m_TabKarten.Text            = T("Ausgänge");
		  m_TabLogger.Text            = T("Aufzeichnung");
		  m_TabParam.Text             = T("Übersicht");
		  m_TabService.Text           = T("Wartung");
		  m_TabSichern.Text           = T("Speichern");
		  m_TabTabelle.Text           = T("REQ_UD2");
			m_TxtAdr.Text               = T("MBusAdresse");

		  // Refreshes the selected page so its contents follow the new language.
		  DisplayActualTab();
		}

		public void ProgressTick()
		{
			// Requires m_Progress to be assigned first; it is null after construction.
			m_Progress.SubProgressNextStep();
		}

		internal CalculatedProgress GetProgressBar()
		{
			// Creates a new progress window on each call; the caller decides whether to store it
			// in m_Progress.
			CalculatedProgress Progress = new CalculatedProgress(false);

			if (base.Host != null)
			{
				// The host must be a Form here; any other host type makes the cast throw.
				Form HostForm  = (Form) base.Host;
				Point HostLocation = HostForm.Location;
				// Centers the window over the host. Example: host at (100,50), size 800x600, bar
				// 400x100, offset (200,250), location (300,300).
				HostLocation.Offset((HostForm.Width-Progress.Width) / 2, (HostForm.Height-Progress.Height) / 2);
				Progress.StartPosition = FormStartPosition.Manual;
				Progress.SetDesktopLocation(HostLocation.X, HostLocation.Y);
			}
			else
			  Progress.StartPosition = FormStartPosition.CenterScreen;

			return Progress;
		}

		private void VelnefenMBError(int number,string description)
		{
			// Reports through the host with this control as the source; a null Host would throw
			// here.
			base.Host.Error(number, description, this);
		}

		private void UpdateAddresses()
		{
			byte            LockLevel;
			byte            LockLevelTemporary;
			VelnefenMB.Attribute LevelAttr  = VelnefenMB.LockLevel;
			VelnefenMB.Attribute LevelTAttr = VelnefenMB.LockLevelTemp;
			bool            LevelBlink = false;

			// 99 marks a lock level that could not be read; it stays when GetAttribute fails, so
			// the label may read "99 / 99".
			LockLevel          = 99;
			LockLevelTemporary = 99;

			// Both reads share LevelBlink, so only the second read's blink state remains.
			if (m_Device.GetAttribute(ref LevelAttr))
				m_Device.GetLocklevel(LevelAttr, ref LockLevel, ref LevelBlink);
			if (m_Device.GetAttribute(ref LevelTAttr))
				m_Device.GetLocklevel(LevelTAttr, ref LockLevelTemporary, ref LevelBlink);

			// Refreshes bus data before the serial number and primary address are shown.
			m_Device.GetBusInfo();
			m_TxtFabNr.Text             = m_Device.Serialnumber.ToString();
			m_TxtAdrNr.Text             = ((int)m_Device.PrimaryAddress).ToString();
			// Shown as "permanent / temporary", for example "2 / 99" when the temporary level
			// could not be read.
			m_TxtSchutzgradNr.Text      = ((int)LockLevel).ToString() + " / " + ((int)LockLevelTemporary).ToString();
			m_TxtSchutzgrad.Text        = T("Schutzgrad");
		}

		private void m_TabCtrlMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			DisplayActualTab();
		}

		private void DisplayActualTab()
		{
			// Each EnumTabPage value must equal the position of its page in the tab control.
			// Removing or reordering pages changes which display method runs, and an index with no
			// case shows nothing.
			switch (m_TabCtrlMain.SelectedIndex)
			{
				case (int)EnumTabPage.Parameter:     DisplayTabParameter();         break;
				case (int)EnumTabPage.Geraet:        DisplayTabGeraet();            break;
				case (int)EnumTabPage.Karten:        DisplayTabKarten();            break;
				case (int)EnumTabPage.Aufzeichnung:  DisplayTabAufzeichnung();      break;
				case (int)EnumTabPage.Service:       DisplayTabService();           break;
				case (int)EnumTabPage.ReqUD2:        DisplayTabStandardTelegram();  break;
				case (int)EnumTabPage.Export:        DisplayTabExport();            break;
				case (int)EnumTabPage.Cmd:           DisplayTabCmd();               break;
				case (int)EnumTabPage.Backup:        DisplayTabImport();            break;
				case (int)EnumTabPage.Fehler:        DisplayTabLastError();         break;
				case (int)EnumTabPage.Debug:         DisplayTabDebug();             break;
			}
		}

		private void m_TabCtrlMain_DoubleClick(object sender, EventArgs e)
		{
			// A double-click on the tabs redraws the current page, which reloads it from the
			// device.
			m_TabCtrlMain_SelectedIndexChanged(null, null);
		}

		private void m_BtnWrite_Click(object sender, EventArgs e)
		{
			m_BtnWrite.Enabled = false;

			// Pages without a case here leave the button disabled and write nothing.
			switch (m_ActualPage)
			{
				case EnumTabPage.Debug:         Write_Debug();         break;
				case EnumTabPage.ReqUD2:        Write_ReqUD2();        break;
				case EnumTabPage.Karten:        Write_Karten();        break;
				case EnumTabPage.Aufzeichnung:  Write_Aufzeichnung();  break;
				case EnumTabPage.Geraet:        Write_Geraet();        break;
				case EnumTabPage.Export:        ExportData();          break;
			}
		}

		private void Write_Debug()
		{
			try
			{
				// Enabled again first, so a failed decode does not leave the button locked.
				m_BtnWrite.Enabled = true;

				string   strInput = m_EBxDebugInput.Text;
				// Removes spaces so grouped input works: "12 34 56" becomes "123456".
				string[] Parts    = strInput.Split(new char[] { ' ' });

				strInput = "";
				foreach (string Part in Parts)
					strInput += Part;

				// Reverses byte order two hex digits at a time: "123456" becomes "563412".
				// Odd-length input makes Substring throw, and the exception text is shown as
				// output.
				if (m_CBxDebugRightToLeft.Checked)
				{
					string strReverse = "";
					for (int i = 0; i < strInput.Length; i += 2)
						strReverse = strInput.Substring(i, 2) + strReverse;
					strInput = strReverse;
				}

				switch (m_LBxDataTypes.SelectedIndex)
				{
					case 0:
					{
						DateTime DateTimeValue = Communication.MBus.HexCodeToDateTime(strInput);
						m_EBxDebugOutput.Text = DateTimeValue.ToShortDateString() + " " + DateTimeValue.ToShortTimeString();
						break;
					}
					case 1:
					{
						DateTime DateValue = Communication.MBus.HexCodeToDateTime(strInput);
						m_EBxDebugOutput.Text = DateValue.ToShortDateString();
						break;
					}
					case 2:
						m_EBxDebugOutput.Text = Communication.MBus.HexCodeToFloat(strInput).ToString();
						break;
					case 3:
						m_EBxDebugOutput.Text = Communication.MBus.HexCP850ToString(strInput);
						break;
					case 4:
						m_EBxDebugOutput.Text = Communication.MBus.HexCodeToInt(strInput).ToString();
						break;
				}
			}
			catch (Exception Ex)
			{
				m_EBxDebugOutput.Text = Ex.ToString();
				this.LastError = "Write_Debug - Geraet\t" + Ex.ToString();
			}
		}

		private void Write_ReqUD2()
		{
			try
			{
				// Within one group at most one radio button is checked. If none is, m_Selektion
				// keeps its previous value.
				if (m_RBnRQUD2Alarm.Checked)        m_Selektion = VelnefenMB.SelektionAlarm;
				if (m_RBnRQUD2AnyVIF.Checked)       m_Selektion = VelnefenMB.SelektionAnyVIF;
				if (m_RBnRQUD2FabNr.Checked)        m_Selektion = VelnefenMB.SelektionFabNr;
				if (m_RBnRQUD2HiRes.Checked)        m_Selektion = VelnefenMB.SelektionHiRes;
				if (m_RBnRQUD2Impulswerte.Checked)  m_Selektion = VelnefenMB.SelektionImpulswerte;
				if (m_RBnRQUD2Logger1.Checked)      m_Selektion = VelnefenMB.SelektionLogger1;
				if (m_RBnRQUD2Logger2.Checked)      m_Selektion = VelnefenMB.SelektionLogger2;
				if (m_RBnRQUD2Standard.Checked)     m_Selektion = VelnefenMB.SelektionStandard;
				if (m_RBnRQUD2Stichtag1.Checked)    m_Selektion = VelnefenMB.SelektionStichtag1;
				if (m_RBnRQUD2Stichtag2.Checked)    m_Selektion = VelnefenMB.SelektionStichtag2;
				if (m_RBnRQUD2Textfeld.Checked)     m_Selektion = VelnefenMB.SelektionTextfeld;

				// Redraws the REQ_UD2 table with the new selection.
				DisplayTabStandardTelegram();
			}
			catch (Exception Ex)
			{
				m_EBxDebugOutput.Text = Ex.ToString();
				this.LastError = "Write_ReqUD2 - Standard-Telegramm\t" + Ex.ToString();
			}
		}

		private void Write_Karten()
		{
			object ItemTag = null;

			try
			{
				// Unboxing a null Tag throws and lands in the catch. With no list selection the
				// damping is skipped, but outputs are still handled.
				if ((bool) m_LBxDamping.Tag && -1 < m_LBxDamping.SelectedIndex)
				{
					byte Daempfung = 0;

					// List position maps to the damping value sent to the device; the first entry
					// maps to Zeit2s (128), not 0.
					switch (m_LBxDamping.SelectedIndex)
					{
						case 0: Daempfung = (byte)VelnefenMB.EnumDaempfung.Zeit2s;   break;
						case 1: Daempfung = (byte)VelnefenMB.EnumDaempfung.Zeit15s;  break;
						case 2: Daempfung = (byte)VelnefenMB.EnumDaempfung.Zeit30s;  break;
						case 3: Daempfung = (byte)VelnefenMB.EnumDaempfung.Zeit1min; break;
						case 4: Daempfung = (byte)VelnefenMB.EnumDaempfung.Zeit3min; break;
						case 5: Daempfung = (byte)VelnefenMB.EnumDaempfung.Zeit20min; break;
					}
					// An index above 5 matches no case and sends 0.
					m_Device.SetDaempfung(Daempfung);
				}

				if (0 < m_LVwKarten.SelectedItems.Count)
				{
					if ((ItemTag = m_LVwKarten.SelectedItems[0].Tag) != null)
					{
						VelnefenMB.FunktionAusgang Ausgang = (VelnefenMB.FunktionAusgang) ItemTag;

						// Only outputs with a function other than Keine and not 0 can be edited;
						// others ignore the click.
						if (VelnefenMB.EnumFunktionAusgang.Keine != Ausgang.Funktion && (int) Ausgang.Funktion != 0)
						{
							OutputFunction Dialog = new OutputFunction();
							Dialog.Ausgang = Ausgang;

							if (DialogResult.OK == Dialog.ShowDialog())
							{
								// Settings are written only when the dialog closes with OK, and
								// the list is then reloaded to show the device's new state.
								m_Device.SetAusgang(Ausgang.Number, Dialog.Funktion, Dialog.Typ, Dialog.Parameter1,
																		Dialog.Parameter2, Dialog.Inversion, Dialog.ResetEreignisWert);
								DisplayTabKarten();
							}
						}
					}
				}
			}
			catch (Exception Ex)
			{
				m_EBxDebugOutput.Text = Ex.ToString();
				this.LastError = "Write_Karten - Ausgänge\t" + Ex.ToString();
			}
		}

		private void Write_Aufzeichnung()
		{
			try
			{
				// Both lists need a selection. Otherwise nothing on this page is written, not even
				// the date or a logger reset.
				if (0 < m_LVwPeriode.SelectedItems.Count && 0 < m_LVwIntegrationszeit.SelectedItems.Count)
				{
					if ((bool) m_LVwIntegrationszeit.Tag)
						m_Device.SetIntegrationszeit((int) m_LVwIntegrationszeit.SelectedItems[0].Tag);

					if ((bool) m_LVwPeriode.Tag)
						m_Device.SetLoggerPeriode((int) m_LVwPeriode.SelectedItems[0].Tag);

					if ((bool) m_DTP_Stichtag1.Tag)
						m_Device.SetStichtag1(m_DTP_Stichtag1.Value);

					if ((bool) m_DTP_Stichtag2.Tag)
						m_Device.SetStichtag2(m_DTP_Stichtag2.Value);

					// Any of the three date controls marked as changed sends the date, and the
					// checked radio button picks the source. DateTime.Now is taken at the moment
					// of writing.
					if ((bool) m_RBnWindowsDatum.Tag || (bool) m_RBnBenutzerDatum.Tag || (bool) m_DTP_BenutzerDatum.Tag)
					{
						if (m_RBnWindowsDatum.Checked)
							m_Device.SetDatumZeit(DateTime.Now);
						if (m_RBnBenutzerDatum.Checked)
							m_Device.SetDatumZeit(m_DTP_BenutzerDatum.Value);
					}

					// The reset runs after all settings above, and the box is cleared before the
					// call, so it is cleared even if ResetLogger throws.
					if (m_CBxResetLoggerData.Checked)
					{
						m_CBxResetLoggerData.Checked = false;
						m_Device.ResetLogger();
					}

					// Reloads the page so it shows the values read back after the write.
					DisplayTabAufzeichnung();
				}
			}
			catch (Exception Ex)
			{
				m_EBxDebugOutput.Text = Ex.ToString();
				this.LastError = "Write_Aufzeichnung - Logger\t" + Ex.ToString();
			}
		}

		#region Aktion des RQ UD2 Buttons in Reflektion

		/// <summary>
		/// Field initializers run before the constructor body, so this is true before
		/// InitializeComponent executes.
		/// </summary>
		private bool ReqUD2_RadioButtonAction = true;

		#endregion Aktion des RQ UD2 Buttons in Reflektion
	}
}
