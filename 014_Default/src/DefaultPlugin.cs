/*
 * Shows one M-Bus meter, reached over a serial port, inside a plugin host. The control displays
 * the meter's addresses, manufacturer, version byte and a derived device name, and lists the
 * values read from its standard data telegram. The host calls Initialize with the port settings
 * and meter identity, then connect to read the meter. Each bus action opens the port with
 * initialiseCOMPort, addresses the meter with initConnection, does its exchange, and in finally
 * runs closeConnection and then closeCOMPort. The edit button writes a new primary address and
 * rereads the meter, and the export button saves the list as tab-separated text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using MBusRacLib;
using System.Threading;
using System.Resources;
using System.Reflection;
using System.Text.RegularExpressions;
using PluginInterface;
using System.IO;
using System.Text;

namespace Default
{
	public class DefaultPlugin : System.Windows.Forms.UserControl, IPlugin
	{
		#region variables
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label lblSecundaryAddress;
		private System.Windows.Forms.Label lblVersionByte;
		private System.Windows.Forms.Label lblManufacturer;
		private System.Windows.Forms.Label lblPrimaryAddress;
		private System.Windows.Forms.TextBox tbxSecundaryAddress;
		private System.Windows.Forms.TextBox tbxVersionByte;
		private System.Windows.Forms.TextBox tbxManufacturer;
		private System.Windows.Forms.TextBox tbxPrimaryAddress;
		internal System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Label lblDeviceName;
		private System.Windows.Forms.ListView livStandartTelegram;
		private System.Windows.Forms.ColumnHeader cmhDescription;
		private System.Windows.Forms.ColumnHeader cmhValue;
		private System.Windows.Forms.ColumnHeader cmhUnit;
		private System.Windows.Forms.ToolStrip tosToolBar;
		private System.Windows.Forms.ToolStripButton tsbExport;
		/// <summary>
		/// Host that receives error reports and meter-change notices; stays null until the Host
		/// property is set, and every bus method dereferences it on failure.
		/// </summary>
		private PluginInterface.IPluginHost _iphHost = null;

		/// <summary>
		/// Addressing mode read by initConnection and closeConnection: 0, 1 and 2 take different
		/// paths there, and any other value falls through to address 0.
		/// </summary>
		private int _intConnectionType;
		/// <summary>
		/// Port name whose characters from the fourth on are parsed as the port number by
		/// initialiseCOMPort, so "COM5" opens port 5.
		/// </summary>
		private string _strCOMPort;
		private int _intBaudrate;
		private int _intTimeoutOffset;
		/// <summary>
		/// Last meter identity confirmed by the host or by a successful readdressing; the disabled
		/// text boxes mirror these values, and getDeviceName reads the manufacturer and version
		/// byte fields.
		/// </summary>
		private int _intPrimaryAddress;
		private int _intSecondaryAddress;
		private string _strManufacturer;
		private string _strVersionByte;
		#endregion

        #region Distructor
        /// <summary>
        /// Disposes the designer container only on an explicit dispose, not during finalization,
        /// then lets the base control release its window and child controls.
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
        #endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultPlugin));
			this.lblSecundaryAddress = new System.Windows.Forms.Label();
			this.lblVersionByte = new System.Windows.Forms.Label();
			this.lblManufacturer = new System.Windows.Forms.Label();
			this.lblPrimaryAddress = new System.Windows.Forms.Label();
			this.tbxSecundaryAddress = new System.Windows.Forms.TextBox();
			this.tbxVersionByte = new System.Windows.Forms.TextBox();
			this.tbxManufacturer = new System.Windows.Forms.TextBox();
			this.tbxPrimaryAddress = new System.Windows.Forms.TextBox();
			this.btnEdit = new System.Windows.Forms.Button();
			this.lblDeviceName = new System.Windows.Forms.Label();
			this.livStandartTelegram = new System.Windows.Forms.ListView();
			this.cmhDescription = new System.Windows.Forms.ColumnHeader();
			this.cmhValue = new System.Windows.Forms.ColumnHeader();
			this.cmhUnit = new System.Windows.Forms.ColumnHeader();
			this.tosToolBar = new System.Windows.Forms.ToolStrip();
			this.tsbExport = new System.Windows.Forms.ToolStripButton();
			this.tosToolBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSecundaryAddress
			// 
			this.lblSecundaryAddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSecundaryAddress.Location = new System.Drawing.Point(121, 87);
			this.lblSecundaryAddress.Name = "lblSecundaryAddress";
			this.lblSecundaryAddress.Size = new System.Drawing.Size(136, 23);
			this.lblSecundaryAddress.TabIndex = 0;
			this.lblSecundaryAddress.Text = "lblSecundaryAddress";
			this.lblSecundaryAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblVersionByte
			// 
			this.lblVersionByte.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblVersionByte.Location = new System.Drawing.Point(121, 119);
			this.lblVersionByte.Name = "lblVersionByte";
			this.lblVersionByte.Size = new System.Drawing.Size(136, 23);
			this.lblVersionByte.TabIndex = 1;
			this.lblVersionByte.Text = "lblVersionByte";
			this.lblVersionByte.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblManufacturer
			// 
			this.lblManufacturer.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblManufacturer.Location = new System.Drawing.Point(121, 151);
			this.lblManufacturer.Name = "lblManufacturer";
			this.lblManufacturer.Size = new System.Drawing.Size(136, 23);
			this.lblManufacturer.TabIndex = 2;
			this.lblManufacturer.Text = "lblManufacturer";
			this.lblManufacturer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPrimaryAddress
			// 
			this.lblPrimaryAddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPrimaryAddress.Location = new System.Drawing.Point(121, 183);
			this.lblPrimaryAddress.Name = "lblPrimaryAddress";
			this.lblPrimaryAddress.Size = new System.Drawing.Size(136, 23);
			this.lblPrimaryAddress.TabIndex = 3;
			this.lblPrimaryAddress.Text = "lblPrimaryAddress";
			this.lblPrimaryAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbxSecundaryAddress
			// 
			this.tbxSecundaryAddress.Enabled = false;
			this.tbxSecundaryAddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbxSecundaryAddress.Location = new System.Drawing.Point(265, 87);
			this.tbxSecundaryAddress.Name = "tbxSecundaryAddress";
			this.tbxSecundaryAddress.Size = new System.Drawing.Size(184, 22);
			this.tbxSecundaryAddress.TabIndex = 4;
			this.tbxSecundaryAddress.Text = "tbxSecundaryAddress";
			// 
			// tbxVersionByte
			// 
			this.tbxVersionByte.Enabled = false;
			this.tbxVersionByte.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbxVersionByte.Location = new System.Drawing.Point(265, 119);
			this.tbxVersionByte.Name = "tbxVersionByte";
			this.tbxVersionByte.Size = new System.Drawing.Size(184, 22);
			this.tbxVersionByte.TabIndex = 5;
			this.tbxVersionByte.Text = "tbxVersionByte";
			// 
			// tbxManufacturer
			// 
			this.tbxManufacturer.Enabled = false;
			this.tbxManufacturer.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbxManufacturer.Location = new System.Drawing.Point(265, 151);
			this.tbxManufacturer.Name = "tbxManufacturer";
			this.tbxManufacturer.Size = new System.Drawing.Size(184, 22);
			this.tbxManufacturer.TabIndex = 6;
			this.tbxManufacturer.Text = "tbxManufacturer";
			// 
			// tbxPrimaryAddress
			// 
			this.tbxPrimaryAddress.Enabled = false;
			this.tbxPrimaryAddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbxPrimaryAddress.Location = new System.Drawing.Point(265, 183);
			this.tbxPrimaryAddress.Name = "tbxPrimaryAddress";
			this.tbxPrimaryAddress.Size = new System.Drawing.Size(152, 22);
			this.tbxPrimaryAddress.TabIndex = 7;
			this.tbxPrimaryAddress.Text = "tbxPrimaryAddress";
			// 
			// btnEdit
			// 
			this.btnEdit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnEdit.BackgroundImage")));
			this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnEdit.Location = new System.Drawing.Point(425, 183);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(24, 22);
			this.btnEdit.TabIndex = 10;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// lblDeviceName
			// 
			this.lblDeviceName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDeviceName.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDeviceName.Location = new System.Drawing.Point(121, 47);
			this.lblDeviceName.Name = "lblDeviceName";
			this.lblDeviceName.Size = new System.Drawing.Size(328, 30);
			this.lblDeviceName.TabIndex = 11;
			this.lblDeviceName.Text = "lblDeviceName";
			this.lblDeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// livStandartTelegram
			// 
			this.livStandartTelegram.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.cmhDescription,
            this.cmhValue,
            this.cmhUnit});
			this.livStandartTelegram.FullRowSelect = true;
			this.livStandartTelegram.GridLines = true;
			this.livStandartTelegram.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.livStandartTelegram.Location = new System.Drawing.Point(48, 219);
			this.livStandartTelegram.Name = "livStandartTelegram";
			this.livStandartTelegram.Size = new System.Drawing.Size(532, 325);
			this.livStandartTelegram.TabIndex = 12;
			this.livStandartTelegram.UseCompatibleStateImageBehavior = false;
			this.livStandartTelegram.View = System.Windows.Forms.View.Details;
			// 
			// cmhDescription
			// 
			this.cmhDescription.Text = "cmhDescription";
			this.cmhDescription.Width = 172;
			// 
			// cmhValue
			// 
			this.cmhValue.Text = "cmhValue";
			this.cmhValue.Width = 123;
			// 
			// cmhUnit
			// 
			this.cmhUnit.Text = "cmhUnit";
			this.cmhUnit.Width = 233;
			// 
			// tosToolBar
			// 
			this.tosToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbExport});
			this.tosToolBar.Location = new System.Drawing.Point(0, 0);
			this.tosToolBar.Name = "tosToolBar";
			this.tosToolBar.Size = new System.Drawing.Size(617, 33);
			this.tosToolBar.TabIndex = 13;
			this.tosToolBar.Text = "tosToolBar";
			// 
			// tsbExport
			// 
			this.tsbExport.AutoSize = false;
			this.tsbExport.BackColor = System.Drawing.SystemColors.Control;
			this.tsbExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbExport.Image = ((System.Drawing.Image)(resources.GetObject("tsbExport.Image")));
			this.tsbExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.tsbExport.ImageTransparentColor = System.Drawing.Color.White;
			this.tsbExport.Name = "tsbExport";
			this.tsbExport.Size = new System.Drawing.Size(30, 30);
			this.tsbExport.Text = "tsbExport";
			this.tsbExport.ToolTipText = "tsbExport";
			this.tsbExport.Click += new System.EventHandler(this.tsbExport_Click);
			// 
			// DefaultPlugin
			// 
			this.Controls.Add(this.tosToolBar);
			this.Controls.Add(this.livStandartTelegram);
			this.Controls.Add(this.lblDeviceName);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.tbxPrimaryAddress);
			this.Controls.Add(this.tbxManufacturer);
			this.Controls.Add(this.tbxVersionByte);
			this.Controls.Add(this.tbxSecundaryAddress);
			this.Controls.Add(this.lblPrimaryAddress);
			this.Controls.Add(this.lblManufacturer);
			this.Controls.Add(this.lblVersionByte);
			this.Controls.Add(this.lblSecundaryAddress);
			this.Name = "DefaultPlugin";
			this.Size = new System.Drawing.Size(617, 558);
			this.tosToolBar.ResumeLayout(false);
			this.tosToolBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public DefaultPlugin()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Explicit interface member that forwards to Component.Dispose(), which runs Dispose(true)
		/// above.
		/// </summary>
		void IPlugin.Dispose()
		{
			Dispose();
		}

        public IPluginHost Host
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

		/// <summary>
		/// Copies connection settings and meter identity into fields and text boxes, then calls
		/// cultureChanged last, because the device name it shows depends on the manufacturer and
		/// version byte just stored.
		/// </summary>
		public void Initialize(int intConnectionCategory, int intConnectionType, string strDeviceName, int intBaudRate, int intTimeoutOffset, int intPrimaryAddress, int intSecondaryAddress, string strVersionByte, string strManufacturer)
		{
			_intConnectionType = intConnectionType;
			_strCOMPort = strDeviceName;
			_intBaudrate = intBaudRate;
			_intTimeoutOffset = intTimeoutOffset;

			_intPrimaryAddress = intPrimaryAddress;
			_intSecondaryAddress = intSecondaryAddress;
			_strManufacturer = strManufacturer;
			_strVersionByte = strVersionByte;

			tbxSecundaryAddress.Text = intSecondaryAddress.ToString();
			tbxVersionByte.Text = strVersionByte;
			tbxManufacturer.Text = strManufacturer;
			tbxPrimaryAddress.Text = intPrimaryAddress.ToString();

			cultureChanged();
		}
		
		public void disconnect()
		{	

		}

        /// <summary>
        /// The host embeds this control itself as the plugin's user interface.
        /// </summary>
        public UserControl MainInterface
        {
            get
            {
                return this;
            }
        }

		/// <summary>
		/// Reloads every caption from the resources so a language switch shows at once; the device
		/// name is rebuilt too, since its fallback text is localized.
		/// </summary>
		public void cultureChanged()
		{
			lblDeviceName.Text = getDeviceName();
			lblSecundaryAddress.Text = getString("secondaryaddress");
			lblVersionByte.Text = getString("versionbyte");
			lblManufacturer.Text = getString("manufacturer");
			lblPrimaryAddress.Text = getString("primaryaddress");
			cmhDescription.Text = getString("description");
			cmhValue.Text = getString("value");
			cmhUnit.Text = getString("unit");
            tsbExport.ToolTipText = getString("export");
		}
        
        /// <summary>
        /// Reads the meter once and fills the list; the address starts at -1 so that cleanup in
        /// finally still has a value if setup fails early.
        /// </summary>
        public void connect()
		{
			MBusRacDCOMClass mbsMBus = null;
			int intTelegramPrimAddress = -1;

			try
			{
                mbsMBus = initialiseCOMPort();

                // The code treats a zero result as an open port; any other value is reported with
                // error code 26 and no telegram is requested.
                if (mbsMBus.APPIsComOpen == 0)
                {
                    intTelegramPrimAddress = initConnection(mbsMBus);
                    loadStandartTelegramData(mbsMBus, intTelegramPrimAddress);
                }
                else
                {
                    _iphHost.Error(26, getString("connectionerror"), this);
                }
			}
			catch(Exception exc)
			{
                // Any exception, including one from opening the port, goes to the host; the hash
                // code only serves as an error number.
                _iphHost.Error(exc.GetHashCode(), exc.ToString(), this);
			}
			finally
			{
				// Runs even after an exception; both helpers do nothing when the port object is
				// still null.
				closeConnection(mbsMBus, intTelegramPrimAddress);
				closeCOMPort(mbsMBus);
			}
		}

		/// <summary>
		/// Requests the standard data telegram from the given address, waits for the answer and
		/// refills the list with one row per matching record.
		/// </summary>
		private void loadStandartTelegramData(MBusRacDCOMClass mbsMBus, int intTelegramPrimAddress)
		{
			mbsMBus.APPREQUD2(intTelegramPrimAddress);
			
			// The code treats 255 as "still waiting" and polls every 10 ms; the wait has no upper
			// bound.
			while (mbsMBus.APPReceiveTest == 255)
			{
				Thread.Sleep(10);
			}
			// Values below 4 count as a received answer; otherwise the list is left as it was.
			if (mbsMBus.APPReceiveTest < 4)
			{
				string strTelegram = mbsMBus.APPRetrieveCookedDataDec;
				// Each record must start with 36 digits, then a five-character type whose first
				// character is a letter, a header of letters, spaces and '#', an optional unit
				// beginning with a bracketed part, and a value between two '|' characters; the
				// lazy quantifiers stop each group at the first following delimiter.
				Regex objRegEx = new Regex(@"[0-9]{36}(?<Type>[A-Za-z]{1}[A-Za-z0-9 ]{4})(?<Header>[A-Za-z #]*?)(?<Unit>\x5B{1}.*?\x5D{1}.*?){0,1}\x7C{1}(?<Value>.*?)\x7C{1}", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				if (objRegEx != null && strTelegram != null)
				{
					MatchCollection objMatches = objRegEx.Matches(strTelegram);
					if (objMatches != null)
					{

						// Old rows are cleared only once a telegram has been parsed, so a failed
						// read keeps the previous values on screen.
						livStandartTelegram.Items.Clear();
						ListViewItem objListElement = null;

                        foreach (Match objMatch in objMatches)
                        {
							objListElement = new ListViewItem(objMatch.Groups["Header"].Value);
                            objListElement.SubItems.Add(objMatch.Groups["Value"].Value);
                            objListElement.SubItems.Add(objMatch.Groups["Unit"].Value);
							// The Match is kept on the row so tsbExport_Click can write the
							// original groups without reading them back from the sub-items.
							objListElement.Tag = objMatch;
							livStandartTelegram.Items.Add(objListElement);
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps the stored version byte to a fixed device name, but only for one manufacturer code;
		/// every other manufacturer, or a version byte outside the groups below, keeps the
		/// localized unknown-device text.
		/// </summary>
		private string getDeviceName()
		{
			string strDeviceName = getString("unknowndevice");

            if (_strManufacturer == "AMT")
            {
                // The groups are disjoint, so at most one assignment fires. The comparisons are
                // exact and case-sensitive, so "3a" does not match "3A" and the unknown name
                // stays.
                if (_strVersionByte == "10" || _strVersionByte == "11" || _strVersionByte == "14" || _strVersionByte == "15" || _strVersionByte == "18" || _strVersionByte == "19" || _strVersionByte == "1C" || _strVersionByte == "1D")
                {
                    strDeviceName = "AMTRON N";
                }
                if (_strVersionByte == "30" || _strVersionByte == "31" || _strVersionByte == "34" || _strVersionByte == "35" || _strVersionByte == "38" || _strVersionByte == "39" || _strVersionByte == "3C" || _strVersionByte == "3D")
                {
                    strDeviceName = "AMTRON NW";
                }
                if (_strVersionByte == "32" || _strVersionByte == "33" || _strVersionByte == "36" || _strVersionByte == "37" || _strVersionByte == "3A" || _strVersionByte == "3B" || _strVersionByte == "3E" || _strVersionByte == "3F")
                {
                    strDeviceName = "AMTRON NW-C";
                }
                if (_strVersionByte == "40" || _strVersionByte == "44" || _strVersionByte == "48" || _strVersionByte == "4C")
                {
                    strDeviceName = "SAPHIR N";
                }
                if (_strVersionByte == "50" || _strVersionByte == "51" || _strVersionByte == "54" || _strVersionByte == "55" || _strVersionByte == "58" || _strVersionByte == "59" || _strVersionByte == "5C" || _strVersionByte == "5D")
                {
                    strDeviceName = "SAPHIR NE";
                }
                if (_strVersionByte == "60" || _strVersionByte == "61" || _strVersionByte == "62" || _strVersionByte == "63" || _strVersionByte == "64" || _strVersionByte == "65" || _strVersionByte == "66" || _strVersionByte == "67" || _strVersionByte == "68" || _strVersionByte == "69" || _strVersionByte == "6A" || _strVersionByte == "6B" || _strVersionByte == "6C" || _strVersionByte == "6D" || _strVersionByte == "6E" || _strVersionByte == "6F")
                {
                    strDeviceName = "TALRILIA IS";
                }
                if (_strVersionByte == "70" || _strVersionByte == "71" || _strVersionByte == "72" || _strVersionByte == "73" || _strVersionByte == "74" || _strVersionByte == "75" || _strVersionByte == "76" || _strVersionByte == "77" || _strVersionByte == "78" || _strVersionByte == "79" || _strVersionByte == "7A" || _strVersionByte == "7B" || _strVersionByte == "7C" || _strVersionByte == "7D" || _strVersionByte == "7E" || _strVersionByte == "7F")
                {
                    strDeviceName = "AMTRON SOLAR";
                }
                if (_strVersionByte == "81")
                {
                    strDeviceName = "VELNEFEN light";
                }
                if (_strVersionByte == "80" || _strVersionByte == "82" || _strVersionByte == "84" || _strVersionByte == "86")
                {
                    strDeviceName = "VELNEFEN MB";
                }
                if (_strVersionByte == "88" || _strVersionByte == "8A" || _strVersionByte == "8C" || _strVersionByte == "8E")
                {
                    strDeviceName = "VELNEFEN MB TWINV";
                }
                if (_strVersionByte == "90" || _strVersionByte == "92" || _strVersionByte == "94" || _strVersionByte == "96")
                {
                    strDeviceName = "VELNEFEN MB BDE";
                }
                if (_strVersionByte == "98" || _strVersionByte == "9A" || _strVersionByte == "9C" || _strVersionByte == "9E")
                {
                    strDeviceName = "VELNEFEN MB BDV";
                }
                if (_strVersionByte == "A0" || _strVersionByte == "A2" || _strVersionByte == "A4" || _strVersionByte == "A6")
                {
                    strDeviceName = "VELNEFEN MB TWINE";
                }
                if (_strVersionByte == "A8" || _strVersionByte == "AA" || _strVersionByte == "AC" || _strVersionByte == "AD")
                {
                    strDeviceName = "VELNEFEN MB ISPC";
                }
                if (_strVersionByte == "B0" || _strVersionByte == "B2" || _strVersionByte == "B4" || _strVersionByte == "B6")
                {
                    strDeviceName = "VELNEFEN MB DTF";
                }
                if (_strVersionByte == "C0")
                {
                    strDeviceName = "VELNEFEN ST Volumen";
                }
                if (_strVersionByte == "C1")
                {
                    strDeviceName = "VELNEFEN ST Masse";
                }
                if (_strVersionByte == "C2")
                {
                    strDeviceName = "VELNEFEN ST Flow";
                }
                if (_strVersionByte == "C4")
                {
                    strDeviceName = "VELNEFEN ST BDE";
                }
                if (_strVersionByte == "C5")
                {
                    strDeviceName = "AMTRON X50";
                }
                if (_strVersionByte == "D0" || _strVersionByte == "D1" || _strVersionByte == "D2" || _strVersionByte == "D3" || _strVersionByte == "D4" || _strVersionByte == "D5" || _strVersionByte == "D6" || _strVersionByte == "D7" || _strVersionByte == "D8" || _strVersionByte == "D9" || _strVersionByte == "DA" || _strVersionByte == "DB")
                {
                    strDeviceName = "VELNEFEN master";
                }
                if (_strVersionByte == "E0")
                {
                    strDeviceName = "VELNEFEN MID";
                }
            }
			
			return strDeviceName;
		}

		/// <summary>
		/// Lets the user pick a new primary address and writes it to the meter. The dialog is
		/// placed above and to the left of the button's screen position, so it opens next to the
		/// button without covering it.
		/// </summary>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			EditValue objEdit = new EditValue(getString("primaryaddress"));

			Point objLocation = this.PointToScreen(btnEdit.Location);

			objEdit.SetDesktopLocation(objLocation.X - objEdit.Width, objLocation.Y - objEdit.Height);

            objEdit.btnCancel.Text = getString("cancel");
            objEdit.btnParametrise.Text = getString("parameterisation");

			objEdit.nudNewValue.Value = _intPrimaryAddress;
            // This text is only a hint. The selectable range comes from the dialog's numeric
            // control, not from this label.
            objEdit.lblLimits.Text = "0 - 250";

			if (objEdit.ShowDialog() == DialogResult.OK)
			{
				this.Cursor = Cursors.WaitCursor;

				MBusRacDCOMClass mbsMBus = null;
				int intTelegramPrimAddress = -1;

				try
                {
					// Choosing the current address again, or cancelling, does nothing on the bus.
					if (objEdit.nudNewValue.Value != _intPrimaryAddress)
					{
                        // The text box is updated before sending, because getMBusTelegram reads
                        // the new address from it.
                        tbxPrimaryAddress.Text = objEdit.nudNewValue.Value.ToString();

                        mbsMBus = initialiseCOMPort();

                        if (mbsMBus.APPIsComOpen == 0)
                        {
                            intTelegramPrimAddress = initConnection(mbsMBus);

                            // Sends the address-change telegram to the same address initConnection
                            // selected, so addressing by secondary address reaches the meter
                            // through its earlier selection.
                            mbsMBus.APPSNDUDHex(intTelegramPrimAddress, getMBusTelegram(mbsMBus));

                            while (mbsMBus.APPReceiveTest == 255)
                            {
                                Thread.Sleep(10);
                            }
                            // The code treats 4 as a failed exchange and reports error 25; all
                            // other results count as success.
                            if (mbsMBus.APPReceiveTest == 4)
                            {
                                _iphHost.Error(25, getString("addresserror"), this);
                            }
                            else
                            {
                                // The host receives the old identity first and the new one second,
                                // so this call must come before the fields are overwritten.
                                _iphHost.MeterChanged(_intPrimaryAddress, _intSecondaryAddress, _strManufacturer, _strVersionByte, int.Parse(tbxPrimaryAddress.Text), int.Parse(tbxSecundaryAddress.Text), tbxManufacturer.Text, tbxVersionByte.Text);

                                _intPrimaryAddress = int.Parse(tbxPrimaryAddress.Text);
                                _intSecondaryAddress = int.Parse(tbxSecundaryAddress.Text);
                                _strManufacturer = tbxManufacturer.Text;
                                _strVersionByte = tbxVersionByte.Text;

                                // There is a 300 ms pause before the data is read again; with
                                // primary addressing the meter now answers at its new address.
                                Thread.Sleep(300);
                                // Only primary addressing must switch to the new address; the
                                // other modes keep the fixed address that initConnection returned.
                                if (_intConnectionType == 1) intTelegramPrimAddress = _intPrimaryAddress;
                                loadStandartTelegramData(mbsMBus, intTelegramPrimAddress);
                            }
                        }
                        else
                        {
                            _iphHost.Error(26, getString("connectionerror"), this);
                        }
					}
				}
                catch(Exception exc)
                {
                    _iphHost.Error(exc.GetHashCode(), exc.ToString(), this);
                }
                finally
                {
                    // Cleanup also restores the default cursor, which runs even when no change was
                    // sent or an exception occurred.
                    closeConnection(mbsMBus, intTelegramPrimAddress);
                    closeCOMPort(mbsMBus);

					this.Cursor = Cursors.Default;
                }
			}
		}

		private int checkPrimaryAddress(string strFieldValue)
		{
			int intValue = 0;

			try
			{
				// Removes every non-digit in place and steps the index back one so the character
				// that moved into the gap is checked too. For example, "2a5" becomes "25".
				for (int intIndex = 0; intIndex < strFieldValue.Length; intIndex++)
				{
					if (strFieldValue[intIndex] < '0' || strFieldValue[intIndex] > '9')
					{
						strFieldValue = strFieldValue.Remove(intIndex, 1);
						intIndex -= 1;
					}
				}
				// Empty or all non-digit input becomes 0, and larger numbers are clamped to 250.
				// For example, "300" gives 250.
				if (strFieldValue.Length == 0) strFieldValue = "0";

				intValue = int.Parse(strFieldValue);
				if (intValue > 250) intValue = 250;
			}
			catch(Exception exc)
			{
                _iphHost.Error(exc.GetHashCode(), exc.ToString(), this);
			}
			return intValue;
		}

		/// <summary>
		/// Builds a new bus object for each operation, sets its timing and retry values, opens the
		/// port parsed from the stored name at the stored baud rate, and raises DTR and RTS.
		/// Callers check APPIsComOpen before using it.
		/// </summary>
		private MBusRacDCOMClass initialiseCOMPort()
		{
			MBusRacDCOMClass mbsMBus = new MBusRacDCOMClass();

			mbsMBus.COMTimeout = 330;
			mbsMBus.COMTimeoutOffset = _intTimeoutOffset;
			mbsMBus.COMTimeoutByte = 50;
			mbsMBus.COMDeadtime = 11;
			mbsMBus.COMRetries = 3;

			mbsMBus.APPInitCom(int.Parse(_strCOMPort.Substring(3, _strCOMPort.Length - 3)) , _intBaudrate);
			mbsMBus.COMSetDTR();
			mbsMBus.COMSetRTS();
			
			return mbsMBus;
		}

		private void closeCOMPort(MBusRacDCOMClass mbsMBus)
		{
			if (mbsMBus != null)
			{
				mbsMBus.COMClose();
			}
		}

		/// <summary>
		/// Builds the hex payload for the address change: a long form that embeds the byte-reversed
		/// secondary address when the version byte's first character is one of the listed ones and
		/// the manufacturer matches, otherwise a short form. Both forms end with the new primary
		/// address.
		/// </summary>
		private string getMBusTelegram(MBusRacDCOMClass mbsMBus)
		{
			string strFirstPart;
			string strSecondPart;
			string strSecondaryAddress = getMBusSecondaryAddress(tbxSecundaryAddress.Text);
            if ((tbxVersionByte.Text.Substring(0, 1) == "1" && tbxManufacturer.Text == "AMT") ||
                (tbxVersionByte.Text.Substring(0, 1) == "3" && tbxManufacturer.Text == "AMT") ||
                (tbxVersionByte.Text.Substring(0, 1) == "4" && tbxManufacturer.Text == "AMT") ||
                (tbxVersionByte.Text.Substring(0, 1) == "5" && tbxManufacturer.Text == "AMT") ||
                (tbxVersionByte.Text.Substring(0, 1) == "6" && tbxManufacturer.Text == "AMT") ||
                (tbxVersionByte.Text.Substring(0, 1) == "7" && tbxManufacturer.Text == "AMT") ||
                (tbxVersionByte.Text.Substring(0, 1) == "8" && tbxManufacturer.Text == "AMT") ||
                (tbxVersionByte.Text.Substring(0, 1) == "9" && tbxManufacturer.Text == "AMT") ||
                (tbxVersionByte.Text.Substring(0, 1) == "A" && tbxManufacturer.Text == "AMT") ||
                (tbxVersionByte.Text.Substring(0, 1) == "B" && tbxManufacturer.Text == "AMT"))
			{
                strFirstPart = "51" + strSecondaryAddress + "FFFFFFFFFFFFFFFF017A";
			}
			else
			{
				strFirstPart = "51017A";
			}
            // The result is normalized to exactly two hex characters. For example, if the library
            // returns "5", prepending "00" gives "005", and keeping the last two gives "05".
            strSecondPart = mbsMBus.get_APPLongToHexAsc(int.Parse(tbxPrimaryAddress.Text));

            strSecondPart = "00" + strSecondPart;
            strSecondPart = strSecondPart.Substring(strSecondPart.Length - 2, 2);

			return strFirstPart + strSecondPart;
		}

		/// <summary>
		/// Left-pads the address to eight characters, keeps the last eight, then reverses the order
		/// of its two-character pairs.
		/// </summary>
		private string getMBusSecondaryAddress(string strAddress)
		{
			string strResult = "";
			string strInternResult = strAddress;


			strInternResult = "00000000" + strAddress;
			strInternResult = strInternResult.Substring(strInternResult.Length - 8, 8);


			// Walks from the end in steps of two. For example, "123" is padded to "00000123" and
			// becomes "23" + "01" + "00" + "00" = "23010000".
			for (int intIndex = strInternResult.Length; intIndex > 0; intIndex -= 2)
			{
				strResult += strInternResult.Substring(intIndex - 2, 2);
			}

			return strResult;
		}
		
		/// <summary>
		/// Returns the bus address that later telegrams must use for the current addressing mode.
		/// For mode 2 it first sends a selection telegram built from the secondary address.
		/// </summary>
		private int initConnection(MBusRacDCOMClass mbsMBus)
		{
			int intPrimaryAddress = 0;

			switch (_intConnectionType)
			{
				case 0: //unconfigured
					intPrimaryAddress = 254;
					break;
				case 1: //primary address
					intPrimaryAddress = _intPrimaryAddress;
					break;
				case 2: //secondary address
					intPrimaryAddress = 253;
					mbsMBus.APPSNDUDHex(intPrimaryAddress, "52" + getMBusSecondaryAddress(tbxSecundaryAddress.Text) + "FFFFFFFF");

					while (mbsMBus.APPReceiveTest == 255)
					{
						Thread.Sleep(10);
					}
					// A failed selection is reported, but address 253 is still returned, and the
					// caller goes on with the exchange.
					if (mbsMBus.APPReceiveTest == 4)
					{
                        _iphHost.Error(26, getString("initsecondaryaddress"), this);
					}
					break;
			}

			return intPrimaryAddress;
		}

		/// <summary>
		/// Only secondary addressing sends a closing telegram, to the same address used for the
		/// exchange. A failure there is reported as error 27, and other modes need no cleanup.
		/// </summary>
		private void closeConnection(MBusRacDCOMClass mbsMBus, int intPrimaryAddress)
		{
			if (mbsMBus != null)
			{
				switch (_intConnectionType)
				{
					case 2: //secondary address
						mbsMBus.APPSNDNKE(intPrimaryAddress);
					
						while (mbsMBus.APPReceiveTest == 255)
						{
							Thread.Sleep(10);
						}
						if (mbsMBus.APPReceiveTest == 4)
						{
                            _iphHost.Error(27, getString("closesecondaryaddress"), this);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Looks up a localized string in the assembly's "Language" resources, creating the manager
		/// on every call. An unknown key yields null, so the caption it sets becomes empty.
		/// </summary>
		private string getString(string strIdentification)
		{
			ResourceManager objResManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".Language", Assembly.GetExecutingAssembly());
			return objResManager.GetString(strIdentification);
		}

		/// <summary>
		/// Writes the meter identity, a blank line, a header row and one tab-separated line per
		/// list row to a file the user picks. The suggested name joins the device name and the
		/// secondary address.
		/// </summary>
		private void tsbExport_Click(object sender, EventArgs e)
		{
			FileStream objExportFile = null;
			try
			{
				SaveFileDialog objSave = new SaveFileDialog();
				objSave.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
				objSave.FileName = lblDeviceName.Text + " " + _intSecondaryAddress.ToString() + ".txt";
				
				if (objSave.ShowDialog() == DialogResult.OK)
				{
					StringBuilder objExportString = new StringBuilder(1000);

					objExportString.AppendLine(getString("secondaryaddress") + "\t" + tbxSecundaryAddress.Text);
					objExportString.AppendLine(getString("primaryaddress") + "\t" + tbxPrimaryAddress.Text);
					objExportString.AppendLine(getString("manufacturer") + "\t" + tbxManufacturer.Text);
					// Environment.NewLine plus AppendLine leaves one empty line between the
					// identity block and the table.
					objExportString.AppendLine(getString("versionbyte") + "\t" + tbxVersionByte.Text + Environment.NewLine);

					objExportString.AppendLine(getString("description") + "\t" + getString("value") + "\t" + getString("unit"));

                    Match objMatch = null;
					foreach (ListViewItem item in livStandartTelegram.Items)
					{
						// Rows are assumed to carry the Match stored by loadStandartTelegramData;
						// the cast throws for any other tag, and that is shown in the error box.
						objMatch = (Match)item.Tag;
					
						objExportString.AppendLine(objMatch.Groups["Header"].Value + "\t" + objMatch.Groups["Value"].Value + "\t" + objMatch.Groups["Unit"].Value);
					}

					byte[] objExportData = null;
					
					objExportFile = File.Create(objSave.FileName);
					// The text is encoded with Encoding.Default, so the file's code page follows
					// the system setting.
					objExportData = System.Text.Encoding.Default.GetBytes(objExportString.ToString());
					objExportFile.Write(objExportData, 0, objExportData.Length);
					objExportFile.Flush();
				}
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.ToString(), getString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// The file is closed even when writing fails. It stays null when the dialog is
				// cancelled, so this step is skipped then.
				if (objExportFile != null)
				{
					objExportFile.Close();
					objExportFile.Dispose();
					objExportFile = null;
				}
			}
		}
	}
}
