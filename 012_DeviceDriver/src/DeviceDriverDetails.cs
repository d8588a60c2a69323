/*
 * Shows one loaded device driver's details in a small fixed-height window. The left column of
 * labels holds captions taken from ResourceFormatter, and the right column, the lblActive labels,
 * holds the values of the DeviceDriverData passed to the constructor. The constructor must call
 * InitializeComponent before anything else, because that method creates every label it then fills.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyteLor;
using PluginInterface;
using System.IO;

namespace DeviceDriver
{
	/// <summary>
	/// Summary description for PluginDetails.
	/// </summary>
	public class DeviceDriverDetails : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Button btnClose;
		private Label lblDeviceName;
		private Label lblDeviceDescription;
		private Label lblManufacturer;
		private Label lblVersionByte;
		private Label lblFileName;
		private Label lblFileVersion;
		/// <summary>
		/// Fields named lblActive hold driver values; the unprefixed labels hold only captions.
		/// </summary>
		private Label lblActiveDeviceDescription;
		private Label lblActiveDeviceName;
		private Label lblActiveFileVersion;
		private Label lblActiveFileName;
		private Label lblActiveVersionByte;
		private Label lblActiveManufacturer;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.lblDeviceName = new System.Windows.Forms.Label();
			this.lblDeviceDescription = new System.Windows.Forms.Label();
			this.lblManufacturer = new System.Windows.Forms.Label();
			this.lblVersionByte = new System.Windows.Forms.Label();
			this.lblFileName = new System.Windows.Forms.Label();
			this.lblFileVersion = new System.Windows.Forms.Label();
			this.lblActiveFileVersion = new System.Windows.Forms.Label();
			this.lblActiveFileName = new System.Windows.Forms.Label();
			this.lblActiveVersionByte = new System.Windows.Forms.Label();
			this.lblActiveManufacturer = new System.Windows.Forms.Label();
			this.lblActiveDeviceDescription = new System.Windows.Forms.Label();
			this.lblActiveDeviceName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.btnClose.Location = new System.Drawing.Point(366, 162);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 23);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "btnClose";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblDeviceName
			// 
			this.lblDeviceName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDeviceName.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblDeviceName.Location = new System.Drawing.Point(8, 8);
			this.lblDeviceName.Name = "lblDeviceName";
			this.lblDeviceName.Size = new System.Drawing.Size(168, 24);
			this.lblDeviceName.TabIndex = 7;
			this.lblDeviceName.Text = "lblDeviceName";
			this.lblDeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDeviceDescription
			// 
			this.lblDeviceDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDeviceDescription.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblDeviceDescription.Location = new System.Drawing.Point(8, 32);
			this.lblDeviceDescription.Name = "lblDeviceDescription";
			this.lblDeviceDescription.Size = new System.Drawing.Size(168, 24);
			this.lblDeviceDescription.TabIndex = 8;
			this.lblDeviceDescription.Text = "lblDeviceDescription";
			this.lblDeviceDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblManufacturer
			// 
			this.lblManufacturer.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblManufacturer.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblManufacturer.Location = new System.Drawing.Point(8, 56);
			this.lblManufacturer.Name = "lblManufacturer";
			this.lblManufacturer.Size = new System.Drawing.Size(168, 24);
			this.lblManufacturer.TabIndex = 9;
			this.lblManufacturer.Text = "lblManufacturer";
			this.lblManufacturer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblVersionByte
			// 
			this.lblVersionByte.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblVersionByte.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblVersionByte.Location = new System.Drawing.Point(8, 80);
			this.lblVersionByte.Name = "lblVersionByte";
			this.lblVersionByte.Size = new System.Drawing.Size(168, 24);
			this.lblVersionByte.TabIndex = 10;
			this.lblVersionByte.Text = "lblVersionByte";
			this.lblVersionByte.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFileName
			// 
			this.lblFileName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFileName.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblFileName.Location = new System.Drawing.Point(8, 104);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(168, 24);
			this.lblFileName.TabIndex = 11;
			this.lblFileName.Text = "lblFileName";
			this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFileVersion
			// 
			this.lblFileVersion.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFileVersion.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblFileVersion.Location = new System.Drawing.Point(8, 128);
			this.lblFileVersion.Name = "lblFileVersion";
			this.lblFileVersion.Size = new System.Drawing.Size(168, 24);
			this.lblFileVersion.TabIndex = 12;
			this.lblFileVersion.Text = "lblFileVersion";
			this.lblFileVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActiveFileVersion
			// 
			this.lblActiveFileVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblActiveFileVersion.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblActiveFileVersion.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblActiveFileVersion.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblActiveFileVersion.Location = new System.Drawing.Point(184, 128);
			this.lblActiveFileVersion.Name = "lblActiveFileVersion";
			this.lblActiveFileVersion.Size = new System.Drawing.Size(264, 24);
			this.lblActiveFileVersion.TabIndex = 6;
			this.lblActiveFileVersion.Text = "lblActiveFileVersion";
			this.lblActiveFileVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActiveFileName
			// 
			this.lblActiveFileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblActiveFileName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblActiveFileName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblActiveFileName.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblActiveFileName.Location = new System.Drawing.Point(184, 104);
			this.lblActiveFileName.Name = "lblActiveFileName";
			this.lblActiveFileName.Size = new System.Drawing.Size(264, 24);
			this.lblActiveFileName.TabIndex = 5;
			this.lblActiveFileName.Text = "lblActiveFileName";
			this.lblActiveFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActiveVersionByte
			// 
			this.lblActiveVersionByte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblActiveVersionByte.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblActiveVersionByte.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblActiveVersionByte.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblActiveVersionByte.Location = new System.Drawing.Point(184, 80);
			this.lblActiveVersionByte.Name = "lblActiveVersionByte";
			this.lblActiveVersionByte.Size = new System.Drawing.Size(264, 24);
			this.lblActiveVersionByte.TabIndex = 4;
			this.lblActiveVersionByte.Text = "lblActiveVersionByte";
			this.lblActiveVersionByte.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActiveManufacturer
			// 
			this.lblActiveManufacturer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblActiveManufacturer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblActiveManufacturer.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblActiveManufacturer.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblActiveManufacturer.Location = new System.Drawing.Point(184, 56);
			this.lblActiveManufacturer.Name = "lblActiveManufacturer";
			this.lblActiveManufacturer.Size = new System.Drawing.Size(264, 24);
			this.lblActiveManufacturer.TabIndex = 3;
			this.lblActiveManufacturer.Text = "lblActiveManufacturer";
			this.lblActiveManufacturer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActiveDeviceDescription
			// 
			this.lblActiveDeviceDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblActiveDeviceDescription.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblActiveDeviceDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblActiveDeviceDescription.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblActiveDeviceDescription.Location = new System.Drawing.Point(184, 32);
			this.lblActiveDeviceDescription.Name = "lblActiveDeviceDescription";
			this.lblActiveDeviceDescription.Size = new System.Drawing.Size(264, 24);
			this.lblActiveDeviceDescription.TabIndex = 2;
			this.lblActiveDeviceDescription.Text = "lblActiveDeviceDescription";
			this.lblActiveDeviceDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblActiveDeviceName
			// 
			this.lblActiveDeviceName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lblActiveDeviceName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblActiveDeviceName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblActiveDeviceName.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblActiveDeviceName.Location = new System.Drawing.Point(184, 8);
			this.lblActiveDeviceName.Name = "lblActiveDeviceName";
			this.lblActiveDeviceName.Size = new System.Drawing.Size(264, 24);
			this.lblActiveDeviceName.TabIndex = 1;
			this.lblActiveDeviceName.Text = "lblActiveDeviceName";
			this.lblActiveDeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DeviceDriverDetails
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Green;
			this.ClientSize = new System.Drawing.Size(456, 196);
			this.Controls.Add(this.lblActiveFileVersion);
			this.Controls.Add(this.lblActiveFileName);
			this.Controls.Add(this.lblActiveVersionByte);
			this.Controls.Add(this.lblActiveManufacturer);
			this.Controls.Add(this.lblActiveDeviceDescription);
			this.Controls.Add(this.lblActiveDeviceName);
			this.Controls.Add(this.lblFileVersion);
			this.Controls.Add(this.lblFileName);
			this.Controls.Add(this.lblVersionByte);
			this.Controls.Add(this.lblManufacturer);
			this.Controls.Add(this.lblDeviceDescription);
			this.Controls.Add(this.lblDeviceName);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(1400, 220);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(0, 220);
			this.Name = "PluginDetails";
			this.ShowInTaskbar = false;
			this.Text = "PluginDetails";
			this.ResumeLayout(false);
		}
		#endregion

		public DeviceDriverDetails(DeviceDriverData pidActivePlugin)
		{
			// Every control is created here, so any assignment to a label before this call would
			// throw a NullReferenceException.
			InitializeComponent();
			ResourceFormatter resInstance = ResourceFormatter.CreateInstance();

			String strVersionByte = "";
			// Joins the version byte strings with semicolons, so {"01","A2"} becomes "01;A2".
			foreach(String s in pidActivePlugin.Versionbytes)
			{
				strVersionByte += s + ";";
			}
			// Drops the trailing semicolon; an empty list leaves the string empty, which the
			// length check skips.
			if(strVersionByte.Length > 0) strVersionByte = strVersionByte.Remove(strVersionByte.Length-1,1);
				
			Text = resInstance.getString("plugininfos");
			lblDeviceName.Text = resInstance.getString("devicename");
			lblDeviceDescription.Text = resInstance.getString("devicedescription");
			lblManufacturer.Text = resInstance.getString("manufacturercode");
			lblVersionByte.Text = resInstance.getString("versionbyte");
			lblFileName.Text = resInstance.getString("filename");
			lblFileVersion.Text = resInstance.getString("fileversion");
			lblActiveDeviceName.Text = pidActivePlugin.DeviceName;
			lblActiveDeviceDescription.Text = pidActivePlugin.DeviceDescription;
			lblActiveManufacturer.Text = pidActivePlugin.Manufacturercode;
			lblActiveVersionByte.Text = strVersionByte;
			// Shows only the file's name, without its folder path.
			lblActiveFileName.Text = new FileInfo(pidActivePlugin.DLLName).Name;
			lblActiveFileVersion.Text = pidActivePlugin.DLLVersion.ToString();
			btnClose.Text = resInstance.getString("close");
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

	}
}
