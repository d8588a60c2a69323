namespace VelnefenMB
{
    partial class ControlVelnefenMB
    {
        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_LVwStandard = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.m_TxtFabNr = new System.Windows.Forms.Label();
            this.m_TabCtrlMain = new System.Windows.Forms.TabControl();
            this.m_TabParam = new System.Windows.Forms.TabPage();
            this.m_TabTabelle = new System.Windows.Forms.TabPage();
            this.m_TxtTyp = new System.Windows.Forms.Label();
            this.m_TBxEntprellFilter1 = new System.Windows.Forms.TextBox();
            this.m_TxtEntprellFiler1 = new System.Windows.Forms.Label();
            this.m_TBxImpulswert1 = new System.Windows.Forms.TextBox();
            this.m_TxtImpulswert1 = new System.Windows.Forms.Label();
            this.m_TBxWaermetraeger = new System.Windows.Forms.TextBox();
            this.m_TxtWaermetraeger = new System.Windows.Forms.Label();
            this.m_TBxEinbauseite = new System.Windows.Forms.TextBox();
            this.m_TxtEinbauseite = new System.Windows.Forms.Label();
            this.m_TBxGeber = new System.Windows.Forms.TextBox();
            this.m_TxtGeber = new System.Windows.Forms.Label();
            this.m_TBxKommentar = new System.Windows.Forms.TextBox();
            this.m_TBxTyp = new System.Windows.Forms.TextBox();
            this.m_TBxLaufzeit = new System.Windows.Forms.TextBox();
            this.m_TxtLaufzeit = new System.Windows.Forms.Label();
            this.m_TBxLeistung = new System.Windows.Forms.TextBox();
            this.m_TxtLeistung = new System.Windows.Forms.Label();
            this.m_TBxDurchfluss = new System.Windows.Forms.TextBox();
            this.m_TxtDurchfluss = new System.Windows.Forms.Label();
            this.m_TBxTempDifferenz = new System.Windows.Forms.TextBox();
            this.m_TxtTempDifferenz = new System.Windows.Forms.Label();
            this.m_TBxTempKaltseite = new System.Windows.Forms.TextBox();
            this.m_TxtTempKaltseite = new System.Windows.Forms.Label();
            this.m_TBxTempWarmseite = new System.Windows.Forms.TextBox();
            this.m_TxtTempWarmseite = new System.Windows.Forms.Label();
            this.m_TBxVolumen = new System.Windows.Forms.TextBox();
            this.m_TxtVolumen = new System.Windows.Forms.Label();
            this.m_TBxEnergie = new System.Windows.Forms.TextBox();
            this.m_TxtEnergie = new System.Windows.Forms.Label();
            this.m_TBxDatum = new System.Windows.Forms.TextBox();
            this.m_TxtDatum = new System.Windows.Forms.Label();
            this.m_TBxStatus = new System.Windows.Forms.TextBox();
            this.m_TxtStatus = new System.Windows.Forms.Label();
            this.m_TBxFW = new System.Windows.Forms.TextBox();
            this.m_TBxBaud = new System.Windows.Forms.TextBox();
            this.m_TxtBaud = new System.Windows.Forms.Label();
            this.m_TBxLockLevel = new System.Windows.Forms.TextBox();
            this.m_TxtLockLevel = new System.Windows.Forms.Label();
            this.m_TBxPrimAdresse = new System.Windows.Forms.TextBox();
            this.m_TxtPrimAdresse = new System.Windows.Forms.Label();
            this.m_TxtAdr = new System.Windows.Forms.Label();
            this.m_TxtAdrNr = new System.Windows.Forms.Label();
            this.m_TabLogger = new System.Windows.Forms.TabPage();
            this.m_LVwLogger = new System.Windows.Forms.ListView();
            this.Datum = new System.Windows.Forms.ColumnHeader();
            this.Energie = new System.Windows.Forms.ColumnHeader();
            this.Volumen = new System.Windows.Forms.ColumnHeader();
            this.PMaxDatum = new System.Windows.Forms.ColumnHeader();
            this.PMaxWert = new System.Windows.Forms.ColumnHeader();
            this.QMaxDatum = new System.Windows.Forms.ColumnHeader();
            this.QMaxWert = new System.Windows.Forms.ColumnHeader();
            this.m_TabKarten = new System.Windows.Forms.TabPage();
            this.m_TBxAusgang4 = new System.Windows.Forms.TextBox();
            this.m_TBxAusgang3 = new System.Windows.Forms.TextBox();
            this.m_TxtAusgang4 = new System.Windows.Forms.Label();
            this.m_TxtAusgang3 = new System.Windows.Forms.Label();
            this.m_TBxAusgang2 = new System.Windows.Forms.TextBox();
            this.m_TBxAusgang1 = new System.Windows.Forms.TextBox();
            this.m_TxtAusgang1 = new System.Windows.Forms.Label();
            this.m_LVwKarten = new System.Windows.Forms.ListView();
            this.KarteNummer = new System.Windows.Forms.ColumnHeader();
            this.KarteFunktion = new System.Windows.Forms.ColumnHeader();
            this.KarteParameter = new System.Windows.Forms.ColumnHeader();
            this.KarteSchaltbereich = new System.Windows.Forms.ColumnHeader();
            this.KarteWert = new System.Windows.Forms.ColumnHeader();
            this.KarteMax = new System.Windows.Forms.ColumnHeader();
            this.KarteEreignis = new System.Windows.Forms.ColumnHeader();
            this.m_BtnWrite = new System.Windows.Forms.Button();
            this.m_DTP_Stichtag1 = new System.Windows.Forms.DateTimePicker();
            this.m_LblStichtag2 = new System.Windows.Forms.Label();
            this.m_LblStichtag1 = new System.Windows.Forms.Label();
            this.m_LblIntegrationszeit = new System.Windows.Forms.Label();
            this.m_LblLoggerPeriode = new System.Windows.Forms.Label();
            this.m_DTP_Stichtag2 = new System.Windows.Forms.DateTimePicker();
            this.m_CBxResetLoggerData = new System.Windows.Forms.CheckBox();
            this.m_LVwPeriode = new System.Windows.Forms.ListView();
            this.Periode = new System.Windows.Forms.ColumnHeader();
            this.m_LVwIntegrationszeit = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.m_EBxDatumMB = new System.Windows.Forms.TextBox();
            this.m_TxtDatumMB = new System.Windows.Forms.Label();
            this.m_TabGeraet = new System.Windows.Forms.TabPage();
            this.m_GBxEinbauseite = new System.Windows.Forms.GroupBox();
            this.m_RBtWarmseite = new System.Windows.Forms.RadioButton();
            this.m_RBtKaltseite = new System.Windows.Forms.RadioButton();
            this.m_NUD_Impulswert1 = new System.Windows.Forms.NumericUpDown();
            this.m_NUD_Impulswert2 = new System.Windows.Forms.NumericUpDown();
            this.m_LblImpulswert2 = new System.Windows.Forms.Label();
            this.m_LblImpulswert1 = new System.Windows.Forms.Label();
            this.m_NUD_Primary = new System.Windows.Forms.NumericUpDown();
            this.m_LblAdresse = new System.Windows.Forms.Label();
            this.m_EBxTextFeld2 = new System.Windows.Forms.TextBox();
            this.m_EBxTextFeld1 = new System.Windows.Forms.TextBox();
            this.m_LblTextFeld = new System.Windows.Forms.Label();
            this.m_LblEnergie1 = new System.Windows.Forms.Label();
            this.m_CBxEnergie1Einheit = new System.Windows.Forms.ComboBox();
            this.m_CBxEnergie1Komma = new System.Windows.Forms.ComboBox();
            this.m_LblVolumen1 = new System.Windows.Forms.Label();
            this.m_LblEnergie2 = new System.Windows.Forms.Label();
            this.m_CBxVolumen2Einheit = new System.Windows.Forms.ComboBox();
            this.m_CBxVolumen2Komma = new System.Windows.Forms.ComboBox();
            this.m_LblVolumen2 = new System.Windows.Forms.Label();
            this.m_CBxEnergie2Einheit = new System.Windows.Forms.ComboBox();
            this.m_CBxEnergie2Komma = new System.Windows.Forms.ComboBox();
            this.m_CBxVolumen1Einheit = new System.Windows.Forms.ComboBox();
            this.m_CBxVolumen1Komma = new System.Windows.Forms.ComboBox();
            this.m_GBxReqUD2 = new System.Windows.Forms.GroupBox();
            this.m_RBnRQUD2HiRes = new System.Windows.Forms.RadioButton();
            this.m_RBnRQUD2Alarm = new System.Windows.Forms.RadioButton();
            this.m_RBnRQUD2FabNr = new System.Windows.Forms.RadioButton();
            this.m_RBnRQUD2Impulswerte = new System.Windows.Forms.RadioButton();
            this.m_RBnRQUD2Textfeld = new System.Windows.Forms.RadioButton();
            this.m_RBnRQUD2Logger2 = new System.Windows.Forms.RadioButton();
            this.m_RBnRQUD2Logger1 = new System.Windows.Forms.RadioButton();
            this.m_RBnRQUD2Stichtag2 = new System.Windows.Forms.RadioButton();
            this.m_RBnRQUD2Stichtag1 = new System.Windows.Forms.RadioButton();
            this.m_RBnRQUD2AnyVIF = new System.Windows.Forms.RadioButton();
            this.m_RBnRQUD2Standard = new System.Windows.Forms.RadioButton();
            this.m_CBxEntprellFilter1 = new System.Windows.Forms.CheckBox();
            this.m_TabService = new System.Windows.Forms.TabPage();
            this.m_LVwService = new System.Windows.Forms.ListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.m_CBxBaudrate = new System.Windows.Forms.ComboBox();
            this.m_LblBaudrate = new System.Windows.Forms.Label();
            this.m_EBxDeviceType = new System.Windows.Forms.TextBox();
            this.m_LblDeviceType = new System.Windows.Forms.Label();
            this.m_CBxEntprellFilter2 = new System.Windows.Forms.CheckBox();
            this.m_TabError = new System.Windows.Forms.TabPage();
            this.m_EBxLastError = new System.Windows.Forms.TextBox();
            this.m_TabExport = new System.Windows.Forms.TabPage();
            this.Attribut = new System.Windows.Forms.ColumnHeader();
            this.m_EBxGeberTyp = new System.Windows.Forms.TextBox();
            this.m_LblGeberTyp = new System.Windows.Forms.Label();
            this.m_EBxAccessTag = new System.Windows.Forms.TextBox();
            this.m_LblAccessTag = new System.Windows.Forms.Label();
            this.m_EBxFluid = new System.Windows.Forms.TextBox();
            this.m_LblFluid = new System.Windows.Forms.Label();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.m_TabDebug = new System.Windows.Forms.TabPage();
            this.m_LBxDataTypes = new System.Windows.Forms.ListBox();
            this.m_EBxDebugInput = new System.Windows.Forms.TextBox();
            this.m_LblAusgabe = new System.Windows.Forms.Label();
            this.m_LblEingabe = new System.Windows.Forms.Label();
            this.m_EBxDebugOutput = new System.Windows.Forms.TextBox();
            this.m_CBxDebugRightToLeft = new System.Windows.Forms.CheckBox();
            this.m_BtnTest = new System.Windows.Forms.Button();
            this.m_BtnDump = new System.Windows.Forms.Button();
            this.m_LblMemoryDump = new System.Windows.Forms.Label();
            this.LblDebugBis = new System.Windows.Forms.Label();
            this.m_EBxDumpTo = new System.Windows.Forms.TextBox();
            this.m_EBxDumpFrom = new System.Windows.Forms.TextBox();
            this.m_TabSichern = new System.Windows.Forms.TabPage();
            this.m_BtnLaden = new System.Windows.Forms.Button();
            this.m_BtnSichern = new System.Windows.Forms.Button();
            this.m_TxtFW = new System.Windows.Forms.Label();
            this.m_TxtAusgang2 = new System.Windows.Forms.Label();
            this.m_GBxFuehler = new System.Windows.Forms.GroupBox();
            this.m_RBnPt500 = new System.Windows.Forms.RadioButton();
            this.m_RBnPt100 = new System.Windows.Forms.RadioButton();
            this.m_CBxBeleuchtung = new System.Windows.Forms.CheckBox();
            this.m_NUD_KaltBis = new System.Windows.Forms.NumericUpDown();
            this.m_NUD_KaltVon = new System.Windows.Forms.NumericUpDown();
            this.m_LblKaltBis = new System.Windows.Forms.Label();
            this.m_LblKaltVon = new System.Windows.Forms.Label();
            this.m_LblKaltBereich = new System.Windows.Forms.Label();
            this.m_NUD_WarmBis = new System.Windows.Forms.NumericUpDown();
            this.m_NUD_WarmVon = new System.Windows.Forms.NumericUpDown();
            this.m_LblWarmBis = new System.Windows.Forms.Label();
            this.m_LblWarmVon = new System.Windows.Forms.Label();
            this.m_LblWarmBereich = new System.Windows.Forms.Label();
            this.m_NUD_FluidNr = new System.Windows.Forms.NumericUpDown();
            this.m_LblFluidNr = new System.Windows.Forms.Label();
            this.m_GBxNeuesDatum = new System.Windows.Forms.GroupBox();
            this.m_RBnBenutzerDatum = new System.Windows.Forms.RadioButton();
            this.m_RBnWindowsDatum = new System.Windows.Forms.RadioButton();
            this.m_DTP_BenutzerDatum = new System.Windows.Forms.DateTimePicker();
            this.m_TxtTextfeld = new System.Windows.Forms.Label();
            this.m_GBxHeader = new System.Windows.Forms.GroupBox();
            this.m_RBtLong = new System.Windows.Forms.RadioButton();
            this.m_RBtShort = new System.Windows.Forms.RadioButton();
            this.m_TBxEingang2 = new System.Windows.Forms.TextBox();
            this.m_TBxEingang1 = new System.Windows.Forms.TextBox();
            this.m_TxtEingang2 = new System.Windows.Forms.Label();
            this.m_TxtEingang1 = new System.Windows.Forms.Label();
            this.m_GBxLockLevel = new System.Windows.Forms.GroupBox();
            this.m_BtnErhoehen = new System.Windows.Forms.Button();
            this.m_CBxBlinken = new System.Windows.Forms.CheckBox();
            this.m_RBnLevel2 = new System.Windows.Forms.RadioButton();
            this.m_RBnLevel1 = new System.Windows.Forms.RadioButton();
            this.m_RBnLevel0 = new System.Windows.Forms.RadioButton();
            this.m_TBxLockTemp = new System.Windows.Forms.TextBox();
            this.m_LblTemporaer = new System.Windows.Forms.Label();
            this.m_CBxSetLockTemporaer = new System.Windows.Forms.CheckBox();
            this.m_CBxSprache = new System.Windows.Forms.ComboBox();
            this.m_LblSprache = new System.Windows.Forms.Label();
            this.m_LblSchleichT = new System.Windows.Forms.Label();
            this.m_NUD_SchleichT = new System.Windows.Forms.NumericUpDown();
            this.m_LblSchleichQ = new System.Windows.Forms.Label();
            this.m_NUD_SchleichQ = new System.Windows.Forms.NumericUpDown();
            this.m_LblSchleichmenge = new System.Windows.Forms.Label();
            this.m_LBxDamping = new System.Windows.Forms.ListBox();
            this.m_TxtDamping = new System.Windows.Forms.Label();
            this.m_TVwExport = new System.Windows.Forms.TreeView();
            this.m_TabCmd = new System.Windows.Forms.TabPage();
            this.m_BtnCmd_Spitzenwerte = new System.Windows.Forms.Button();
            this.m_BtnCmd_Alarm = new System.Windows.Forms.Button();
            this.m_BtnCmd_Enter = new System.Windows.Forms.Button();
            this.m_BtnCmd_UpDown = new System.Windows.Forms.Button();
            this.m_BtnCmd_Down = new System.Windows.Forms.Button();
            this.m_BtnCmd_Up = new System.Windows.Forms.Button();
            this.m_BtnCmd_Ereignis = new System.Windows.Forms.Button();
            this.m_BtnCmd_LichtAus = new System.Windows.Forms.Button();
            this.m_BtnCmd_LichtAn = new System.Windows.Forms.Button();
            this.m_BtnCmd_Aufzeichnung = new System.Windows.Forms.Button();
            this.m_BtnCmd_Zaehler = new System.Windows.Forms.Button();
            this.m_BtnCmd_TestZaehler = new System.Windows.Forms.Button();
            this.m_TxtSchutzgradNr = new System.Windows.Forms.Label();
            this.m_TxtSchutzgrad = new System.Windows.Forms.Label();
            this.m_GBxInput2 = new System.Windows.Forms.GroupBox();
            this.m_GBxInput1 = new System.Windows.Forms.GroupBox();
            this.m_CBxMBus = new System.Windows.Forms.CheckBox();
            this.m_TabCtrlMain.SuspendLayout();
            this.m_TabParam.SuspendLayout();
            this.m_TabGeraet.SuspendLayout();
            this.m_TabKarten.SuspendLayout();
            this.m_TabLogger.SuspendLayout();
            this.m_TabService.SuspendLayout();
            this.m_TabTabelle.SuspendLayout();
            this.m_TabExport.SuspendLayout();
            this.m_TabCmd.SuspendLayout();
            this.m_TabSichern.SuspendLayout();
            this.m_TabError.SuspendLayout();
            this.m_TabDebug.SuspendLayout();
            this.m_GBxEinbauseite.SuspendLayout();
            this.m_GBxFuehler.SuspendLayout();
            this.m_GBxInput1.SuspendLayout();
            this.m_GBxInput2.SuspendLayout();
            this.m_GBxLockLevel.SuspendLayout();
            this.m_GBxNeuesDatum.SuspendLayout();
            this.m_GBxReqUD2.SuspendLayout();
            this.m_GBxHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_Impulswert1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_Impulswert2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_Primary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_KaltBis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_KaltVon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_WarmBis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_WarmVon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_FluidNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_SchleichT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_SchleichQ)).BeginInit();
            this.SuspendLayout();
            // 
            // m_LVwStandard
            // 
            this.m_LVwStandard.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader8});
            this.m_LVwStandard.FullRowSelect = true;
            this.m_LVwStandard.View = System.Windows.Forms.View.Details;
            this.m_LVwStandard.HideSelection = false;
            this.m_LVwStandard.Location = new System.Drawing.Point(6, 162);
            this.m_LVwStandard.Size = new System.Drawing.Size(740, 280);
            this.m_LVwStandard.Name = "m_LVwStandard";
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 120;
            this.columnHeader1.Name = "columnHeader1";
            this.columnHeader1.Text = "";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 120;
            this.columnHeader2.Name = "columnHeader2";
            this.columnHeader2.Text = "";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Width = 120;
            this.columnHeader3.Name = "columnHeader3";
            this.columnHeader3.Text = "";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Width = 120;
            this.columnHeader4.Name = "columnHeader4";
            this.columnHeader4.Text = "";
            // 
            // columnHeader5
            // 
            this.columnHeader5.Width = 120;
            this.columnHeader5.Name = "columnHeader5";
            this.columnHeader5.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(433, 509);
            this.label1.Size = new System.Drawing.Size(50, 20);
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.Name = "label1";
            this.label1.Text = "";
            // 
            // m_TxtFabNr
            // 
            this.m_TxtFabNr.Location = new System.Drawing.Point(165, 509);
            this.m_TxtFabNr.Size = new System.Drawing.Size(90, 20);
            this.m_TxtFabNr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_TxtFabNr.Name = "m_TxtFabNr";
            this.m_TxtFabNr.Text = "m_TxtFabNr";
            // 
            // m_TabCtrlMain
            // 
            this.m_TabCtrlMain.Controls.Add(this.m_TabParam);
            this.m_TabCtrlMain.Controls.Add(this.m_TabGeraet);
            this.m_TabCtrlMain.Controls.Add(this.m_TabKarten);
            this.m_TabCtrlMain.Controls.Add(this.m_TabLogger);
            this.m_TabCtrlMain.Controls.Add(this.m_TabService);
            this.m_TabCtrlMain.Controls.Add(this.m_TabTabelle);
            this.m_TabCtrlMain.Controls.Add(this.m_TabExport);
            this.m_TabCtrlMain.Controls.Add(this.m_TabCmd);
            this.m_TabCtrlMain.Controls.Add(this.m_TabSichern);
            this.m_TabCtrlMain.Controls.Add(this.m_TabError);
            this.m_TabCtrlMain.Controls.Add(this.m_TabDebug);
            this.m_TabCtrlMain.Location = new System.Drawing.Point(3, 3);
            this.m_TabCtrlMain.Size = new System.Drawing.Size(760, 500);
            this.m_TabCtrlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TabCtrlMain.SelectedIndex = 0;
            this.m_TabCtrlMain.Name = "m_TabCtrlMain";
            this.m_TabCtrlMain.SelectedIndexChanged += new System.EventHandler(this.m_TabCtrlMain_SelectedIndexChanged);
            this.m_TabCtrlMain.DoubleClick += new System.EventHandler(this.m_TabCtrlMain_DoubleClick);
            // 
            // m_TabParam
            // 
            this.m_TabParam.Controls.Add(this.m_TxtTyp);
            this.m_TabParam.Controls.Add(this.m_TBxEntprellFilter1);
            this.m_TabParam.Controls.Add(this.m_TxtEntprellFiler1);
            this.m_TabParam.Controls.Add(this.m_TBxImpulswert1);
            this.m_TabParam.Controls.Add(this.m_TxtImpulswert1);
            this.m_TabParam.Controls.Add(this.m_TBxWaermetraeger);
            this.m_TabParam.Controls.Add(this.m_TxtWaermetraeger);
            this.m_TabParam.Controls.Add(this.m_TBxEinbauseite);
            this.m_TabParam.Controls.Add(this.m_TxtEinbauseite);
            this.m_TabParam.Controls.Add(this.m_TBxGeber);
            this.m_TabParam.Controls.Add(this.m_TxtGeber);
            this.m_TabParam.Controls.Add(this.m_TBxKommentar);
            this.m_TabParam.Controls.Add(this.m_TBxTyp);
            this.m_TabParam.Controls.Add(this.m_TBxLaufzeit);
            this.m_TabParam.Controls.Add(this.m_TxtLaufzeit);
            this.m_TabParam.Controls.Add(this.m_TBxLeistung);
            this.m_TabParam.Controls.Add(this.m_TxtLeistung);
            this.m_TabParam.Controls.Add(this.m_TBxDurchfluss);
            this.m_TabParam.Controls.Add(this.m_TxtDurchfluss);
            this.m_TabParam.Controls.Add(this.m_TBxTempDifferenz);
            this.m_TabParam.Controls.Add(this.m_TxtTempDifferenz);
            this.m_TabParam.Controls.Add(this.m_TBxTempKaltseite);
            this.m_TabParam.Controls.Add(this.m_TxtTempKaltseite);
            this.m_TabParam.Controls.Add(this.m_TBxTempWarmseite);
            this.m_TabParam.Controls.Add(this.m_TxtTempWarmseite);
            this.m_TabParam.Controls.Add(this.m_TBxVolumen);
            this.m_TabParam.Controls.Add(this.m_TxtVolumen);
            this.m_TabParam.Controls.Add(this.m_TBxEnergie);
            this.m_TabParam.Controls.Add(this.m_TxtEnergie);
            this.m_TabParam.Controls.Add(this.m_TBxDatum);
            this.m_TabParam.Controls.Add(this.m_TxtDatum);
            this.m_TabParam.Controls.Add(this.m_TBxStatus);
            this.m_TabParam.Controls.Add(this.m_TxtStatus);
            this.m_TabParam.Controls.Add(this.m_TBxFW);
            this.m_TabParam.Controls.Add(this.m_TBxBaud);
            this.m_TabParam.Controls.Add(this.m_TxtBaud);
            this.m_TabParam.Controls.Add(this.m_TBxLockLevel);
            this.m_TabParam.Controls.Add(this.m_TxtLockLevel);
            this.m_TabParam.Controls.Add(this.m_TBxPrimAdresse);
            this.m_TabParam.Controls.Add(this.m_TxtPrimAdresse);
            this.m_TabParam.Controls.Add(this.m_TxtFW);
            this.m_TabParam.Controls.Add(this.m_TxtTextfeld);
            this.m_TabParam.Location = new System.Drawing.Point(4, 22);
            this.m_TabParam.Size = new System.Drawing.Size(752, 474);
            this.m_TabParam.UseVisualStyleBackColor = true;
            this.m_TabParam.AutoScroll = true;
            this.m_TabParam.Name = "m_TabParam";
            this.m_TabParam.Text = "m_TabParam";
            // 
            // m_TabTabelle
            // 
            this.m_TabTabelle.Controls.Add(this.m_LVwStandard);
            this.m_TabTabelle.Controls.Add(this.m_GBxReqUD2);
            this.m_TabTabelle.Controls.Add(this.m_GBxHeader);
            this.m_TabTabelle.Location = new System.Drawing.Point(4, 22);
            this.m_TabTabelle.Size = new System.Drawing.Size(752, 474);
            this.m_TabTabelle.UseVisualStyleBackColor = true;
            this.m_TabTabelle.AutoScroll = true;
            this.m_TabTabelle.Name = "m_TabTabelle";
            this.m_TabTabelle.Text = "m_TabTabelle";
            // 
            // m_TxtTyp
            // 
            this.m_TxtTyp.Location = new System.Drawing.Point(6, 6);
            this.m_TxtTyp.Size = new System.Drawing.Size(150, 20);
            this.m_TxtTyp.Name = "m_TxtTyp";
            this.m_TxtTyp.Text = "m_TxtTyp";
            // 
            // m_TBxEntprellFilter1
            // 
            this.m_TBxEntprellFilter1.Location = new System.Drawing.Point(162, 162);
            this.m_TBxEntprellFilter1.Size = new System.Drawing.Size(180, 20);
            this.m_TBxEntprellFilter1.ReadOnly = true;
            this.m_TBxEntprellFilter1.Name = "m_TBxEntprellFilter1";
            // 
            // m_TxtEntprellFiler1
            // 
            this.m_TxtEntprellFiler1.Location = new System.Drawing.Point(6, 162);
            this.m_TxtEntprellFiler1.Size = new System.Drawing.Size(150, 20);
            this.m_TxtEntprellFiler1.Name = "m_TxtEntprellFiler1";
            this.m_TxtEntprellFiler1.Text = "m_TxtEntprellFiler1";
            // 
            // m_TBxImpulswert1
            // 
            this.m_TBxImpulswert1.Location = new System.Drawing.Point(162, 136);
            this.m_TBxImpulswert1.Size = new System.Drawing.Size(180, 20);
            this.m_TBxImpulswert1.ReadOnly = true;
            this.m_TBxImpulswert1.Name = "m_TBxImpulswert1";
            // 
            // m_TxtImpulswert1
            // 
            this.m_TxtImpulswert1.Location = new System.Drawing.Point(6, 136);
            this.m_TxtImpulswert1.Size = new System.Drawing.Size(150, 20);
            this.m_TxtImpulswert1.Name = "m_TxtImpulswert1";
            this.m_TxtImpulswert1.Text = "m_TxtImpulswert1";
            // 
            // m_TBxWaermetraeger
            // 
            this.m_TBxWaermetraeger.Location = new System.Drawing.Point(162, 110);
            this.m_TBxWaermetraeger.Size = new System.Drawing.Size(180, 20);
            this.m_TBxWaermetraeger.ReadOnly = true;
            this.m_TBxWaermetraeger.Name = "m_TBxWaermetraeger";
            // 
            // m_TxtWaermetraeger
            // 
            this.m_TxtWaermetraeger.Location = new System.Drawing.Point(6, 110);
            this.m_TxtWaermetraeger.Size = new System.Drawing.Size(150, 20);
            this.m_TxtWaermetraeger.Name = "m_TxtWaermetraeger";
            this.m_TxtWaermetraeger.Text = "m_TxtWaermetraeger";
            // 
            // m_TBxEinbauseite
            // 
            this.m_TBxEinbauseite.Location = new System.Drawing.Point(162, 84);
            this.m_TBxEinbauseite.Size = new System.Drawing.Size(180, 20);
            this.m_TBxEinbauseite.ReadOnly = true;
            this.m_TBxEinbauseite.Name = "m_TBxEinbauseite";
            // 
            // m_TxtEinbauseite
            // 
            this.m_TxtEinbauseite.Location = new System.Drawing.Point(6, 84);
            this.m_TxtEinbauseite.Size = new System.Drawing.Size(150, 20);
            this.m_TxtEinbauseite.Name = "m_TxtEinbauseite";
            this.m_TxtEinbauseite.Text = "m_TxtEinbauseite";
            // 
            // m_TBxGeber
            // 
            this.m_TBxGeber.Location = new System.Drawing.Point(162, 58);
            this.m_TBxGeber.Size = new System.Drawing.Size(180, 20);
            this.m_TBxGeber.ReadOnly = true;
            this.m_TBxGeber.Name = "m_TBxGeber";
            // 
            // m_TxtGeber
            // 
            this.m_TxtGeber.Location = new System.Drawing.Point(6, 58);
            this.m_TxtGeber.Size = new System.Drawing.Size(150, 20);
            this.m_TxtGeber.Name = "m_TxtGeber";
            this.m_TxtGeber.Text = "m_TxtGeber";
            // 
            // m_TBxKommentar
            // 
            this.m_TBxKommentar.Location = new System.Drawing.Point(162, 32);
            this.m_TBxKommentar.Size = new System.Drawing.Size(180, 20);
            this.m_TBxKommentar.ReadOnly = true;
            this.m_TBxKommentar.Name = "m_TBxKommentar";
            // 
            // m_TBxTyp
            // 
            this.m_TBxTyp.Location = new System.Drawing.Point(162, 6);
            this.m_TBxTyp.Size = new System.Drawing.Size(180, 20);
            this.m_TBxTyp.ReadOnly = true;
            this.m_TBxTyp.Name = "m_TBxTyp";
            // 
            // m_TBxLaufzeit
            // 
            this.m_TBxLaufzeit.Location = new System.Drawing.Point(504, 240);
            this.m_TBxLaufzeit.Size = new System.Drawing.Size(180, 20);
            this.m_TBxLaufzeit.ReadOnly = true;
            this.m_TBxLaufzeit.Name = "m_TBxLaufzeit";
            // 
            // m_TxtLaufzeit
            // 
            this.m_TxtLaufzeit.Location = new System.Drawing.Point(348, 240);
            this.m_TxtLaufzeit.Size = new System.Drawing.Size(150, 20);
            this.m_TxtLaufzeit.Name = "m_TxtLaufzeit";
            this.m_TxtLaufzeit.Text = "m_TxtLaufzeit";
            // 
            // m_TBxLeistung
            // 
            this.m_TBxLeistung.Location = new System.Drawing.Point(504, 214);
            this.m_TBxLeistung.Size = new System.Drawing.Size(180, 20);
            this.m_TBxLeistung.ReadOnly = true;
            this.m_TBxLeistung.Name = "m_TBxLeistung";
            // 
            // m_TxtLeistung
            // 
            this.m_TxtLeistung.Location = new System.Drawing.Point(348, 214);
            this.m_TxtLeistung.Size = new System.Drawing.Size(150, 20);
            this.m_TxtLeistung.Name = "m_TxtLeistung";
            this.m_TxtLeistung.Text = "m_TxtLeistung";
            // 
            // m_TBxDurchfluss
            // 
            this.m_TBxDurchfluss.Location = new System.Drawing.Point(504, 188);
            this.m_TBxDurchfluss.Size = new System.Drawing.Size(180, 20);
            this.m_TBxDurchfluss.ReadOnly = true;
            this.m_TBxDurchfluss.Name = "m_TBxDurchfluss";
            // 
            // m_TxtDurchfluss
            // 
            this.m_TxtDurchfluss.Location = new System.Drawing.Point(348, 188);
            this.m_TxtDurchfluss.Size = new System.Drawing.Size(150, 20);
            this.m_TxtDurchfluss.Name = "m_TxtDurchfluss";
            this.m_TxtDurchfluss.Text = "m_TxtDurchfluss";
            // 
            // m_TBxTempDifferenz
            // 
            this.m_TBxTempDifferenz.Location = new System.Drawing.Point(504, 162);
            this.m_TBxTempDifferenz.Size = new System.Drawing.Size(180, 20);
            this.m_TBxTempDifferenz.ReadOnly = true;
            this.m_TBxTempDifferenz.Name = "m_TBxTempDifferenz";
            // 
            // m_TxtTempDifferenz
            // 
            this.m_TxtTempDifferenz.Location = new System.Drawing.Point(348, 162);
            this.m_TxtTempDifferenz.Size = new System.Drawing.Size(150, 20);
            this.m_TxtTempDifferenz.Name = "m_TxtTempDifferenz";
            this.m_TxtTempDifferenz.Text = "m_TxtTempDifferenz";
            // 
            // m_TBxTempKaltseite
            // 
            this.m_TBxTempKaltseite.Location = new System.Drawing.Point(504, 136);
            this.m_TBxTempKaltseite.Size = new System.Drawing.Size(180, 20);
            this.m_TBxTempKaltseite.ReadOnly = true;
            this.m_TBxTempKaltseite.Name = "m_TBxTempKaltseite";
            // 
            // m_TxtTempKaltseite
            // 
            this.m_TxtTempKaltseite.Location = new System.Drawing.Point(348, 136);
            this.m_TxtTempKaltseite.Size = new System.Drawing.Size(150, 20);
            this.m_TxtTempKaltseite.Name = "m_TxtTempKaltseite";
            this.m_TxtTempKaltseite.Text = "m_TxtTempKaltseite";
            // 
            // m_TBxTempWarmseite
            // 
            this.m_TBxTempWarmseite.Location = new System.Drawing.Point(504, 110);
            this.m_TBxTempWarmseite.Size = new System.Drawing.Size(180, 20);
            this.m_TBxTempWarmseite.ReadOnly = true;
            this.m_TBxTempWarmseite.Name = "m_TBxTempWarmseite";
            // 
            // m_TxtTempWarmseite
            // 
            this.m_TxtTempWarmseite.Location = new System.Drawing.Point(348, 110);
            this.m_TxtTempWarmseite.Size = new System.Drawing.Size(150, 20);
            this.m_TxtTempWarmseite.Name = "m_TxtTempWarmseite";
            this.m_TxtTempWarmseite.Text = "m_TxtTempWarmseite";
            // 
            // m_TBxVolumen
            // 
            this.m_TBxVolumen.Location = new System.Drawing.Point(504, 84);
            this.m_TBxVolumen.Size = new System.Drawing.Size(180, 20);
            this.m_TBxVolumen.ReadOnly = true;
            this.m_TBxVolumen.Name = "m_TBxVolumen";
            // 
            // m_TxtVolumen
            // 
            this.m_TxtVolumen.Location = new System.Drawing.Point(348, 84);
            this.m_TxtVolumen.Size = new System.Drawing.Size(150, 20);
            this.m_TxtVolumen.Name = "m_TxtVolumen";
            this.m_TxtVolumen.Text = "m_TxtVolumen";
            // 
            // m_TBxEnergie
            // 
            this.m_TBxEnergie.Location = new System.Drawing.Point(504, 58);
            this.m_TBxEnergie.Size = new System.Drawing.Size(180, 20);
            this.m_TBxEnergie.ReadOnly = true;
            this.m_TBxEnergie.Name = "m_TBxEnergie";
            // 
            // m_TxtEnergie
            // 
            this.m_TxtEnergie.Location = new System.Drawing.Point(348, 58);
            this.m_TxtEnergie.Size = new System.Drawing.Size(150, 20);
            this.m_TxtEnergie.Name = "m_TxtEnergie";
            this.m_TxtEnergie.Text = "m_TxtEnergie";
            // 
            // m_TBxDatum
            // 
            this.m_TBxDatum.Location = new System.Drawing.Point(504, 32);
            this.m_TBxDatum.Size = new System.Drawing.Size(180, 20);
            this.m_TBxDatum.ReadOnly = true;
            this.m_TBxDatum.Name = "m_TBxDatum";
            // 
            // m_TxtDatum
            // 
            this.m_TxtDatum.Location = new System.Drawing.Point(348, 32);
            this.m_TxtDatum.Size = new System.Drawing.Size(150, 20);
            this.m_TxtDatum.Name = "m_TxtDatum";
            this.m_TxtDatum.Text = "m_TxtDatum";
            // 
            // m_TBxStatus
            // 
            this.m_TBxStatus.Location = new System.Drawing.Point(504, 6);
            this.m_TBxStatus.Size = new System.Drawing.Size(180, 20);
            this.m_TBxStatus.ReadOnly = true;
            this.m_TBxStatus.Name = "m_TBxStatus";
            // 
            // m_TxtStatus
            // 
            this.m_TxtStatus.Location = new System.Drawing.Point(348, 6);
            this.m_TxtStatus.Size = new System.Drawing.Size(150, 20);
            this.m_TxtStatus.Name = "m_TxtStatus";
            this.m_TxtStatus.Text = "m_TxtStatus";
            // 
            // m_TBxFW
            // 
            this.m_TBxFW.Location = new System.Drawing.Point(162, 266);
            this.m_TBxFW.Size = new System.Drawing.Size(180, 20);
            this.m_TBxFW.ReadOnly = true;
            this.m_TBxFW.Name = "m_TBxFW";
            // 
            // m_TBxBaud
            // 
            this.m_TBxBaud.Location = new System.Drawing.Point(162, 240);
            this.m_TBxBaud.Size = new System.Drawing.Size(180, 20);
            this.m_TBxBaud.ReadOnly = true;
            this.m_TBxBaud.Name = "m_TBxBaud";
            // 
            // m_TxtBaud
            // 
            this.m_TxtBaud.Location = new System.Drawing.Point(6, 240);
            this.m_TxtBaud.Size = new System.Drawing.Size(150, 20);
            this.m_TxtBaud.Name = "m_TxtBaud";
            this.m_TxtBaud.Text = "m_TxtBaud";
            // 
            // m_TBxLockLevel
            // 
            this.m_TBxLockLevel.Location = new System.Drawing.Point(162, 214);
            this.m_TBxLockLevel.Size = new System.Drawing.Size(180, 20);
            this.m_TBxLockLevel.ReadOnly = true;
            this.m_TBxLockLevel.Name = "m_TBxLockLevel";
            // 
            // m_TxtLockLevel
            // 
            this.m_TxtLockLevel.Location = new System.Drawing.Point(6, 214);
            this.m_TxtLockLevel.Size = new System.Drawing.Size(150, 20);
            this.m_TxtLockLevel.Name = "m_TxtLockLevel";
            this.m_TxtLockLevel.Text = "m_TxtLockLevel";
            // 
            // m_TBxPrimAdresse
            // 
            this.m_TBxPrimAdresse.Location = new System.Drawing.Point(162, 188);
            this.m_TBxPrimAdresse.Size = new System.Drawing.Size(180, 20);
            this.m_TBxPrimAdresse.ReadOnly = true;
            this.m_TBxPrimAdresse.Name = "m_TBxPrimAdresse";
            // 
            // m_TxtPrimAdresse
            // 
            this.m_TxtPrimAdresse.Location = new System.Drawing.Point(6, 188);
            this.m_TxtPrimAdresse.Size = new System.Drawing.Size(150, 20);
            this.m_TxtPrimAdresse.Name = "m_TxtPrimAdresse";
            this.m_TxtPrimAdresse.Text = "m_TxtPrimAdresse";
            // 
            // m_TxtAdr
            // 
            this.m_TxtAdr.Location = new System.Drawing.Point(3, 509);
            this.m_TxtAdr.Size = new System.Drawing.Size(110, 20);
            this.m_TxtAdr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_TxtAdr.Name = "m_TxtAdr";
            this.m_TxtAdr.Text = "m_TxtAdr";
            // 
            // m_TxtAdrNr
            // 
            this.m_TxtAdrNr.Location = new System.Drawing.Point(119, 509);
            this.m_TxtAdrNr.Size = new System.Drawing.Size(40, 20);
            this.m_TxtAdrNr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_TxtAdrNr.Name = "m_TxtAdrNr";
            this.m_TxtAdrNr.Text = "m_TxtAdrNr";
            // 
            // m_TabLogger
            // 
            this.m_TabLogger.Controls.Add(this.m_LVwLogger);
            this.m_TabLogger.Controls.Add(this.m_DTP_Stichtag1);
            this.m_TabLogger.Controls.Add(this.m_LblStichtag2);
            this.m_TabLogger.Controls.Add(this.m_LblStichtag1);
            this.m_TabLogger.Controls.Add(this.m_LblIntegrationszeit);
            this.m_TabLogger.Controls.Add(this.m_LblLoggerPeriode);
            this.m_TabLogger.Controls.Add(this.m_DTP_Stichtag2);
            this.m_TabLogger.Controls.Add(this.m_CBxResetLoggerData);
            this.m_TabLogger.Controls.Add(this.m_LVwPeriode);
            this.m_TabLogger.Controls.Add(this.m_LVwIntegrationszeit);
            this.m_TabLogger.Controls.Add(this.m_EBxDatumMB);
            this.m_TabLogger.Controls.Add(this.m_TxtDatumMB);
            this.m_TabLogger.Controls.Add(this.m_GBxNeuesDatum);
            this.m_TabLogger.Location = new System.Drawing.Point(4, 22);
            this.m_TabLogger.Size = new System.Drawing.Size(752, 474);
            this.m_TabLogger.UseVisualStyleBackColor = true;
            this.m_TabLogger.AutoScroll = true;
            this.m_TabLogger.Name = "m_TabLogger";
            this.m_TabLogger.Text = "m_TabLogger";
            // 
            // m_LVwLogger
            // 
            this.m_LVwLogger.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Datum,
            this.Energie,
            this.Volumen,
            this.PMaxDatum,
            this.PMaxWert,
            this.QMaxDatum,
            this.QMaxWert});
            this.m_LVwLogger.FullRowSelect = true;
            this.m_LVwLogger.View = System.Windows.Forms.View.Details;
            this.m_LVwLogger.HideSelection = false;
            this.m_LVwLogger.Location = new System.Drawing.Point(6, 6);
            this.m_LVwLogger.Size = new System.Drawing.Size(740, 250);
            this.m_LVwLogger.Name = "m_LVwLogger";
            // 
            // Datum
            // 
            this.Datum.Width = 120;
            this.Datum.Name = "Datum";
            this.Datum.Text = "";
            // 
            // Energie
            // 
            this.Energie.Width = 120;
            this.Energie.Name = "Energie";
            this.Energie.Text = "";
            // 
            // Volumen
            // 
            this.Volumen.Width = 120;
            this.Volumen.Name = "Volumen";
            this.Volumen.Text = "";
            // 
            // PMaxDatum
            // 
            this.PMaxDatum.Width = 120;
            this.PMaxDatum.Name = "PMaxDatum";
            this.PMaxDatum.Text = "";
            // 
            // PMaxWert
            // 
            this.PMaxWert.Width = 120;
            this.PMaxWert.Name = "PMaxWert";
            this.PMaxWert.Text = "";
            // 
            // QMaxDatum
            // 
            this.QMaxDatum.Width = 120;
            this.QMaxDatum.Name = "QMaxDatum";
            this.QMaxDatum.Text = "";
            // 
            // QMaxWert
            // 
            this.QMaxWert.Width = 120;
            this.QMaxWert.Name = "QMaxWert";
            this.QMaxWert.Text = "";
            // 
            // m_TabKarten
            // 
            this.m_TabKarten.Controls.Add(this.m_TBxAusgang4);
            this.m_TabKarten.Controls.Add(this.m_TBxAusgang3);
            this.m_TabKarten.Controls.Add(this.m_TxtAusgang4);
            this.m_TabKarten.Controls.Add(this.m_TxtAusgang3);
            this.m_TabKarten.Controls.Add(this.m_TBxAusgang2);
            this.m_TabKarten.Controls.Add(this.m_TBxAusgang1);
            this.m_TabKarten.Controls.Add(this.m_TxtAusgang1);
            this.m_TabKarten.Controls.Add(this.m_LVwKarten);
            this.m_TabKarten.Controls.Add(this.m_TxtAusgang2);
            this.m_TabKarten.Controls.Add(this.m_LBxDamping);
            this.m_TabKarten.Controls.Add(this.m_TxtDamping);
            this.m_TabKarten.Location = new System.Drawing.Point(4, 22);
            this.m_TabKarten.Size = new System.Drawing.Size(752, 474);
            this.m_TabKarten.UseVisualStyleBackColor = true;
            this.m_TabKarten.AutoScroll = true;
            this.m_TabKarten.Name = "m_TabKarten";
            this.m_TabKarten.Text = "m_TabKarten";
            // 
            // m_TBxAusgang4
            // 
            this.m_TBxAusgang4.Location = new System.Drawing.Point(628, 6);
            this.m_TBxAusgang4.Size = new System.Drawing.Size(100, 20);
            this.m_TBxAusgang4.ReadOnly = true;
            this.m_TBxAusgang4.Name = "m_TBxAusgang4";
            // 
            // m_TBxAusgang3
            // 
            this.m_TBxAusgang3.Location = new System.Drawing.Point(446, 6);
            this.m_TBxAusgang3.Size = new System.Drawing.Size(100, 20);
            this.m_TBxAusgang3.ReadOnly = true;
            this.m_TBxAusgang3.Name = "m_TBxAusgang3";
            // 
            // m_TxtAusgang4
            // 
            this.m_TxtAusgang4.Location = new System.Drawing.Point(552, 6);
            this.m_TxtAusgang4.Size = new System.Drawing.Size(70, 20);
            this.m_TxtAusgang4.Name = "m_TxtAusgang4";
            this.m_TxtAusgang4.Text = "m_TxtAusgang4";
            // 
            // m_TxtAusgang3
            // 
            this.m_TxtAusgang3.Location = new System.Drawing.Point(370, 6);
            this.m_TxtAusgang3.Size = new System.Drawing.Size(70, 20);
            this.m_TxtAusgang3.Name = "m_TxtAusgang3";
            this.m_TxtAusgang3.Text = "m_TxtAusgang3";
            // 
            // m_TBxAusgang2
            // 
            this.m_TBxAusgang2.Location = new System.Drawing.Point(264, 6);
            this.m_TBxAusgang2.Size = new System.Drawing.Size(100, 20);
            this.m_TBxAusgang2.ReadOnly = true;
            this.m_TBxAusgang2.Name = "m_TBxAusgang2";
            // 
            // m_TBxAusgang1
            // 
            this.m_TBxAusgang1.Location = new System.Drawing.Point(82, 6);
            this.m_TBxAusgang1.Size = new System.Drawing.Size(100, 20);
            this.m_TBxAusgang1.ReadOnly = true;
            this.m_TBxAusgang1.Name = "m_TBxAusgang1";
            // 
            // m_TxtAusgang1
            // 
            this.m_TxtAusgang1.Location = new System.Drawing.Point(6, 6);
            this.m_TxtAusgang1.Size = new System.Drawing.Size(70, 20);
            this.m_TxtAusgang1.Name = "m_TxtAusgang1";
            this.m_TxtAusgang1.Text = "m_TxtAusgang1";
            // 
            // m_LVwKarten
            // 
            this.m_LVwKarten.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.KarteNummer,
            this.KarteFunktion,
            this.KarteParameter,
            this.KarteSchaltbereich,
            this.KarteWert,
            this.KarteMax,
            this.KarteEreignis});
            this.m_LVwKarten.FullRowSelect = true;
            this.m_LVwKarten.View = System.Windows.Forms.View.Details;
            this.m_LVwKarten.HideSelection = false;
            this.m_LVwKarten.MultiSelect = false;
            this.m_LVwKarten.Location = new System.Drawing.Point(6, 32);
            this.m_LVwKarten.Size = new System.Drawing.Size(740, 300);
            this.m_LVwKarten.Name = "m_LVwKarten";
            this.m_LVwKarten.SelectedIndexChanged += new System.EventHandler(this.m_LVwKarten_SelectedIndexChanged);
            this.m_LVwKarten.DoubleClick += new System.EventHandler(this.m_LVwKarten_DoubleClick);
            // 
            // KarteNummer
            // 
            this.KarteNummer.Width = 120;
            this.KarteNummer.Name = "KarteNummer";
            this.KarteNummer.Text = "";
            // 
            // KarteFunktion
            // 
            this.KarteFunktion.Width = 120;
            this.KarteFunktion.Name = "KarteFunktion";
            this.KarteFunktion.Text = "";
            // 
            // KarteParameter
            // 
            this.KarteParameter.Width = 120;
            this.KarteParameter.Name = "KarteParameter";
            this.KarteParameter.Text = "";
            // 
            // KarteSchaltbereich
            // 
            this.KarteSchaltbereich.Width = 120;
            this.KarteSchaltbereich.Name = "KarteSchaltbereich";
            this.KarteSchaltbereich.Text = "";
            // 
            // KarteWert
            // 
            this.KarteWert.Width = 120;
            this.KarteWert.Name = "KarteWert";
            this.KarteWert.Text = "";
            // 
            // KarteMax
            // 
            this.KarteMax.Width = 120;
            this.KarteMax.Name = "KarteMax";
            this.KarteMax.Text = "";
            // 
            // KarteEreignis
            // 
            this.KarteEreignis.Width = 120;
            this.KarteEreignis.Name = "KarteEreignis";
            this.KarteEreignis.Text = "";
            // 
            // m_BtnWrite
            // 
            this.m_BtnWrite.Location = new System.Drawing.Point(609, 509);
            this.m_BtnWrite.Size = new System.Drawing.Size(130, 25);
            this.m_BtnWrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnWrite.Name = "m_BtnWrite";
            this.m_BtnWrite.Text = "m_BtnWrite";
            this.m_BtnWrite.Click += new System.EventHandler(this.m_BtnWrite_Click);
            // 
            // m_DTP_Stichtag1
            // 
            this.m_DTP_Stichtag1.Location = new System.Drawing.Point(344, 262);
            this.m_DTP_Stichtag1.Size = new System.Drawing.Size(120, 20);
            this.m_DTP_Stichtag1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_DTP_Stichtag1.Name = "m_DTP_Stichtag1";
            this.m_DTP_Stichtag1.ValueChanged += new System.EventHandler(this.m_DTP_Stichtag1_ValueChanged);
            // 
            // m_LblStichtag2
            // 
            this.m_LblStichtag2.Location = new System.Drawing.Point(258, 288);
            this.m_LblStichtag2.Size = new System.Drawing.Size(80, 20);
            this.m_LblStichtag2.Name = "m_LblStichtag2";
            this.m_LblStichtag2.Text = "m_LblStichtag2";
            // 
            // m_LblStichtag1
            // 
            this.m_LblStichtag1.Location = new System.Drawing.Point(258, 262);
            this.m_LblStichtag1.Size = new System.Drawing.Size(80, 20);
            this.m_LblStichtag1.Name = "m_LblStichtag1";
            this.m_LblStichtag1.Text = "m_LblStichtag1";
            // 
            // m_LblIntegrationszeit
            // 
            this.m_LblIntegrationszeit.Location = new System.Drawing.Point(132, 262);
            this.m_LblIntegrationszeit.Size = new System.Drawing.Size(120, 20);
            this.m_LblIntegrationszeit.Name = "m_LblIntegrationszeit";
            this.m_LblIntegrationszeit.Text = "m_LblIntegrationszeit";
            // 
            // m_LblLoggerPeriode
            // 
            this.m_LblLoggerPeriode.Location = new System.Drawing.Point(6, 262);
            this.m_LblLoggerPeriode.Size = new System.Drawing.Size(120, 20);
            this.m_LblLoggerPeriode.Name = "m_LblLoggerPeriode";
            this.m_LblLoggerPeriode.Text = "m_LblLoggerPeriode";
            // 
            // m_DTP_Stichtag2
            // 
            this.m_DTP_Stichtag2.Location = new System.Drawing.Point(344, 288);
            this.m_DTP_Stichtag2.Size = new System.Drawing.Size(120, 20);
            this.m_DTP_Stichtag2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_DTP_Stichtag2.Name = "m_DTP_Stichtag2";
            this.m_DTP_Stichtag2.ValueChanged += new System.EventHandler(this.m_DTP_Stichtag2_ValueChanged);
            // 
            // m_CBxResetLoggerData
            // 
            this.m_CBxResetLoggerData.Location = new System.Drawing.Point(6, 404);
            this.m_CBxResetLoggerData.Size = new System.Drawing.Size(240, 22);
            this.m_CBxResetLoggerData.Name = "m_CBxResetLoggerData";
            this.m_CBxResetLoggerData.Text = "m_CBxResetLoggerData";
            this.m_CBxResetLoggerData.CheckedChanged += new System.EventHandler(this.m_CBxResetLoggerData_CheckedChanged);
            // 
            // m_LVwPeriode
            // 
            this.m_LVwPeriode.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Periode});
            this.m_LVwPeriode.FullRowSelect = true;
            this.m_LVwPeriode.View = System.Windows.Forms.View.Details;
            this.m_LVwPeriode.HideSelection = false;
            this.m_LVwPeriode.MultiSelect = false;
            this.m_LVwPeriode.Location = new System.Drawing.Point(6, 288);
            this.m_LVwPeriode.Size = new System.Drawing.Size(120, 110);
            this.m_LVwPeriode.Name = "m_LVwPeriode";
            this.m_LVwPeriode.SelectedIndexChanged += new System.EventHandler(this.m_LVwPeriode_SelectedIndexChanged);
            // 
            // Periode
            // 
            this.Periode.Width = 100;
            this.Periode.Name = "Periode";
            this.Periode.Text = "Periode";
            // 
            // m_LVwIntegrationszeit
            // 
            this.m_LVwIntegrationszeit.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6});
            this.m_LVwIntegrationszeit.FullRowSelect = true;
            this.m_LVwIntegrationszeit.View = System.Windows.Forms.View.Details;
            this.m_LVwIntegrationszeit.HideSelection = false;
            this.m_LVwIntegrationszeit.MultiSelect = false;
            this.m_LVwIntegrationszeit.Location = new System.Drawing.Point(132, 288);
            this.m_LVwIntegrationszeit.Size = new System.Drawing.Size(120, 110);
            this.m_LVwIntegrationszeit.Name = "m_LVwIntegrationszeit";
            this.m_LVwIntegrationszeit.SelectedIndexChanged += new System.EventHandler(this.m_LVwIntegrationszeit_SelectedIndexChanged);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Width = 100;
            this.columnHeader6.Name = "columnHeader6";
            this.columnHeader6.Text = "Integrationszeit";
            // 
            // m_EBxDatumMB
            // 
            this.m_EBxDatumMB.Location = new System.Drawing.Point(556, 262);
            this.m_EBxDatumMB.Size = new System.Drawing.Size(130, 20);
            this.m_EBxDatumMB.Name = "m_EBxDatumMB";
            // 
            // m_TxtDatumMB
            // 
            this.m_TxtDatumMB.Location = new System.Drawing.Point(470, 262);
            this.m_TxtDatumMB.Size = new System.Drawing.Size(80, 20);
            this.m_TxtDatumMB.Name = "m_TxtDatumMB";
            this.m_TxtDatumMB.Text = "m_TxtDatumMB";
            // 
            // m_TabGeraet
            // 
            this.m_TabGeraet.Controls.Add(this.m_GBxEinbauseite);
            this.m_TabGeraet.Controls.Add(this.m_NUD_Primary);
            this.m_TabGeraet.Controls.Add(this.m_LblAdresse);
            this.m_TabGeraet.Controls.Add(this.m_EBxTextFeld2);
            this.m_TabGeraet.Controls.Add(this.m_EBxTextFeld1);
            this.m_TabGeraet.Controls.Add(this.m_LblTextFeld);
            this.m_TabGeraet.Controls.Add(this.m_LblEnergie1);
            this.m_TabGeraet.Controls.Add(this.m_CBxEnergie1Einheit);
            this.m_TabGeraet.Controls.Add(this.m_CBxEnergie1Komma);
            this.m_TabGeraet.Controls.Add(this.m_LblVolumen1);
            this.m_TabGeraet.Controls.Add(this.m_LblEnergie2);
            this.m_TabGeraet.Controls.Add(this.m_CBxVolumen2Einheit);
            this.m_TabGeraet.Controls.Add(this.m_CBxVolumen2Komma);
            this.m_TabGeraet.Controls.Add(this.m_LblVolumen2);
            this.m_TabGeraet.Controls.Add(this.m_CBxEnergie2Einheit);
            this.m_TabGeraet.Controls.Add(this.m_CBxEnergie2Komma);
            this.m_TabGeraet.Controls.Add(this.m_CBxVolumen1Einheit);
            this.m_TabGeraet.Controls.Add(this.m_CBxVolumen1Komma);
            this.m_TabGeraet.Controls.Add(this.m_CBxBaudrate);
            this.m_TabGeraet.Controls.Add(this.m_LblBaudrate);
            this.m_TabGeraet.Controls.Add(this.m_EBxDeviceType);
            this.m_TabGeraet.Controls.Add(this.m_LblDeviceType);
            this.m_TabGeraet.Controls.Add(this.m_EBxGeberTyp);
            this.m_TabGeraet.Controls.Add(this.m_LblGeberTyp);
            this.m_TabGeraet.Controls.Add(this.m_EBxAccessTag);
            this.m_TabGeraet.Controls.Add(this.m_LblAccessTag);
            this.m_TabGeraet.Controls.Add(this.m_EBxFluid);
            this.m_TabGeraet.Controls.Add(this.m_LblFluid);
            this.m_TabGeraet.Controls.Add(this.m_GBxFuehler);
            this.m_TabGeraet.Controls.Add(this.m_CBxBeleuchtung);
            this.m_TabGeraet.Controls.Add(this.m_NUD_KaltBis);
            this.m_TabGeraet.Controls.Add(this.m_NUD_KaltVon);
            this.m_TabGeraet.Controls.Add(this.m_LblKaltBis);
            this.m_TabGeraet.Controls.Add(this.m_LblKaltVon);
            this.m_TabGeraet.Controls.Add(this.m_LblKaltBereich);
            this.m_TabGeraet.Controls.Add(this.m_NUD_WarmBis);
            this.m_TabGeraet.Controls.Add(this.m_NUD_WarmVon);
            this.m_TabGeraet.Controls.Add(this.m_LblWarmBis);
            this.m_TabGeraet.Controls.Add(this.m_LblWarmVon);
            this.m_TabGeraet.Controls.Add(this.m_LblWarmBereich);
            this.m_TabGeraet.Controls.Add(this.m_NUD_FluidNr);
            this.m_TabGeraet.Controls.Add(this.m_LblFluidNr);
            this.m_TabGeraet.Controls.Add(this.m_GBxLockLevel);
            this.m_TabGeraet.Controls.Add(this.m_CBxSprache);
            this.m_TabGeraet.Controls.Add(this.m_LblSprache);
            this.m_TabGeraet.Controls.Add(this.m_LblSchleichT);
            this.m_TabGeraet.Controls.Add(this.m_NUD_SchleichT);
            this.m_TabGeraet.Controls.Add(this.m_LblSchleichQ);
            this.m_TabGeraet.Controls.Add(this.m_NUD_SchleichQ);
            this.m_TabGeraet.Controls.Add(this.m_LblSchleichmenge);
            this.m_TabGeraet.Controls.Add(this.m_GBxInput2);
            this.m_TabGeraet.Controls.Add(this.m_GBxInput1);
            this.m_TabGeraet.Location = new System.Drawing.Point(4, 22);
            this.m_TabGeraet.Size = new System.Drawing.Size(752, 474);
            this.m_TabGeraet.UseVisualStyleBackColor = true;
            this.m_TabGeraet.AutoScroll = true;
            this.m_TabGeraet.Name = "m_TabGeraet";
            this.m_TabGeraet.Text = "m_TabGeraet";
            // 
            // m_GBxEinbauseite
            // 
            this.m_GBxEinbauseite.Controls.Add(this.m_RBtWarmseite);
            this.m_GBxEinbauseite.Controls.Add(this.m_RBtKaltseite);
            this.m_GBxEinbauseite.Location = new System.Drawing.Point(6, 139);
            this.m_GBxEinbauseite.Size = new System.Drawing.Size(170, 70);
            this.m_GBxEinbauseite.Name = "m_GBxEinbauseite";
            this.m_GBxEinbauseite.Text = "m_GBxEinbauseite";
            // 
            // m_RBtWarmseite
            // 
            this.m_RBtWarmseite.Location = new System.Drawing.Point(6, 48);
            this.m_RBtWarmseite.Size = new System.Drawing.Size(140, 22);
            this.m_RBtWarmseite.Name = "m_RBtWarmseite";
            this.m_RBtWarmseite.Text = "m_RBtWarmseite";
            this.m_RBtWarmseite.CheckedChanged += new System.EventHandler(this.m_RBtWarmseite_CheckedChanged);
            // 
            // m_RBtKaltseite
            // 
            this.m_RBtKaltseite.Location = new System.Drawing.Point(6, 20);
            this.m_RBtKaltseite.Size = new System.Drawing.Size(140, 22);
            this.m_RBtKaltseite.Name = "m_RBtKaltseite";
            this.m_RBtKaltseite.Text = "m_RBtKaltseite";
            this.m_RBtKaltseite.CheckedChanged += new System.EventHandler(this.m_RBtKaltseite_CheckedChanged);
            // 
            // m_NUD_Impulswert1
            // 
            this.m_NUD_Impulswert1.Location = new System.Drawing.Point(72, 46);
            this.m_NUD_Impulswert1.Size = new System.Drawing.Size(80, 20);
            this.m_NUD_Impulswert1.DecimalPlaces = 3;
            this.m_NUD_Impulswert1.Maximum = new decimal(new int[] {100000, 0, 0, 0});
            this.m_NUD_Impulswert1.Minimum = new decimal(new int[] {100000, 0, 0, -2147483648});
            this.m_NUD_Impulswert1.Name = "m_NUD_Impulswert1";
            this.m_NUD_Impulswert1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_NUD_Impulswert_KeyPress);
            // 
            // m_NUD_Impulswert2
            // 
            this.m_NUD_Impulswert2.Location = new System.Drawing.Point(72, 46);
            this.m_NUD_Impulswert2.Size = new System.Drawing.Size(80, 20);
            this.m_NUD_Impulswert2.DecimalPlaces = 3;
            this.m_NUD_Impulswert2.Maximum = new decimal(new int[] {100000, 0, 0, 0});
            this.m_NUD_Impulswert2.Minimum = new decimal(new int[] {100000, 0, 0, -2147483648});
            this.m_NUD_Impulswert2.Name = "m_NUD_Impulswert2";
            this.m_NUD_Impulswert2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_NUD_Impulswert2_KeyPress);
            // 
            // m_LblImpulswert2
            // 
            this.m_LblImpulswert2.Location = new System.Drawing.Point(6, 46);
            this.m_LblImpulswert2.Size = new System.Drawing.Size(60, 20);
            this.m_LblImpulswert2.Name = "m_LblImpulswert2";
            this.m_LblImpulswert2.Text = "m_LblImpulswert2";
            // 
            // m_LblImpulswert1
            // 
            this.m_LblImpulswert1.Location = new System.Drawing.Point(6, 46);
            this.m_LblImpulswert1.Size = new System.Drawing.Size(60, 20);
            this.m_LblImpulswert1.Name = "m_LblImpulswert1";
            this.m_LblImpulswert1.Text = "m_LblImpulswert1";
            // 
            // m_NUD_Primary
            // 
            this.m_NUD_Primary.Location = new System.Drawing.Point(122, 6);
            this.m_NUD_Primary.Size = new System.Drawing.Size(70, 20);
            this.m_NUD_Primary.Maximum = new decimal(new int[] {250, 0, 0, 0});
            this.m_NUD_Primary.Name = "m_NUD_Primary";
            this.m_NUD_Primary.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_NUD_Primary_KeyPress);
            this.m_NUD_Primary.ValueChanged += new System.EventHandler(this.m_NUD_Primary_ValueChanged);
            // 
            // m_LblAdresse
            // 
            this.m_LblAdresse.Location = new System.Drawing.Point(6, 6);
            this.m_LblAdresse.Size = new System.Drawing.Size(110, 20);
            this.m_LblAdresse.Name = "m_LblAdresse";
            this.m_LblAdresse.Text = "m_LblAdresse";
            // 
            // m_EBxTextFeld2
            // 
            this.m_EBxTextFeld2.Location = new System.Drawing.Point(388, 33);
            this.m_EBxTextFeld2.Size = new System.Drawing.Size(260, 20);
            this.m_EBxTextFeld2.Name = "m_EBxTextFeld2";
            this.m_EBxTextFeld2.TextChanged += new System.EventHandler(this.m_EBxTextFeld2_TextChanged);
            // 
            // m_EBxTextFeld1
            // 
            this.m_EBxTextFeld1.Location = new System.Drawing.Point(122, 33);
            this.m_EBxTextFeld1.Size = new System.Drawing.Size(260, 20);
            this.m_EBxTextFeld1.Name = "m_EBxTextFeld1";
            this.m_EBxTextFeld1.TextChanged += new System.EventHandler(this.m_EBxTextFeld1_TextChanged);
            // 
            // m_LblTextFeld
            // 
            this.m_LblTextFeld.Location = new System.Drawing.Point(6, 33);
            this.m_LblTextFeld.Size = new System.Drawing.Size(110, 20);
            this.m_LblTextFeld.Name = "m_LblTextFeld";
            this.m_LblTextFeld.Text = "m_LblTextFeld";
            // 
            // m_LblEnergie1
            // 
            this.m_LblEnergie1.Location = new System.Drawing.Point(6, 85);
            this.m_LblEnergie1.Size = new System.Drawing.Size(110, 20);
            this.m_LblEnergie1.Name = "m_LblEnergie1";
            this.m_LblEnergie1.Text = "m_LblEnergie1";
            // 
            // m_CBxEnergie1Einheit
            // 
            this.m_CBxEnergie1Einheit.Location = new System.Drawing.Point(122, 85);
            this.m_CBxEnergie1Einheit.Size = new System.Drawing.Size(80, 21);
            this.m_CBxEnergie1Einheit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBxEnergie1Einheit.Name = "m_CBxEnergie1Einheit";
            this.m_CBxEnergie1Einheit.SelectedIndexChanged += new System.EventHandler(this.m_CBxEnergie1Einheit_SelectedIndexChanged);
            // 
            // m_CBxEnergie1Komma
            // 
            this.m_CBxEnergie1Komma.Location = new System.Drawing.Point(208, 85);
            this.m_CBxEnergie1Komma.Size = new System.Drawing.Size(70, 21);
            this.m_CBxEnergie1Komma.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBxEnergie1Komma.Name = "m_CBxEnergie1Komma";
            this.m_CBxEnergie1Komma.SelectedIndexChanged += new System.EventHandler(this.m_CBxEnergie1Komma_SelectedIndexChanged);
            // 
            // m_LblVolumen1
            // 
            this.m_LblVolumen1.Location = new System.Drawing.Point(284, 85);
            this.m_LblVolumen1.Size = new System.Drawing.Size(80, 20);
            this.m_LblVolumen1.Name = "m_LblVolumen1";
            this.m_LblVolumen1.Text = "m_LblVolumen1";
            // 
            // m_LblEnergie2
            // 
            this.m_LblEnergie2.Location = new System.Drawing.Point(6, 112);
            this.m_LblEnergie2.Size = new System.Drawing.Size(110, 20);
            this.m_LblEnergie2.Name = "m_LblEnergie2";
            this.m_LblEnergie2.Text = "m_LblEnergie2";
            // 
            // m_CBxVolumen2Einheit
            // 
            this.m_CBxVolumen2Einheit.Location = new System.Drawing.Point(370, 112);
            this.m_CBxVolumen2Einheit.Size = new System.Drawing.Size(80, 21);
            this.m_CBxVolumen2Einheit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBxVolumen2Einheit.Name = "m_CBxVolumen2Einheit";
            this.m_CBxVolumen2Einheit.SelectedIndexChanged += new System.EventHandler(this.m_CBxVolumen2Einheit_SelectedIndexChanged);
            // 
            // m_CBxVolumen2Komma
            // 
            this.m_CBxVolumen2Komma.Location = new System.Drawing.Point(456, 112);
            this.m_CBxVolumen2Komma.Size = new System.Drawing.Size(70, 21);
            this.m_CBxVolumen2Komma.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBxVolumen2Komma.Name = "m_CBxVolumen2Komma";
            this.m_CBxVolumen2Komma.SelectedIndexChanged += new System.EventHandler(this.m_CBxVolumen2Komma_SelectedIndexChanged);
            // 
            // m_LblVolumen2
            // 
            this.m_LblVolumen2.Location = new System.Drawing.Point(284, 112);
            this.m_LblVolumen2.Size = new System.Drawing.Size(80, 20);
            this.m_LblVolumen2.Name = "m_LblVolumen2";
            this.m_LblVolumen2.Text = "m_LblVolumen2";
            // 
            // m_CBxEnergie2Einheit
            // 
            this.m_CBxEnergie2Einheit.Location = new System.Drawing.Point(122, 112);
            this.m_CBxEnergie2Einheit.Size = new System.Drawing.Size(80, 21);
            this.m_CBxEnergie2Einheit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBxEnergie2Einheit.Name = "m_CBxEnergie2Einheit";
            this.m_CBxEnergie2Einheit.SelectedIndexChanged += new System.EventHandler(this.m_CBxEnergie2Einheit_SelectedIndexChanged);
            // 
            // m_CBxEnergie2Komma
            // 
            this.m_CBxEnergie2Komma.Location = new System.Drawing.Point(208, 112);
            this.m_CBxEnergie2Komma.Size = new System.Drawing.Size(70, 21);
            this.m_CBxEnergie2Komma.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBxEnergie2Komma.Name = "m_CBxEnergie2Komma";
            this.m_CBxEnergie2Komma.SelectedIndexChanged += new System.EventHandler(this.m_CBxEnergie2Komma_SelectedIndexChanged);
            // 
            // m_CBxVolumen1Einheit
            // 
            this.m_CBxVolumen1Einheit.Location = new System.Drawing.Point(370, 85);
            this.m_CBxVolumen1Einheit.Size = new System.Drawing.Size(80, 21);
            this.m_CBxVolumen1Einheit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBxVolumen1Einheit.Name = "m_CBxVolumen1Einheit";
            this.m_CBxVolumen1Einheit.SelectedIndexChanged += new System.EventHandler(this.m_CBxVolumen1Einheit_SelectedIndexChanged);
            // 
            // m_CBxVolumen1Komma
            // 
            this.m_CBxVolumen1Komma.Location = new System.Drawing.Point(456, 85);
            this.m_CBxVolumen1Komma.Size = new System.Drawing.Size(70, 21);
            this.m_CBxVolumen1Komma.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBxVolumen1Komma.Name = "m_CBxVolumen1Komma";
            this.m_CBxVolumen1Komma.SelectedIndexChanged += new System.EventHandler(this.m_CBxVolumen1Komma_SelectedIndexChanged);
            // 
            // m_GBxReqUD2
            // 
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2HiRes);
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2Alarm);
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2FabNr);
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2Impulswerte);
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2Textfeld);
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2Logger2);
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2Logger1);
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2Stichtag2);
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2Stichtag1);
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2AnyVIF);
            this.m_GBxReqUD2.Controls.Add(this.m_RBnRQUD2Standard);
            this.m_GBxReqUD2.Location = new System.Drawing.Point(6, 6);
            this.m_GBxReqUD2.Size = new System.Drawing.Size(560, 150);
            this.m_GBxReqUD2.Name = "m_GBxReqUD2";
            this.m_GBxReqUD2.Text = "m_GBxReqUD2";
            // 
            // m_RBnRQUD2HiRes
            // 
            this.m_RBnRQUD2HiRes.Location = new System.Drawing.Point(6, 104);
            this.m_RBnRQUD2HiRes.Size = new System.Drawing.Size(270, 22);
            this.m_RBnRQUD2HiRes.Name = "m_RBnRQUD2HiRes";
            this.m_RBnRQUD2HiRes.Text = "m_RBnRQUD2HiRes";
            this.m_RBnRQUD2HiRes.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2HiRes_CheckedChanged);
            // 
            // m_RBnRQUD2Alarm
            // 
            this.m_RBnRQUD2Alarm.Location = new System.Drawing.Point(414, 76);
            this.m_RBnRQUD2Alarm.Size = new System.Drawing.Size(130, 22);
            this.m_RBnRQUD2Alarm.Name = "m_RBnRQUD2Alarm";
            this.m_RBnRQUD2Alarm.Text = "m_RBnRQUD2Alarm";
            this.m_RBnRQUD2Alarm.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2Alarm_CheckedChanged);
            // 
            // m_RBnRQUD2FabNr
            // 
            this.m_RBnRQUD2FabNr.Location = new System.Drawing.Point(278, 76);
            this.m_RBnRQUD2FabNr.Size = new System.Drawing.Size(130, 22);
            this.m_RBnRQUD2FabNr.Name = "m_RBnRQUD2FabNr";
            this.m_RBnRQUD2FabNr.Text = "m_RBnRQUD2FabNr";
            this.m_RBnRQUD2FabNr.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2FabNr_CheckedChanged);
            // 
            // m_RBnRQUD2Impulswerte
            // 
            this.m_RBnRQUD2Impulswerte.Location = new System.Drawing.Point(142, 76);
            this.m_RBnRQUD2Impulswerte.Size = new System.Drawing.Size(130, 22);
            this.m_RBnRQUD2Impulswerte.Name = "m_RBnRQUD2Impulswerte";
            this.m_RBnRQUD2Impulswerte.Text = "m_RBnRQUD2Impulswerte";
            this.m_RBnRQUD2Impulswerte.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2Impulswerte_CheckedChanged);
            // 
            // m_RBnRQUD2Textfeld
            // 
            this.m_RBnRQUD2Textfeld.Location = new System.Drawing.Point(6, 76);
            this.m_RBnRQUD2Textfeld.Size = new System.Drawing.Size(130, 22);
            this.m_RBnRQUD2Textfeld.Name = "m_RBnRQUD2Textfeld";
            this.m_RBnRQUD2Textfeld.Text = "m_RBnRQUD2Textfeld";
            this.m_RBnRQUD2Textfeld.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2Textfeld_CheckedChanged);
            // 
            // m_RBnRQUD2Logger2
            // 
            this.m_RBnRQUD2Logger2.Location = new System.Drawing.Point(414, 48);
            this.m_RBnRQUD2Logger2.Size = new System.Drawing.Size(130, 22);
            this.m_RBnRQUD2Logger2.Name = "m_RBnRQUD2Logger2";
            this.m_RBnRQUD2Logger2.Text = "m_RBnRQUD2Logger2";
            this.m_RBnRQUD2Logger2.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2Logger2_CheckedChanged);
            // 
            // m_RBnRQUD2Logger1
            // 
            this.m_RBnRQUD2Logger1.Location = new System.Drawing.Point(278, 48);
            this.m_RBnRQUD2Logger1.Size = new System.Drawing.Size(130, 22);
            this.m_RBnRQUD2Logger1.Name = "m_RBnRQUD2Logger1";
            this.m_RBnRQUD2Logger1.Text = "m_RBnRQUD2Logger1";
            this.m_RBnRQUD2Logger1.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2Logger1_CheckedChanged);
            // 
            // m_RBnRQUD2Stichtag2
            // 
            this.m_RBnRQUD2Stichtag2.Location = new System.Drawing.Point(142, 48);
            this.m_RBnRQUD2Stichtag2.Size = new System.Drawing.Size(130, 22);
            this.m_RBnRQUD2Stichtag2.Name = "m_RBnRQUD2Stichtag2";
            this.m_RBnRQUD2Stichtag2.Text = "m_RBnRQUD2Stichtag2";
            this.m_RBnRQUD2Stichtag2.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2Stichtag2_CheckedChanged);
            // 
            // m_RBnRQUD2Stichtag1
            // 
            this.m_RBnRQUD2Stichtag1.Location = new System.Drawing.Point(6, 48);
            this.m_RBnRQUD2Stichtag1.Size = new System.Drawing.Size(130, 22);
            this.m_RBnRQUD2Stichtag1.Name = "m_RBnRQUD2Stichtag1";
            this.m_RBnRQUD2Stichtag1.Text = "m_RBnRQUD2Stichtag1";
            this.m_RBnRQUD2Stichtag1.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2Stichtag1_CheckedChanged);
            // 
            // m_RBnRQUD2AnyVIF
            // 
            this.m_RBnRQUD2AnyVIF.Location = new System.Drawing.Point(282, 20);
            this.m_RBnRQUD2AnyVIF.Size = new System.Drawing.Size(270, 22);
            this.m_RBnRQUD2AnyVIF.Name = "m_RBnRQUD2AnyVIF";
            this.m_RBnRQUD2AnyVIF.Text = "m_RBnRQUD2AnyVIF";
            this.m_RBnRQUD2AnyVIF.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2AnyVIF_CheckedChanged);
            // 
            // m_RBnRQUD2Standard
            // 
            this.m_RBnRQUD2Standard.Location = new System.Drawing.Point(6, 20);
            this.m_RBnRQUD2Standard.Size = new System.Drawing.Size(270, 22);
            this.m_RBnRQUD2Standard.Name = "m_RBnRQUD2Standard";
            this.m_RBnRQUD2Standard.Text = "m_RBnRQUD2Standard";
            this.m_RBnRQUD2Standard.CheckedChanged += new System.EventHandler(this.m_RBnRQUD2Standard_CheckedChanged);
            // 
            // m_CBxEntprellFilter1
            // 
            this.m_CBxEntprellFilter1.Location = new System.Drawing.Point(6, 72);
            this.m_CBxEntprellFilter1.Size = new System.Drawing.Size(180, 22);
            this.m_CBxEntprellFilter1.Name = "m_CBxEntprellFilter1";
            this.m_CBxEntprellFilter1.Text = "m_CBxEntprellFilter1";
            this.m_CBxEntprellFilter1.CheckedChanged += new System.EventHandler(this.m_CBxEntprellFilter1_CheckedChanged);
            // 
            // m_TabService
            // 
            this.m_TabService.Controls.Add(this.m_LVwService);
            this.m_TabService.Location = new System.Drawing.Point(4, 22);
            this.m_TabService.Size = new System.Drawing.Size(752, 474);
            this.m_TabService.UseVisualStyleBackColor = true;
            this.m_TabService.AutoScroll = true;
            this.m_TabService.Name = "m_TabService";
            this.m_TabService.Text = "m_TabService";
            // 
            // m_LVwService
            // 
            this.m_LVwService.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader13});
            this.m_LVwService.FullRowSelect = true;
            this.m_LVwService.View = System.Windows.Forms.View.Details;
            this.m_LVwService.HideSelection = false;
            this.m_LVwService.Location = new System.Drawing.Point(6, 6);
            this.m_LVwService.Size = new System.Drawing.Size(740, 440);
            this.m_LVwService.Name = "m_LVwService";
            // 
            // columnHeader7
            // 
            this.columnHeader7.Width = 120;
            this.columnHeader7.Name = "columnHeader7";
            this.columnHeader7.Text = "";
            // 
            // columnHeader13
            // 
            this.columnHeader13.Width = 120;
            this.columnHeader13.Name = "columnHeader13";
            this.columnHeader13.Text = "";
            // 
            // m_CBxBaudrate
            // 
            this.m_CBxBaudrate.Location = new System.Drawing.Point(284, 6);
            this.m_CBxBaudrate.Size = new System.Drawing.Size(80, 21);
            this.m_CBxBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBxBaudrate.Name = "m_CBxBaudrate";
            this.m_CBxBaudrate.SelectedIndexChanged += new System.EventHandler(this.m_CBxBaudrate_SelectedIndexChanged);
            // 
            // m_LblBaudrate
            // 
            this.m_LblBaudrate.Location = new System.Drawing.Point(198, 6);
            this.m_LblBaudrate.Size = new System.Drawing.Size(80, 20);
            this.m_LblBaudrate.Name = "m_LblBaudrate";
            this.m_LblBaudrate.Text = "m_LblBaudrate";
            // 
            // m_EBxDeviceType
            // 
            this.m_EBxDeviceType.Location = new System.Drawing.Point(466, 6);
            this.m_EBxDeviceType.Size = new System.Drawing.Size(100, 20);
            this.m_EBxDeviceType.Name = "m_EBxDeviceType";
            // 
            // m_LblDeviceType
            // 
            this.m_LblDeviceType.Location = new System.Drawing.Point(370, 6);
            this.m_LblDeviceType.Size = new System.Drawing.Size(90, 20);
            this.m_LblDeviceType.Name = "m_LblDeviceType";
            this.m_LblDeviceType.Text = "m_LblDeviceType";
            // 
            // m_CBxEntprellFilter2
            // 
            this.m_CBxEntprellFilter2.Location = new System.Drawing.Point(6, 72);
            this.m_CBxEntprellFilter2.Size = new System.Drawing.Size(180, 22);
            this.m_CBxEntprellFilter2.Name = "m_CBxEntprellFilter2";
            this.m_CBxEntprellFilter2.Text = "m_CBxEntprellFilter2";
            this.m_CBxEntprellFilter2.CheckedChanged += new System.EventHandler(this.m_CBxEntprellFilter2_CheckedChanged);
            // 
            // m_TabError
            // 
            this.m_TabError.Controls.Add(this.m_EBxLastError);
            this.m_TabError.Location = new System.Drawing.Point(4, 22);
            this.m_TabError.Size = new System.Drawing.Size(752, 474);
            this.m_TabError.UseVisualStyleBackColor = true;
            this.m_TabError.AutoScroll = true;
            this.m_TabError.Name = "m_TabError";
            this.m_TabError.Text = "m_TabError";
            // 
            // m_EBxLastError
            // 
            this.m_EBxLastError.Location = new System.Drawing.Point(6, 6);
            this.m_EBxLastError.Size = new System.Drawing.Size(740, 440);
            this.m_EBxLastError.Multiline = true;
            this.m_EBxLastError.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_EBxLastError.ReadOnly = true;
            this.m_EBxLastError.Name = "m_EBxLastError";
            // 
            // m_TabExport
            // 
            this.m_TabExport.Controls.Add(this.m_TVwExport);
            this.m_TabExport.Controls.Add(this.m_CBxMBus);
            this.m_TabExport.Location = new System.Drawing.Point(4, 22);
            this.m_TabExport.Size = new System.Drawing.Size(752, 474);
            this.m_TabExport.UseVisualStyleBackColor = true;
            this.m_TabExport.AutoScroll = true;
            this.m_TabExport.Name = "m_TabExport";
            this.m_TabExport.Text = "m_TabExport";
            // 
            // Attribut
            // 
            this.Attribut.Width = 120;
            this.Attribut.Name = "Attribut";
            this.Attribut.Text = "Attribut";
            // 
            // m_EBxGeberTyp
            // 
            this.m_EBxGeberTyp.Location = new System.Drawing.Point(122, 59);
            this.m_EBxGeberTyp.Size = new System.Drawing.Size(170, 20);
            this.m_EBxGeberTyp.Name = "m_EBxGeberTyp";
            this.m_EBxGeberTyp.TextChanged += new System.EventHandler(this.m_EBxGeberTyp_TextChanged);
            // 
            // m_LblGeberTyp
            // 
            this.m_LblGeberTyp.Location = new System.Drawing.Point(6, 59);
            this.m_LblGeberTyp.Size = new System.Drawing.Size(110, 20);
            this.m_LblGeberTyp.Name = "m_LblGeberTyp";
            this.m_LblGeberTyp.Text = "m_LblGeberTyp";
            // 
            // m_EBxAccessTag
            // 
            this.m_EBxAccessTag.Location = new System.Drawing.Point(576, 59);
            this.m_EBxAccessTag.Size = new System.Drawing.Size(120, 20);
            this.m_EBxAccessTag.Name = "m_EBxAccessTag";
            // 
            // m_LblAccessTag
            // 
            this.m_LblAccessTag.Location = new System.Drawing.Point(490, 59);
            this.m_LblAccessTag.Size = new System.Drawing.Size(80, 20);
            this.m_LblAccessTag.Name = "m_LblAccessTag";
            this.m_LblAccessTag.Text = "m_LblAccessTag";
            // 
            // m_EBxFluid
            // 
            this.m_EBxFluid.Location = new System.Drawing.Point(364, 59);
            this.m_EBxFluid.Size = new System.Drawing.Size(120, 20);
            this.m_EBxFluid.Name = "m_EBxFluid";
            // 
            // m_LblFluid
            // 
            this.m_LblFluid.Location = new System.Drawing.Point(298, 59);
            this.m_LblFluid.Size = new System.Drawing.Size(60, 20);
            this.m_LblFluid.Name = "m_LblFluid";
            this.m_LblFluid.Text = "m_LblFluid";
            // 
            // columnHeader8
            // 
            this.columnHeader8.Width = 120;
            this.columnHeader8.Name = "columnHeader8";
            this.columnHeader8.Text = "";
            // 
            // m_TabDebug
            // 
            this.m_TabDebug.Controls.Add(this.m_LBxDataTypes);
            this.m_TabDebug.Controls.Add(this.m_EBxDebugInput);
            this.m_TabDebug.Controls.Add(this.m_LblAusgabe);
            this.m_TabDebug.Controls.Add(this.m_LblEingabe);
            this.m_TabDebug.Controls.Add(this.m_EBxDebugOutput);
            this.m_TabDebug.Controls.Add(this.m_CBxDebugRightToLeft);
            this.m_TabDebug.Controls.Add(this.m_BtnTest);
            this.m_TabDebug.Controls.Add(this.m_BtnDump);
            this.m_TabDebug.Controls.Add(this.m_LblMemoryDump);
            this.m_TabDebug.Controls.Add(this.LblDebugBis);
            this.m_TabDebug.Controls.Add(this.m_EBxDumpTo);
            this.m_TabDebug.Controls.Add(this.m_EBxDumpFrom);
            this.m_TabDebug.Location = new System.Drawing.Point(4, 22);
            this.m_TabDebug.Size = new System.Drawing.Size(752, 474);
            this.m_TabDebug.UseVisualStyleBackColor = true;
            this.m_TabDebug.AutoScroll = true;
            this.m_TabDebug.Name = "m_TabDebug";
            this.m_TabDebug.Text = "m_TabDebug";
            // 
            // m_LBxDataTypes
            // 
            this.m_LBxDataTypes.Location = new System.Drawing.Point(6, 34);
            this.m_LBxDataTypes.Size = new System.Drawing.Size(150, 80);
            this.m_LBxDataTypes.Name = "m_LBxDataTypes";
            // 
            // m_EBxDebugInput
            // 
            this.m_EBxDebugInput.Location = new System.Drawing.Point(92, 6);
            this.m_EBxDebugInput.Size = new System.Drawing.Size(300, 20);
            this.m_EBxDebugInput.Name = "m_EBxDebugInput";
            // 
            // m_LblAusgabe
            // 
            this.m_LblAusgabe.Location = new System.Drawing.Point(162, 34);
            this.m_LblAusgabe.Size = new System.Drawing.Size(80, 20);
            this.m_LblAusgabe.Name = "m_LblAusgabe";
            this.m_LblAusgabe.Text = "m_LblAusgabe";
            // 
            // m_LblEingabe
            // 
            this.m_LblEingabe.Location = new System.Drawing.Point(6, 6);
            this.m_LblEingabe.Size = new System.Drawing.Size(80, 20);
            this.m_LblEingabe.Name = "m_LblEingabe";
            this.m_LblEingabe.Text = "m_LblEingabe";
            // 
            // m_EBxDebugOutput
            // 
            this.m_EBxDebugOutput.Location = new System.Drawing.Point(248, 34);
            this.m_EBxDebugOutput.Size = new System.Drawing.Size(400, 80);
            this.m_EBxDebugOutput.Multiline = true;
            this.m_EBxDebugOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_EBxDebugOutput.ReadOnly = true;
            this.m_EBxDebugOutput.Name = "m_EBxDebugOutput";
            // 
            // m_CBxDebugRightToLeft
            // 
            this.m_CBxDebugRightToLeft.Location = new System.Drawing.Point(398, 6);
            this.m_CBxDebugRightToLeft.Size = new System.Drawing.Size(150, 22);
            this.m_CBxDebugRightToLeft.Name = "m_CBxDebugRightToLeft";
            this.m_CBxDebugRightToLeft.Text = "m_CBxDebugRightToLeft";
            // 
            // m_BtnTest
            // 
            this.m_BtnTest.Location = new System.Drawing.Point(336, 120);
            this.m_BtnTest.Size = new System.Drawing.Size(90, 25);
            this.m_BtnTest.Name = "m_BtnTest";
            this.m_BtnTest.Text = "m_BtnTest";
            this.m_BtnTest.Click += new System.EventHandler(this.m_BtnTest_Click);
            // 
            // m_BtnDump
            // 
            this.m_BtnDump.Location = new System.Drawing.Point(240, 120);
            this.m_BtnDump.Size = new System.Drawing.Size(90, 25);
            this.m_BtnDump.Name = "m_BtnDump";
            this.m_BtnDump.Text = "m_BtnDump";
            this.m_BtnDump.Click += new System.EventHandler(this.m_BtnDump_Click);
            // 
            // m_LblMemoryDump
            // 
            this.m_LblMemoryDump.Location = new System.Drawing.Point(6, 120);
            this.m_LblMemoryDump.Size = new System.Drawing.Size(100, 20);
            this.m_LblMemoryDump.Name = "m_LblMemoryDump";
            this.m_LblMemoryDump.Text = "m_LblMemoryDump";
            // 
            // LblDebugBis
            // 
            this.LblDebugBis.Location = new System.Drawing.Point(158, 120);
            this.LblDebugBis.Size = new System.Drawing.Size(30, 20);
            this.LblDebugBis.Name = "LblDebugBis";
            this.LblDebugBis.Text = "LblDebugBis";
            // 
            // m_EBxDumpTo
            // 
            this.m_EBxDumpTo.Location = new System.Drawing.Point(194, 120);
            this.m_EBxDumpTo.Size = new System.Drawing.Size(40, 20);
            this.m_EBxDumpTo.Name = "m_EBxDumpTo";
            // 
            // m_EBxDumpFrom
            // 
            this.m_EBxDumpFrom.Location = new System.Drawing.Point(112, 120);
            this.m_EBxDumpFrom.Size = new System.Drawing.Size(40, 20);
            this.m_EBxDumpFrom.Name = "m_EBxDumpFrom";
            // 
            // m_TabSichern
            // 
            this.m_TabSichern.Controls.Add(this.m_BtnLaden);
            this.m_TabSichern.Controls.Add(this.m_BtnSichern);
            this.m_TabSichern.Location = new System.Drawing.Point(4, 22);
            this.m_TabSichern.Size = new System.Drawing.Size(752, 474);
            this.m_TabSichern.UseVisualStyleBackColor = true;
            this.m_TabSichern.AutoScroll = true;
            this.m_TabSichern.Name = "m_TabSichern";
            this.m_TabSichern.Text = "m_TabSichern";
            // 
            // m_BtnLaden
            // 
            this.m_BtnLaden.Location = new System.Drawing.Point(172, 6);
            this.m_BtnLaden.Size = new System.Drawing.Size(160, 25);
            this.m_BtnLaden.Name = "m_BtnLaden";
            this.m_BtnLaden.Text = "m_BtnLaden";
            this.m_BtnLaden.Click += new System.EventHandler(this.m_BtnLaden_Click);
            // 
            // m_BtnSichern
            // 
            this.m_BtnSichern.Location = new System.Drawing.Point(6, 6);
            this.m_BtnSichern.Size = new System.Drawing.Size(160, 25);
            this.m_BtnSichern.Name = "m_BtnSichern";
            this.m_BtnSichern.Text = "m_BtnSichern";
            this.m_BtnSichern.Click += new System.EventHandler(this.m_BtnSichern_Click);
            // 
            // m_TxtFW
            // 
            this.m_TxtFW.Location = new System.Drawing.Point(6, 266);
            this.m_TxtFW.Size = new System.Drawing.Size(150, 20);
            this.m_TxtFW.Name = "m_TxtFW";
            this.m_TxtFW.Text = "m_TxtFW";
            // 
            // m_TxtAusgang2
            // 
            this.m_TxtAusgang2.Location = new System.Drawing.Point(188, 6);
            this.m_TxtAusgang2.Size = new System.Drawing.Size(70, 20);
            this.m_TxtAusgang2.Name = "m_TxtAusgang2";
            this.m_TxtAusgang2.Text = "m_TxtAusgang2";
            // 
            // m_GBxFuehler
            // 
            this.m_GBxFuehler.Controls.Add(this.m_RBnPt500);
            this.m_GBxFuehler.Controls.Add(this.m_RBnPt100);
            this.m_GBxFuehler.Location = new System.Drawing.Point(182, 139);
            this.m_GBxFuehler.Size = new System.Drawing.Size(120, 70);
            this.m_GBxFuehler.Name = "m_GBxFuehler";
            this.m_GBxFuehler.Text = "Fühler";
            // 
            // m_RBnPt500
            // 
            this.m_RBnPt500.Location = new System.Drawing.Point(6, 48);
            this.m_RBnPt500.Size = new System.Drawing.Size(90, 22);
            this.m_RBnPt500.Name = "m_RBnPt500";
            this.m_RBnPt500.Text = "Pt500";
            this.m_RBnPt500.CheckedChanged += new System.EventHandler(this.m_RBnPt500_CheckedChanged);
            // 
            // m_RBnPt100
            // 
            this.m_RBnPt100.Location = new System.Drawing.Point(6, 20);
            this.m_RBnPt100.Size = new System.Drawing.Size(90, 22);
            this.m_RBnPt100.Name = "m_RBnPt100";
            this.m_RBnPt100.Text = "Pt100";
            this.m_RBnPt100.CheckedChanged += new System.EventHandler(this.m_RBnPt100_CheckedChanged);
            // 
            // m_CBxBeleuchtung
            // 
            this.m_CBxBeleuchtung.Location = new System.Drawing.Point(672, 235);
            this.m_CBxBeleuchtung.Size = new System.Drawing.Size(140, 22);
            this.m_CBxBeleuchtung.Name = "m_CBxBeleuchtung";
            this.m_CBxBeleuchtung.Text = "Beleuchtung";
            this.m_CBxBeleuchtung.CheckedChanged += new System.EventHandler(this.m_CBxBeleuchtung_CheckedChanged);
            // 
            // m_NUD_KaltBis
            // 
            this.m_NUD_KaltBis.Location = new System.Drawing.Point(410, 341);
            this.m_NUD_KaltBis.Size = new System.Drawing.Size(70, 20);
            this.m_NUD_KaltBis.DecimalPlaces = 3;
            this.m_NUD_KaltBis.Maximum = new decimal(new int[] {100000, 0, 0, 0});
            this.m_NUD_KaltBis.Minimum = new decimal(new int[] {100000, 0, 0, -2147483648});
            this.m_NUD_KaltBis.Name = "m_NUD_KaltBis";
            this.m_NUD_KaltBis.ValueChanged += new System.EventHandler(this.m_NUD_KaltBis_ValueChanged);
            // 
            // m_NUD_KaltVon
            // 
            this.m_NUD_KaltVon.Location = new System.Drawing.Point(288, 341);
            this.m_NUD_KaltVon.Size = new System.Drawing.Size(70, 20);
            this.m_NUD_KaltVon.DecimalPlaces = 3;
            this.m_NUD_KaltVon.Maximum = new decimal(new int[] {100000, 0, 0, 0});
            this.m_NUD_KaltVon.Minimum = new decimal(new int[] {100000, 0, 0, -2147483648});
            this.m_NUD_KaltVon.Name = "m_NUD_KaltVon";
            this.m_NUD_KaltVon.ValueChanged += new System.EventHandler(this.m_NUD_KaltVon_ValueChanged);
            // 
            // m_LblKaltBis
            // 
            this.m_LblKaltBis.Location = new System.Drawing.Point(364, 341);
            this.m_LblKaltBis.Size = new System.Drawing.Size(40, 20);
            this.m_LblKaltBis.Name = "m_LblKaltBis";
            this.m_LblKaltBis.Text = "m_LblKaltBis";
            // 
            // m_LblKaltVon
            // 
            this.m_LblKaltVon.Location = new System.Drawing.Point(242, 341);
            this.m_LblKaltVon.Size = new System.Drawing.Size(40, 20);
            this.m_LblKaltVon.Name = "m_LblKaltVon";
            this.m_LblKaltVon.Text = "m_LblKaltVon";
            // 
            // m_LblKaltBereich
            // 
            this.m_LblKaltBereich.Location = new System.Drawing.Point(6, 341);
            this.m_LblKaltBereich.Size = new System.Drawing.Size(230, 20);
            this.m_LblKaltBereich.Name = "m_LblKaltBereich";
            this.m_LblKaltBereich.Text = "m_LblKaltBereich";
            // 
            // m_NUD_WarmBis
            // 
            this.m_NUD_WarmBis.Location = new System.Drawing.Point(410, 367);
            this.m_NUD_WarmBis.Size = new System.Drawing.Size(70, 20);
            this.m_NUD_WarmBis.DecimalPlaces = 3;
            this.m_NUD_WarmBis.Maximum = new decimal(new int[] {100000, 0, 0, 0});
            this.m_NUD_WarmBis.Minimum = new decimal(new int[] {100000, 0, 0, -2147483648});
            this.m_NUD_WarmBis.Name = "m_NUD_WarmBis";
            this.m_NUD_WarmBis.ValueChanged += new System.EventHandler(this.m_NUD_WarmBis_ValueChanged);
            // 
            // m_NUD_WarmVon
            // 
            this.m_NUD_WarmVon.Location = new System.Drawing.Point(288, 367);
            this.m_NUD_WarmVon.Size = new System.Drawing.Size(70, 20);
            this.m_NUD_WarmVon.DecimalPlaces = 3;
            this.m_NUD_WarmVon.Maximum = new decimal(new int[] {100000, 0, 0, 0});
            this.m_NUD_WarmVon.Minimum = new decimal(new int[] {100000, 0, 0, -2147483648});
            this.m_NUD_WarmVon.Name = "m_NUD_WarmVon";
            this.m_NUD_WarmVon.ValueChanged += new System.EventHandler(this.m_NUD_WarmVon_ValueChanged);
            // 
            // m_LblWarmBis
            // 
            this.m_LblWarmBis.Location = new System.Drawing.Point(364, 367);
            this.m_LblWarmBis.Size = new System.Drawing.Size(40, 20);
            this.m_LblWarmBis.Name = "m_LblWarmBis";
            this.m_LblWarmBis.Text = "m_LblWarmBis";
            // 
            // m_LblWarmVon
            // 
            this.m_LblWarmVon.Location = new System.Drawing.Point(242, 367);
            this.m_LblWarmVon.Size = new System.Drawing.Size(40, 20);
            this.m_LblWarmVon.Name = "m_LblWarmVon";
            this.m_LblWarmVon.Text = "m_LblWarmVon";
            // 
            // m_LblWarmBereich
            // 
            this.m_LblWarmBereich.Location = new System.Drawing.Point(6, 367);
            this.m_LblWarmBereich.Size = new System.Drawing.Size(230, 20);
            this.m_LblWarmBereich.Name = "m_LblWarmBereich";
            this.m_LblWarmBereich.Text = "m_LblWarmBereich";
            // 
            // m_NUD_FluidNr
            // 
            this.m_NUD_FluidNr.Location = new System.Drawing.Point(582, 341);
            this.m_NUD_FluidNr.Size = new System.Drawing.Size(60, 20);
            this.m_NUD_FluidNr.Maximum = new decimal(new int[] {255, 0, 0, 0});
            this.m_NUD_FluidNr.Name = "m_NUD_FluidNr";
            this.m_NUD_FluidNr.ValueChanged += new System.EventHandler(this.m_NUD_FluidNr_ValueChanged);
            // 
            // m_LblFluidNr
            // 
            this.m_LblFluidNr.Location = new System.Drawing.Point(486, 341);
            this.m_LblFluidNr.Size = new System.Drawing.Size(90, 20);
            this.m_LblFluidNr.Name = "m_LblFluidNr";
            this.m_LblFluidNr.Text = "m_LblFluidNr";
            // 
            // m_GBxNeuesDatum
            // 
            this.m_GBxNeuesDatum.Controls.Add(this.m_RBnBenutzerDatum);
            this.m_GBxNeuesDatum.Controls.Add(this.m_RBnWindowsDatum);
            this.m_GBxNeuesDatum.Controls.Add(this.m_DTP_BenutzerDatum);
            this.m_GBxNeuesDatum.Location = new System.Drawing.Point(470, 288);
            this.m_GBxNeuesDatum.Size = new System.Drawing.Size(210, 110);
            this.m_GBxNeuesDatum.Name = "m_GBxNeuesDatum";
            this.m_GBxNeuesDatum.Text = "m_GBxNeuesDatum";
            // 
            // m_RBnBenutzerDatum
            // 
            this.m_RBnBenutzerDatum.Location = new System.Drawing.Point(6, 48);
            this.m_RBnBenutzerDatum.Size = new System.Drawing.Size(190, 22);
            this.m_RBnBenutzerDatum.Name = "m_RBnBenutzerDatum";
            this.m_RBnBenutzerDatum.Text = "m_RBnBenutzerDatum";
            this.m_RBnBenutzerDatum.CheckedChanged += new System.EventHandler(this.m_RBnBenutzerDatum_CheckedChanged);
            // 
            // m_RBnWindowsDatum
            // 
            this.m_RBnWindowsDatum.Location = new System.Drawing.Point(6, 20);
            this.m_RBnWindowsDatum.Size = new System.Drawing.Size(190, 22);
            this.m_RBnWindowsDatum.Name = "m_RBnWindowsDatum";
            this.m_RBnWindowsDatum.Text = "m_RBnWindowsDatum";
            this.m_RBnWindowsDatum.CheckedChanged += new System.EventHandler(this.m_RBnWindowsDatum_CheckedChanged);
            // 
            // m_DTP_BenutzerDatum
            // 
            this.m_DTP_BenutzerDatum.Location = new System.Drawing.Point(6, 76);
            this.m_DTP_BenutzerDatum.Size = new System.Drawing.Size(190, 20);
            this.m_DTP_BenutzerDatum.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.m_DTP_BenutzerDatum.CustomFormat = "dd.MM.yyyy HH:mm";
            this.m_DTP_BenutzerDatum.Name = "m_DTP_BenutzerDatum";
            this.m_DTP_BenutzerDatum.ValueChanged += new System.EventHandler(this.m_DTP_BenutzerDatum_ValueChanged);
            // 
            // m_TxtTextfeld
            // 
            this.m_TxtTextfeld.Location = new System.Drawing.Point(6, 32);
            this.m_TxtTextfeld.Size = new System.Drawing.Size(150, 20);
            this.m_TxtTextfeld.Name = "m_TxtTextfeld";
            this.m_TxtTextfeld.Text = "m_TxtTextfeld";
            // 
            // m_GBxHeader
            // 
            this.m_GBxHeader.Controls.Add(this.m_RBtLong);
            this.m_GBxHeader.Controls.Add(this.m_RBtShort);
            this.m_GBxHeader.Location = new System.Drawing.Point(572, 6);
            this.m_GBxHeader.Size = new System.Drawing.Size(170, 80);
            this.m_GBxHeader.Name = "m_GBxHeader";
            this.m_GBxHeader.Text = "m_GBxHeader";
            // 
            // m_RBtLong
            // 
            this.m_RBtLong.Location = new System.Drawing.Point(6, 48);
            this.m_RBtLong.Size = new System.Drawing.Size(150, 22);
            this.m_RBtLong.Name = "m_RBtLong";
            this.m_RBtLong.Text = "m_RBtLong";
            this.m_RBtLong.CheckedChanged += new System.EventHandler(this.m_RBtLong_CheckedChanged);
            // 
            // m_RBtShort
            // 
            this.m_RBtShort.Location = new System.Drawing.Point(6, 20);
            this.m_RBtShort.Size = new System.Drawing.Size(150, 22);
            this.m_RBtShort.Name = "m_RBtShort";
            this.m_RBtShort.Text = "m_RBtShort";
            this.m_RBtShort.CheckedChanged += new System.EventHandler(this.m_RBtShort_CheckedChanged);
            // 
            // m_TBxEingang2
            // 
            this.m_TBxEingang2.Location = new System.Drawing.Point(72, 20);
            this.m_TBxEingang2.Size = new System.Drawing.Size(120, 20);
            this.m_TBxEingang2.ReadOnly = true;
            this.m_TBxEingang2.Name = "m_TBxEingang2";
            // 
            // m_TBxEingang1
            // 
            this.m_TBxEingang1.Location = new System.Drawing.Point(72, 20);
            this.m_TBxEingang1.Size = new System.Drawing.Size(120, 20);
            this.m_TBxEingang1.ReadOnly = true;
            this.m_TBxEingang1.Name = "m_TBxEingang1";
            // 
            // m_TxtEingang2
            // 
            this.m_TxtEingang2.Location = new System.Drawing.Point(6, 20);
            this.m_TxtEingang2.Size = new System.Drawing.Size(60, 20);
            this.m_TxtEingang2.Name = "m_TxtEingang2";
            this.m_TxtEingang2.Text = "m_TxtEingang2";
            // 
            // m_TxtEingang1
            // 
            this.m_TxtEingang1.Location = new System.Drawing.Point(6, 20);
            this.m_TxtEingang1.Size = new System.Drawing.Size(60, 20);
            this.m_TxtEingang1.Name = "m_TxtEingang1";
            this.m_TxtEingang1.Text = "m_TxtEingang1";
            // 
            // m_GBxLockLevel
            // 
            this.m_GBxLockLevel.Controls.Add(this.m_BtnErhoehen);
            this.m_GBxLockLevel.Controls.Add(this.m_CBxBlinken);
            this.m_GBxLockLevel.Controls.Add(this.m_RBnLevel2);
            this.m_GBxLockLevel.Controls.Add(this.m_RBnLevel1);
            this.m_GBxLockLevel.Controls.Add(this.m_RBnLevel0);
            this.m_GBxLockLevel.Controls.Add(this.m_TBxLockTemp);
            this.m_GBxLockLevel.Controls.Add(this.m_LblTemporaer);
            this.m_GBxLockLevel.Controls.Add(this.m_CBxSetLockTemporaer);
            this.m_GBxLockLevel.Location = new System.Drawing.Point(6, 235);
            this.m_GBxLockLevel.Size = new System.Drawing.Size(330, 100);
            this.m_GBxLockLevel.Name = "m_GBxLockLevel";
            this.m_GBxLockLevel.Text = "m_GBxLockLevel";
            // 
            // m_BtnErhoehen
            // 
            this.m_BtnErhoehen.Location = new System.Drawing.Point(234, 20);
            this.m_BtnErhoehen.Size = new System.Drawing.Size(90, 25);
            this.m_BtnErhoehen.Name = "m_BtnErhoehen";
            this.m_BtnErhoehen.Text = "m_BtnErhoehen";
            this.m_BtnErhoehen.Click += new System.EventHandler(this.m_BtnErhoehen_Click);
            // 
            // m_CBxBlinken
            // 
            this.m_CBxBlinken.Location = new System.Drawing.Point(6, 51);
            this.m_CBxBlinken.Size = new System.Drawing.Size(100, 22);
            this.m_CBxBlinken.Name = "m_CBxBlinken";
            this.m_CBxBlinken.Text = "m_CBxBlinken";
            this.m_CBxBlinken.CheckedChanged += new System.EventHandler(this.m_CBxBlinken_CheckedChanged);
            // 
            // m_RBnLevel2
            // 
            this.m_RBnLevel2.Location = new System.Drawing.Point(158, 20);
            this.m_RBnLevel2.Size = new System.Drawing.Size(70, 22);
            this.m_RBnLevel2.Name = "m_RBnLevel2";
            this.m_RBnLevel2.Text = "m_RBnLevel2";
            this.m_RBnLevel2.CheckedChanged += new System.EventHandler(this.m_RBnLevel2_CheckedChanged);
            // 
            // m_RBnLevel1
            // 
            this.m_RBnLevel1.Location = new System.Drawing.Point(82, 20);
            this.m_RBnLevel1.Size = new System.Drawing.Size(70, 22);
            this.m_RBnLevel1.Name = "m_RBnLevel1";
            this.m_RBnLevel1.Text = "m_RBnLevel1";
            this.m_RBnLevel1.CheckedChanged += new System.EventHandler(this.m_RBnLevel1_CheckedChanged);
            // 
            // m_RBnLevel0
            // 
            this.m_RBnLevel0.Location = new System.Drawing.Point(6, 20);
            this.m_RBnLevel0.Size = new System.Drawing.Size(70, 22);
            this.m_RBnLevel0.Name = "m_RBnLevel0";
            this.m_RBnLevel0.Text = "m_RBnLevel0";
            this.m_RBnLevel0.CheckedChanged += new System.EventHandler(this.m_RBnLevel0_CheckedChanged);
            // 
            // m_TBxLockTemp
            // 
            this.m_TBxLockTemp.Location = new System.Drawing.Point(294, 51);
            this.m_TBxLockTemp.Size = new System.Drawing.Size(40, 20);
            this.m_TBxLockTemp.ReadOnly = true;
            this.m_TBxLockTemp.Name = "m_TBxLockTemp";
            // 
            // m_LblTemporaer
            // 
            this.m_LblTemporaer.Location = new System.Drawing.Point(218, 51);
            this.m_LblTemporaer.Size = new System.Drawing.Size(70, 20);
            this.m_LblTemporaer.Name = "m_LblTemporaer";
            this.m_LblTemporaer.Text = "m_LblTemporaer";
            // 
            // m_CBxSetLockTemporaer
            // 
            this.m_CBxSetLockTemporaer.Location = new System.Drawing.Point(112, 51);
            this.m_CBxSetLockTemporaer.Size = new System.Drawing.Size(100, 22);
            this.m_CBxSetLockTemporaer.Name = "m_CBxSetLockTemporaer";
            this.m_CBxSetLockTemporaer.Text = "Temporär";
            this.m_CBxSetLockTemporaer.CheckedChanged += new System.EventHandler(this.m_CBxLockLevelTemporaer_CheckedChanged);
            // 
            // m_CBxSprache
            // 
            this.m_CBxSprache.Location = new System.Drawing.Point(638, 6);
            this.m_CBxSprache.Size = new System.Drawing.Size(60, 21);
            this.m_CBxSprache.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBxSprache.Name = "m_CBxSprache";
            this.m_CBxSprache.SelectedIndexChanged += new System.EventHandler(this.m_CBxSprache_SelectedIndexChanged);
            // 
            // m_LblSprache
            // 
            this.m_LblSprache.Location = new System.Drawing.Point(572, 6);
            this.m_LblSprache.Size = new System.Drawing.Size(60, 20);
            this.m_LblSprache.Name = "m_LblSprache";
            this.m_LblSprache.Text = "Sprache";
            // 
            // m_LblSchleichT
            // 
            this.m_LblSchleichT.Location = new System.Drawing.Point(560, 235);
            this.m_LblSchleichT.Size = new System.Drawing.Size(30, 20);
            this.m_LblSchleichT.Name = "m_LblSchleichT";
            this.m_LblSchleichT.Text = "T";
            // 
            // m_NUD_SchleichT
            // 
            this.m_NUD_SchleichT.Location = new System.Drawing.Point(596, 235);
            this.m_NUD_SchleichT.Size = new System.Drawing.Size(70, 20);
            this.m_NUD_SchleichT.DecimalPlaces = 3;
            this.m_NUD_SchleichT.Maximum = new decimal(new int[] {100000, 0, 0, 0});
            this.m_NUD_SchleichT.Minimum = new decimal(new int[] {100000, 0, 0, -2147483648});
            this.m_NUD_SchleichT.Name = "m_NUD_SchleichT";
            this.m_NUD_SchleichT.ValueChanged += new System.EventHandler(this.m_NUD_SchleichT_ValueChanged);
            // 
            // m_LblSchleichQ
            // 
            this.m_LblSchleichQ.Location = new System.Drawing.Point(448, 235);
            this.m_LblSchleichQ.Size = new System.Drawing.Size(30, 20);
            this.m_LblSchleichQ.Name = "m_LblSchleichQ";
            this.m_LblSchleichQ.Text = "Q";
            // 
            // m_NUD_SchleichQ
            // 
            this.m_NUD_SchleichQ.Location = new System.Drawing.Point(484, 235);
            this.m_NUD_SchleichQ.Size = new System.Drawing.Size(70, 20);
            this.m_NUD_SchleichQ.DecimalPlaces = 3;
            this.m_NUD_SchleichQ.Maximum = new decimal(new int[] {100000, 0, 0, 0});
            this.m_NUD_SchleichQ.Minimum = new decimal(new int[] {100000, 0, 0, -2147483648});
            this.m_NUD_SchleichQ.Name = "m_NUD_SchleichQ";
            this.m_NUD_SchleichQ.ValueChanged += new System.EventHandler(this.m_NUD_SchleichQ_ValueChanged);
            // 
            // m_LblSchleichmenge
            // 
            this.m_LblSchleichmenge.Location = new System.Drawing.Point(342, 235);
            this.m_LblSchleichmenge.Size = new System.Drawing.Size(100, 20);
            this.m_LblSchleichmenge.Name = "m_LblSchleichmenge";
            this.m_LblSchleichmenge.Text = "m_LblSchleichmenge";
            // 
            // m_LBxDamping
            // 
            this.m_LBxDamping.Location = new System.Drawing.Point(112, 338);
            this.m_LBxDamping.Size = new System.Drawing.Size(150, 90);
            this.m_LBxDamping.Name = "m_LBxDamping";
            this.m_LBxDamping.SelectedIndexChanged += new System.EventHandler(this.m_LBxDamping_SelectedIndexChanged);
            // 
            // m_TxtDamping
            // 
            this.m_TxtDamping.Location = new System.Drawing.Point(6, 338);
            this.m_TxtDamping.Size = new System.Drawing.Size(100, 20);
            this.m_TxtDamping.Name = "m_TxtDamping";
            this.m_TxtDamping.Text = "m_TxtDamping";
            // 
            // m_TVwExport
            // 
            this.m_TVwExport.Location = new System.Drawing.Point(6, 6);
            this.m_TVwExport.Size = new System.Drawing.Size(740, 410);
            this.m_TVwExport.CheckBoxes = true;
            this.m_TVwExport.Name = "m_TVwExport";
            this.m_TVwExport.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TVwExport_KeyDown);
            this.m_TVwExport.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_TVwExport_AfterCheck);
            // 
            // m_TabCmd
            // 
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_Spitzenwerte);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_Alarm);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_Enter);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_UpDown);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_Down);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_Up);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_Ereignis);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_LichtAus);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_LichtAn);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_Aufzeichnung);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_Zaehler);
            this.m_TabCmd.Controls.Add(this.m_BtnCmd_TestZaehler);
            this.m_TabCmd.Location = new System.Drawing.Point(4, 22);
            this.m_TabCmd.Size = new System.Drawing.Size(752, 474);
            this.m_TabCmd.UseVisualStyleBackColor = true;
            this.m_TabCmd.AutoScroll = true;
            this.m_TabCmd.Name = "m_TabCmd";
            this.m_TabCmd.Text = "m_TabCmd";
            // 
            // m_BtnCmd_Spitzenwerte
            // 
            this.m_BtnCmd_Spitzenwerte.Location = new System.Drawing.Point(6, 68);
            this.m_BtnCmd_Spitzenwerte.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_Spitzenwerte.Name = "m_BtnCmd_Spitzenwerte";
            this.m_BtnCmd_Spitzenwerte.Text = "m_BtnCmd_Spitzenwerte";
            this.m_BtnCmd_Spitzenwerte.Click += new System.EventHandler(this.m_BtnCmd_Spitzenwerte_Click);
            // 
            // m_BtnCmd_Alarm
            // 
            this.m_BtnCmd_Alarm.Location = new System.Drawing.Point(504, 68);
            this.m_BtnCmd_Alarm.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_Alarm.Name = "m_BtnCmd_Alarm";
            this.m_BtnCmd_Alarm.Text = "m_BtnCmd_Alarm";
            this.m_BtnCmd_Alarm.Click += new System.EventHandler(this.m_BtnCmd_Alarm_Click);
            // 
            // m_BtnCmd_Enter
            // 
            this.m_BtnCmd_Enter.Location = new System.Drawing.Point(504, 6);
            this.m_BtnCmd_Enter.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_Enter.Name = "m_BtnCmd_Enter";
            this.m_BtnCmd_Enter.Text = "m_BtnCmd_Enter";
            this.m_BtnCmd_Enter.Click += new System.EventHandler(this.m_BtnCmd_Enter_Click);
            // 
            // m_BtnCmd_UpDown
            // 
            this.m_BtnCmd_UpDown.Location = new System.Drawing.Point(338, 6);
            this.m_BtnCmd_UpDown.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_UpDown.Name = "m_BtnCmd_UpDown";
            this.m_BtnCmd_UpDown.Text = "m_BtnCmd_UpDown";
            this.m_BtnCmd_UpDown.Click += new System.EventHandler(this.m_BtnCmd_UpDown_Click);
            // 
            // m_BtnCmd_Down
            // 
            this.m_BtnCmd_Down.Location = new System.Drawing.Point(172, 6);
            this.m_BtnCmd_Down.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_Down.Name = "m_BtnCmd_Down";
            this.m_BtnCmd_Down.Text = "m_BtnCmd_Down";
            this.m_BtnCmd_Down.Click += new System.EventHandler(this.m_BtnCmd_Down_Click);
            // 
            // m_BtnCmd_Up
            // 
            this.m_BtnCmd_Up.Location = new System.Drawing.Point(6, 6);
            this.m_BtnCmd_Up.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_Up.Name = "m_BtnCmd_Up";
            this.m_BtnCmd_Up.Text = "m_BtnCmd_Up";
            this.m_BtnCmd_Up.Click += new System.EventHandler(this.m_BtnCmd_Up_Click);
            // 
            // m_BtnCmd_Ereignis
            // 
            this.m_BtnCmd_Ereignis.Location = new System.Drawing.Point(338, 68);
            this.m_BtnCmd_Ereignis.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_Ereignis.Name = "m_BtnCmd_Ereignis";
            this.m_BtnCmd_Ereignis.Text = "m_BtnCmd_Ereignis";
            this.m_BtnCmd_Ereignis.Click += new System.EventHandler(this.m_BtnCmd_Ereignis_Click);
            // 
            // m_BtnCmd_LichtAus
            // 
            this.m_BtnCmd_LichtAus.Location = new System.Drawing.Point(172, 37);
            this.m_BtnCmd_LichtAus.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_LichtAus.Name = "m_BtnCmd_LichtAus";
            this.m_BtnCmd_LichtAus.Text = "m_BtnCmd_LichtAus";
            this.m_BtnCmd_LichtAus.Click += new System.EventHandler(this.m_BtnCmd_LichtAus_Click);
            // 
            // m_BtnCmd_LichtAn
            // 
            this.m_BtnCmd_LichtAn.Location = new System.Drawing.Point(6, 37);
            this.m_BtnCmd_LichtAn.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_LichtAn.Name = "m_BtnCmd_LichtAn";
            this.m_BtnCmd_LichtAn.Text = "m_BtnCmd_LichtAn";
            this.m_BtnCmd_LichtAn.Click += new System.EventHandler(this.m_BtnCmd_LichtAn_Click);
            // 
            // m_BtnCmd_Aufzeichnung
            // 
            this.m_BtnCmd_Aufzeichnung.Location = new System.Drawing.Point(172, 68);
            this.m_BtnCmd_Aufzeichnung.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_Aufzeichnung.Name = "m_BtnCmd_Aufzeichnung";
            this.m_BtnCmd_Aufzeichnung.Text = "m_BtnCmd_Aufzeichnung";
            this.m_BtnCmd_Aufzeichnung.Click += new System.EventHandler(this.m_BtnCmd_Aufzeichnung_Click);
            // 
            // m_BtnCmd_Zaehler
            // 
            this.m_BtnCmd_Zaehler.Location = new System.Drawing.Point(6, 99);
            this.m_BtnCmd_Zaehler.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_Zaehler.Name = "m_BtnCmd_Zaehler";
            this.m_BtnCmd_Zaehler.Text = "m_BtnCmd_Zaehler";
            this.m_BtnCmd_Zaehler.Click += new System.EventHandler(this.m_BtnCmd_Zaehler_Click);
            // 
            // m_BtnCmd_TestZaehler
            // 
            this.m_BtnCmd_TestZaehler.Location = new System.Drawing.Point(172, 99);
            this.m_BtnCmd_TestZaehler.Size = new System.Drawing.Size(160, 25);
            this.m_BtnCmd_TestZaehler.Name = "m_BtnCmd_TestZaehler";
            this.m_BtnCmd_TestZaehler.Text = "Testzähler";
            this.m_BtnCmd_TestZaehler.Click += new System.EventHandler(this.m_BtnCmd_TestZaehler_Click);
            // 
            // m_TxtSchutzgradNr
            // 
            this.m_TxtSchutzgradNr.Location = new System.Drawing.Point(357, 509);
            this.m_TxtSchutzgradNr.Size = new System.Drawing.Size(70, 20);
            this.m_TxtSchutzgradNr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_TxtSchutzgradNr.Name = "m_TxtSchutzgradNr";
            this.m_TxtSchutzgradNr.Text = "m_TxtSchutzgradNr";
            // 
            // m_TxtSchutzgrad
            // 
            this.m_TxtSchutzgrad.Location = new System.Drawing.Point(261, 509);
            this.m_TxtSchutzgrad.Size = new System.Drawing.Size(90, 20);
            this.m_TxtSchutzgrad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_TxtSchutzgrad.Name = "m_TxtSchutzgrad";
            this.m_TxtSchutzgrad.Text = "m_TxtSchutzgrad";
            // 
            // m_GBxInput2
            // 
            this.m_GBxInput2.Controls.Add(this.m_NUD_Impulswert2);
            this.m_GBxInput2.Controls.Add(this.m_LblImpulswert2);
            this.m_GBxInput2.Controls.Add(this.m_CBxEntprellFilter2);
            this.m_GBxInput2.Controls.Add(this.m_TBxEingang2);
            this.m_GBxInput2.Controls.Add(this.m_TxtEingang2);
            this.m_GBxInput2.Location = new System.Drawing.Point(514, 139);
            this.m_GBxInput2.Size = new System.Drawing.Size(200, 90);
            this.m_GBxInput2.Name = "m_GBxInput2";
            this.m_GBxInput2.Text = "m_GBxInput2";
            // 
            // m_GBxInput1
            // 
            this.m_GBxInput1.Controls.Add(this.m_NUD_Impulswert1);
            this.m_GBxInput1.Controls.Add(this.m_LblImpulswert1);
            this.m_GBxInput1.Controls.Add(this.m_CBxEntprellFilter1);
            this.m_GBxInput1.Controls.Add(this.m_TBxEingang1);
            this.m_GBxInput1.Controls.Add(this.m_TxtEingang1);
            this.m_GBxInput1.Location = new System.Drawing.Point(308, 139);
            this.m_GBxInput1.Size = new System.Drawing.Size(200, 90);
            this.m_GBxInput1.Name = "m_GBxInput1";
            this.m_GBxInput1.Text = "m_GBxInput1";
            // 
            // m_CBxMBus
            // 
            this.m_CBxMBus.Location = new System.Drawing.Point(6, 422);
            this.m_CBxMBus.Size = new System.Drawing.Size(300, 22);
            this.m_CBxMBus.Name = "m_CBxMBus";
            this.m_CBxMBus.Text = "M-Bus";
            this.m_CBxMBus.CheckedChanged += new System.EventHandler(this.m_CBxMBus_CheckedChanged);
            // 
            // ControlVelnefenMB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_TxtFabNr);
            this.Controls.Add(this.m_TabCtrlMain);
            this.Controls.Add(this.m_TxtAdr);
            this.Controls.Add(this.m_TxtAdrNr);
            this.Controls.Add(this.m_BtnWrite);
            this.Controls.Add(this.m_TxtSchutzgradNr);
            this.Controls.Add(this.m_TxtSchutzgrad);
            this.Name = "ControlVelnefenMB";
            this.Size = new System.Drawing.Size(766, 540);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ControlVelnefenMB_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_Impulswert1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_Impulswert2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_Primary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_KaltBis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_KaltVon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_WarmBis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_WarmVon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_FluidNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_SchleichT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NUD_SchleichQ)).EndInit();
            this.m_TabCtrlMain.ResumeLayout(false);
            this.m_TabParam.ResumeLayout(false);
            this.m_TabGeraet.ResumeLayout(false);
            this.m_TabKarten.ResumeLayout(false);
            this.m_TabLogger.ResumeLayout(false);
            this.m_TabService.ResumeLayout(false);
            this.m_TabTabelle.ResumeLayout(false);
            this.m_TabExport.ResumeLayout(false);
            this.m_TabCmd.ResumeLayout(false);
            this.m_TabSichern.ResumeLayout(false);
            this.m_TabError.ResumeLayout(false);
            this.m_TabDebug.ResumeLayout(false);
            this.m_GBxEinbauseite.ResumeLayout(false);
            this.m_GBxFuehler.ResumeLayout(false);
            this.m_GBxInput1.ResumeLayout(false);
            this.m_GBxInput2.ResumeLayout(false);
            this.m_GBxLockLevel.ResumeLayout(false);
            this.m_GBxNeuesDatum.ResumeLayout(false);
            this.m_GBxReqUD2.ResumeLayout(false);
            this.m_GBxHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
