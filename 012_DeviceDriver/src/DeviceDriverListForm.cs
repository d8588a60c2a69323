/*
 * A dialog that lists plug-in data from a list set by its owner, one row per DeviceDriverData with
 * name, description, manufacturer code, version bytes, file name and file version. Setting
 * DeviceDriverList does not fill the view; rows appear only when DisplayDeviceDriverList is
 * called. The Reload button only raises ReloadDeviceDrivers, so the owner has to call
 * DisplayDeviceDriverList afterwards to show the new state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CyteLor;

namespace DeviceDriver
{
	/// <summary>
	/// Liste der installierten Plug-Ins (Einstellungen > Plugin); "Neu Laden" liest den Plug-In-Ordner neu.
	/// </summary>
	public class DeviceDriverListForm : Form
	{
		private ListView lsvDeviceDrivers;
		private Button btnReload;
		private Button btnClose;
		private List<DeviceDriverData> _arlDeviceDrivers;

		/// <summary>
		/// Wird beim Klick auf "Neu Laden" ausgelöst.
		/// </summary>
		public event ReloadDeviceDriversHandler ReloadDeviceDrivers;

		public DeviceDriverListForm()
		{
			InitializeComponent();
			updateLanguage();
		}

		private void InitializeComponent()
		{
			this.lsvDeviceDrivers = new ListView();
			this.btnReload = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();
			// 
			// lsvDeviceDrivers
			// 
			this.lsvDeviceDrivers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lsvDeviceDrivers.FullRowSelect = true;
			this.lsvDeviceDrivers.Location = new System.Drawing.Point(8, 8);
			this.lsvDeviceDrivers.Name = "lsvDeviceDrivers";
			this.lsvDeviceDrivers.Size = new System.Drawing.Size(576, 224);
			this.lsvDeviceDrivers.View = View.Details;
			this.lsvDeviceDrivers.Columns.Add("", 110);
			this.lsvDeviceDrivers.Columns.Add("", 130);
			this.lsvDeviceDrivers.Columns.Add("", 60);
			this.lsvDeviceDrivers.Columns.Add("", 80);
			this.lsvDeviceDrivers.Columns.Add("", 110);
			this.lsvDeviceDrivers.Columns.Add("", 80);
			// 
			// btnReload
			// 
			this.btnReload.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btnReload.Location = new System.Drawing.Point(8, 240);
			this.btnReload.Name = "btnReload";
			this.btnReload.Size = new System.Drawing.Size(100, 23);
			this.btnReload.Click += new EventHandler(this.btnReload_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.DialogResult = DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(484, 240);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(100, 23);
			// 
			// DeviceDriverListForm
			// 
			this.AcceptButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(592, 271);
			this.Controls.Add(this.lsvDeviceDrivers);
			this.Controls.Add(this.btnReload);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name = "DeviceDriverListForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Die Liste des DeviceDriverManagers (dieselbe Instanz).
		/// </summary>
		public List<DeviceDriverData> DeviceDriverList
		{
			set { _arlDeviceDrivers = value; }
		}

		/// <summary>
		/// Zeigt die aktuelle Liste an.
		/// </summary>
		public void DisplayDeviceDriverList()
		{
			lsvDeviceDrivers.Items.Clear();
			// With no list set, the view is left empty after clearing.
			if (_arlDeviceDrivers == null) return;
			foreach (DeviceDriverData ddd in _arlDeviceDrivers)
			{
				// The version bytes are joined with semicolons, and only the file-name part of the
				// DLL path is shown, so dir\a.dll is listed as a.dll.
				lsvDeviceDrivers.Items.Add(new ListViewItem(new String[] { ddd.DeviceName, ddd.DeviceDescription, ddd.Manufacturercode,
					String.Join(";", ddd.Versionbytes), new FileInfo(ddd.DLLName).Name, ddd.DLLVersion.ToString() }));
			}
		}

		public void updateLanguage()
		{
			ResourceFormatter rs = ResourceFormatter.CreateInstance();
			this.Text = rs.getString("plugin");
			lsvDeviceDrivers.Columns[0].Text = rs.getString("devicename");
			lsvDeviceDrivers.Columns[1].Text = rs.getString("devicedescription");
			lsvDeviceDrivers.Columns[2].Text = rs.getString("manufacturercode");
			lsvDeviceDrivers.Columns[3].Text = rs.getString("versionbyte");
			lsvDeviceDrivers.Columns[4].Text = rs.getString("filename");
			lsvDeviceDrivers.Columns[5].Text = rs.getString("fileversion");
			btnReload.Text = rs.getString("reload");
			btnClose.Text = rs.getString("close");
		}

		private void btnReload_Click(object sender, EventArgs e)
		{
			// Does nothing when no handler is attached.
			if (ReloadDeviceDrivers != null) ReloadDeviceDrivers();
		}
	}
}
