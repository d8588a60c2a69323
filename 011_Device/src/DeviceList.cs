/*
 * A list-view user control that shows a shared list of DeviceData objects, one row per device with
 * name, primary address and eight-digit secondary address, and keeps each row's Tag pointing at
 * its device. The list is handed in through Devices and is only changed in place here, by clearing
 * or sorting it. Loading and saving are left to the handlers of LoadDeviceList and SaveDeviceList,
 * after which the view is rebuilt. Every rebuild goes through displayDeviceList, which keeps
 * DeviceChanged quiet while it fills the view, so only a user's selection reports a row index to
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CyteLor;

namespace Device
{
    /// <summary>
    /// Zeigt die gefundenen Geräte an. Über das Kontextmenü: Geräteinfo anzeigen, Liste laden,
    /// speichern, löschen, sortieren und als CSV exportieren. Die Auswahl eines Gerätes löst DeviceChanged aus.
    /// </summary>
    public class DeviceList : UserControl
    {
        /// <summary>
        /// Single selection means SelectedIndices holds at most one index, and that index is used
        /// directly as a position in _arlDevices.
        /// </summary>
        private ListView lsvDevices;
        private ContextMenu ctmDeviceList;
        /// <summary>
        /// After each rebuild the rows are in the same order as this list, so a row index also
        /// indexes the list; sorting or clearing it without a rebuild breaks that match.
        /// </summary>
        private List<DeviceData> _arlDevices;
        /// <summary>
        /// Gesetzt, solange die Liste neu aufgebaut wird, damit dabei kein DeviceChanged ausgelöst wird.
        /// </summary>
        private bool _bolIgnoreEvents;

        /// <summary>
        /// Raised with the chosen file path; exceptions from the handler are caught in loadList and
        /// shown in a message box, and the view is rebuilt from _arlDevices afterwards.
        /// </summary>
        public event DeviceListHandle LoadDeviceList;
        /// <summary>
        /// Raised with the chosen file path; exceptions from the handler are caught in saveList and
        /// shown in a message box.
        /// </summary>
        public event DeviceListHandle SaveDeviceList;
        /// <summary>
        /// Receives the row index of the newly selected device, not the DeviceData itself.
        /// </summary>
        public event DeviceChangedHandle DeviceChanged;

        public DeviceList()
        {
            InitializeComponent();
            // The columns are created with empty headers and the context menu starts empty, so
            // both stay blank until this runs.
            updateLanguage();
        }

        private void InitializeComponent()
        {
            this.lsvDevices = new ListView();
            this.ctmDeviceList = new ContextMenu();
            this.SuspendLayout();
            // 
            // lsvDevices
            // 
            this.lsvDevices.Dock = DockStyle.Fill;
            this.lsvDevices.FullRowSelect = true;
            this.lsvDevices.HideSelection = false;
            this.lsvDevices.MultiSelect = false;
            this.lsvDevices.Name = "lsvDevices";
            this.lsvDevices.View = View.Details;
            this.lsvDevices.Columns.Add("", 130);
            this.lsvDevices.Columns.Add("", 80);
            this.lsvDevices.Columns.Add("", 90);
            this.lsvDevices.ContextMenu = this.ctmDeviceList;
            this.lsvDevices.SelectedIndexChanged += new EventHandler(this.lsvDevices_SelectedIndexChanged);
            // 
            // DeviceList
            // 
            this.Controls.Add(this.lsvDevices);
            this.Name = "DeviceList";
            this.Size = new System.Drawing.Size(326, 295);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Die Geräteliste des DeviceManagers (dieselbe Instanz, wird hier nur in place verändert).
        /// </summary>
        public List<DeviceData> Devices
        {
            get { return _arlDevices; }
            // Setting the list rebuilds the view at once; a null list gives an empty view.
            set { _arlDevices = value; displayDeviceList(null); }
        }

        /// <summary>
        /// Baut die Anzeige aus der Geräteliste neu auf.
        /// </summary>
        public override void Refresh()
        {
            // Passing null keeps the currently marked device marked after the rebuild, and the
            // view is rebuilt before the base repaint.
            displayDeviceList(null);
            base.Refresh();
        }

        /// <summary>
        /// Baut die Anzeige neu auf und markiert das übergebene Gerät.
        /// </summary>
        public void displayDeviceList(DeviceData dvdSelected)
        {
            // Without a device to mark, the marked one stays marked (Mono also calls Refresh itself).
            if (dvdSelected == null && lsvDevices.SelectedItems.Count > 0)
            {
                // Tag holds the DeviceData, and the mark is matched by reference below, so a
                // device replaced by an equal copy loses its mark.
                dvdSelected = lsvDevices.SelectedItems[0].Tag as DeviceData;
            }
            // Clearing the items and reselecting a row both fire SelectedIndexChanged; this flag
            // stops those events from reaching DeviceChanged.
            _bolIgnoreEvents = true;
            lsvDevices.BeginUpdate();
            lsvDevices.Items.Clear();
            if (_arlDevices != null)
            {
                foreach (DeviceData dvd in _arlDevices)
                {
                    // The secondary address is padded to eight digits, so 1234 is shown as
                    // 00001234.
                    ListViewItem lviDevice = new ListViewItem(new string[] { dvd.DeviceName, dvd.PrimaryAddress.ToString(), dvd.SecondaryAddress.ToString("D8") });
                    lviDevice.Tag = dvd;
                    lsvDevices.Items.Add(lviDevice);
                    if (dvdSelected != null && Object.ReferenceEquals(dvd, dvdSelected))
                    {
                        lviDevice.Selected = true;
                    }
                }
            }
            lsvDevices.EndUpdate();
            _bolIgnoreEvents = false;
        }

        public void updateLanguage()
        {
            ResourceFormatter rs = ResourceFormatter.CreateInstance();
            lsvDevices.Columns[0].Text = rs.getString("meter");
            lsvDevices.Columns[1].Text = rs.getString("primaddress");
            lsvDevices.Columns[2].Text = rs.getString("secaddress");

            // The sort items are added as name, primary, secondary; mniSortClick maps their Index
            // 0, 1 and 2 onto comparisons in that same order, so reordering them here changes
            // which sort each item runs.
            MenuItem mniSort = new MenuItem(rs.getString("sort"));
            mniSort.MenuItems.Add(rs.getString("meter"), new EventHandler(this.mniSortClick));
            mniSort.MenuItems.Add(rs.getString("primaddress"), new EventHandler(this.mniSortClick));
            mniSort.MenuItems.Add(rs.getString("secaddress"), new EventHandler(this.mniSortClick));
            // The old items are cleared first so that calling this again after a language switch
            // does not add the entries twice.
            ctmDeviceList.MenuItems.Clear();
            ctmDeviceList.MenuItems.AddRange(new MenuItem[] {
                new MenuItem(rs.getString("show"), new EventHandler(this.mniShowClick)),
                new MenuItem("-"),
                new MenuItem(rs.getString("loadlist"), new EventHandler(this.mniLoadClick)),
                new MenuItem(rs.getString("savelist"), new EventHandler(this.mniSaveClick)),
                new MenuItem(rs.getString("deletelist"), new EventHandler(this.mniDeleteClick)),
                mniSort,
                new MenuItem(rs.getString("exportist"), new EventHandler(this.mniExportClick)) });
        }

        private void lsvDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // DeviceChanged is raised only for a user selection; a deselection (no index left)
            // reports nothing.
            if (!_bolIgnoreEvents && lsvDevices.SelectedIndices.Count > 0 && DeviceChanged != null)
            {
                DeviceChanged(lsvDevices.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Zeigt das Info-Fenster des markierten Gerätes neben der Mausposition.
        /// </summary>
        private void mniShowClick(object sender, EventArgs e)
        {
            if (lsvDevices.SelectedIndices.Count == 0) return;
            // Relies on the row order matching _arlDevices, which holds as long as every change to
            // the list is followed by a rebuild.
            DeviceData dvd = _arlDevices[lsvDevices.SelectedIndices[0]];
            DeviceInfo dviInfo = new DeviceInfo();
            dviInfo.Caption = dvd.DeviceName;
            dviInfo.PrimAddress = dvd.PrimaryAddress.ToString();
            dviInfo.SecAddress = dvd.SecondaryAddress.ToString("D8");
            dviInfo.Manufacturer = dvd.ManufacturerCode;
            dviInfo.Version = dvd.Version;
            // Beside the pointer, since moving the mouse over the tip closes it.
            dviInfo.Location = new System.Drawing.Point(Cursor.Position.X + 16, Cursor.Position.Y + 16);
            dviInfo.Show();
        }

        private void mniLoadClick(object sender, EventArgs e)
        {
            OpenFileDialog ofdLoad = new OpenFileDialog();
            // Only XML files are offered; reading the file itself is left to the LoadDeviceList
            // handler.
            ofdLoad.Filter = "XML (*.xml)|*.xml";
            if (ofdLoad.ShowDialog() == DialogResult.OK)
            {
                loadList(ofdLoad.FileName);
            }
        }

        private void mniSaveClick(object sender, EventArgs e)
        {
            SaveFileDialog sfdSave = new SaveFileDialog();
            sfdSave.Filter = "XML (*.xml)|*.xml";
            if (sfdSave.ShowDialog() == DialogResult.OK)
            {
                saveList(sfdSave.FileName);
            }
        }

        private void mniDeleteClick(object sender, EventArgs e)
        {
            // Clears the shared instance, so the owner holding the same list also loses its
            // devices; Refresh then shows an empty view.
            _arlDevices.Clear();
            Refresh();
        }

        /// <summary>
        /// Sortiert nach der gewählten Spalte: Name, Primär- oder Sekundäradresse.
        /// </summary>
        private void mniSortClick(object sender, EventArgs e)
        {
            Comparison<DeviceData>[] arrComparisons = { DeviceData.NameComparison, DeviceData.PrimaryAddressComparison, DeviceData.SecondaryAddressComparison };
            // Index is the item's position inside the sort submenu and selects the comparison at
            // that position.
            _arlDevices.Sort(arrComparisons[((MenuItem)sender).Index]);
            // The rebuild keeps the selected device marked by reference at its new row, but
            // DeviceChanged is not raised even though its index may have changed.
            Refresh();
        }

        private void mniExportClick(object sender, EventArgs e)
        {
            ExportDeviceList frmExport = new ExportDeviceList();
            if (frmExport.ShowDialog() == DialogResult.OK)
            {
                exportList(frmExport.FileName, frmExport.Separator);
            }
        }

        private void loadList(string strPath)
        {
            try
            {
                // With no handler attached, nothing is loaded and only the view is rebuilt.
                if (LoadDeviceList != null) LoadDeviceList(strPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ResourceFormatter.CreateInstance().getString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs whether or not loading failed, so the view always shows the list's current
            // state.
            Refresh();
        }

        private void saveList(string strPath)
        {
            try
            {
                if (SaveDeviceList != null) SaveDeviceList(strPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ResourceFormatter.CreateInstance().getString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Schreibt eine Kopfzeile und je Gerät eine Zeile: Name, Primäradresse, Sekundäradresse, Hersteller, Version.
        /// </summary>
        private void exportList(string strPath, string strSeparator)
        {
            ResourceFormatter rs = ResourceFormatter.CreateInstance();
            // Passing false replaces an existing file instead of appending to it, and the text is
            // written as UTF-8.
            using (StreamWriter swrExport = new StreamWriter(strPath, false, System.Text.Encoding.UTF8))
            {
                swrExport.WriteLine(String.Join(strSeparator, new string[] { rs.getString("devicename"), rs.getString("primaryaddress"),
                    rs.getString("secondaryaddress"), rs.getString("manufacturer"), rs.getString("versionbyte") }));
                foreach (DeviceData dvd in _arlDevices)
                {
                    // Each row has the same five fields as the header; with separator ";" a row
                    // reads like name;5;00001234;code;version.
                    swrExport.WriteLine(String.Join(strSeparator, new string[] { dvd.DeviceName, dvd.PrimaryAddress.ToString(),
                        dvd.SecondaryAddress.ToString("D8"), dvd.ManufacturerCode, dvd.Version }));
                }
            }
        }
    }
}
