/*
 * Shows a borderless, semi-transparent, always-on-top tooltip window listing one device's caption,
 * primary and secondary address, manufacturer and version byte. Each public string property reads
 * and writes the text of its value label directly, with no backing field. The constructor builds
 * the layout and then fills the static caption labels from localized resources. StartPosition is
 * Manual, so callers place the window by setting Location.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyteLor;

namespace Device
{
	/// <summary>
	/// Tooltip-Fenster mit den Informationen zu einem Gerät.
	/// </summary>
	public class DeviceInfo : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Label lblPrimAddress;
		private System.Windows.Forms.Label lblSecAddress;
		private System.Windows.Forms.Label lblManufacturer;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblStaticPrimAddress;
		private System.Windows.Forms.Label lblStaticSecAddress;
		private System.Windows.Forms.Label lblStaticManufacturer;
		private System.Windows.Forms.Label lblStaticVersion;
		private System.Windows.Forms.Label lblCloseLabel;

        /// <summary>
        /// Gets or sets the displayed caption of the device tooltip.
        /// </summary>
        public String Caption
        {
            // Reads the label directly, so these properties work only after the constructor has
            // created the labels.
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }

        /// <summary>
        /// Gets or sets the displayed primary address.
        /// </summary>
        public String PrimAddress
        {
            get { return lblPrimAddress.Text; }
            set { lblPrimAddress.Text = value; }
        }

        /// <summary>
        /// Gets or seta the displayed secondary address.
        /// </summary>
        public String SecAddress
        {
            get { return lblSecAddress.Text; }
            set { lblSecAddress.Text = value; }
        }

        /// <summary>
        /// Gets or sets the displayed manufacturer.
        /// </summary>
        public String Manufacturer
        {
            get { return lblManufacturer.Text; }
            set { lblManufacturer.Text = value; }
        }

        /// <summary>
        /// Gets or sets the displayed version.
        /// </summary>
        public String Version
        {
            get { return lblVersion.Text; }
            set { lblVersion.Text = value; }
        }

		
		/// <summary>
		/// Konstruktor
		/// </summary>
		public DeviceInfo()
		{
            // Must run first: the labels are null until InitializeComponent creates them, and the
            // lines below would throw.
            InitializeComponent();
            ResourceFormatter rsfUIFormatter = ResourceFormatter.CreateInstance();

            // Each static label gets its resource text plus a trailing colon.
            lblStaticPrimAddress.Text = rsfUIFormatter.getString("primaryaddress") + ":";
            lblStaticSecAddress.Text = rsfUIFormatter.getString("secondaryaddress") + ":";
            lblStaticManufacturer.Text = rsfUIFormatter.getString("manufacturer") + ":";
            lblStaticVersion.Text = rsfUIFormatter.getString("versionbyte") + ":";
		}


        /// <summary>
        /// Destruktor
        /// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// InitializeComponent never creates components, so it stays null here unless other
				// code assigns it.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Rows sit 16 pixels apart from y 32 to 80. Right-aligned names are at x 8, 100 wide;
		/// values are at x 112, 70 wide.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblStaticPrimAddress = new System.Windows.Forms.Label();
			this.lblStaticSecAddress = new System.Windows.Forms.Label();
			this.lblStaticManufacturer = new System.Windows.Forms.Label();
			this.lblStaticVersion = new System.Windows.Forms.Label();
			this.lblPrimAddress = new System.Windows.Forms.Label();
			this.lblSecAddress = new System.Windows.Forms.Label();
			this.lblManufacturer = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblCaption = new System.Windows.Forms.Label();
			this.lblCloseLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblStaticPrimAddress
			// 
			this.lblStaticPrimAddress.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStaticPrimAddress.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblStaticPrimAddress.Location = new System.Drawing.Point(8, 32);
			this.lblStaticPrimAddress.Name = "lblStaticPrimAddress";
			this.lblStaticPrimAddress.Size = new System.Drawing.Size(100, 12);
			this.lblStaticPrimAddress.TabIndex = 0;
			this.lblStaticPrimAddress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblStaticSecAddress
			// 
			this.lblStaticSecAddress.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStaticSecAddress.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblStaticSecAddress.Location = new System.Drawing.Point(8, 48);
			this.lblStaticSecAddress.Name = "lblStaticSecAddress";
			this.lblStaticSecAddress.Size = new System.Drawing.Size(100, 12);
			this.lblStaticSecAddress.TabIndex = 1;
			this.lblStaticSecAddress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblStaticManufacturer
			// 
			this.lblStaticManufacturer.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStaticManufacturer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblStaticManufacturer.Location = new System.Drawing.Point(8, 64);
			this.lblStaticManufacturer.Name = "lblStaticManufacturer";
			this.lblStaticManufacturer.Size = new System.Drawing.Size(100, 12);
			this.lblStaticManufacturer.TabIndex = 2;
			this.lblStaticManufacturer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblStaticVersion
			// 
			this.lblStaticVersion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStaticVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblStaticVersion.Location = new System.Drawing.Point(8, 80);
			this.lblStaticVersion.Name = "lblStaticVersion";
			this.lblStaticVersion.Size = new System.Drawing.Size(100, 12);
			this.lblStaticVersion.TabIndex = 3;
			this.lblStaticVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPrimAddress
			// 
			this.lblPrimAddress.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPrimAddress.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblPrimAddress.Location = new System.Drawing.Point(112, 32);
			this.lblPrimAddress.Name = "lblPrimAddress";
			this.lblPrimAddress.Size = new System.Drawing.Size(70, 12);
			this.lblPrimAddress.TabIndex = 4;
			this.lblPrimAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSecAddress
			// 
			this.lblSecAddress.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSecAddress.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblSecAddress.Location = new System.Drawing.Point(112, 48);
			this.lblSecAddress.Name = "lblSecAddress";
			this.lblSecAddress.Size = new System.Drawing.Size(70, 12);
			this.lblSecAddress.TabIndex = 5;
			this.lblSecAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblManufacturer
			// 
			this.lblManufacturer.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblManufacturer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblManufacturer.Location = new System.Drawing.Point(112, 64);
			this.lblManufacturer.Name = "lblManufacturer";
			this.lblManufacturer.Size = new System.Drawing.Size(70, 12);
			this.lblManufacturer.TabIndex = 6;
			this.lblManufacturer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblVersion
			// 
			this.lblVersion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblVersion.Location = new System.Drawing.Point(112, 80);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(70, 12);
			this.lblVersion.TabIndex = 7;
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCaption
			// 
			this.lblCaption.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblCaption.Location = new System.Drawing.Point(32, 6);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(152, 16);
			this.lblCaption.TabIndex = 8;
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCloseLabel
			// 
			this.lblCloseLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.lblCloseLabel.Cursor = System.Windows.Forms.Cursors.Help;
			this.lblCloseLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCloseLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblCloseLabel.Location = new System.Drawing.Point(4, 4);
			this.lblCloseLabel.Name = "lblCloseLabel";
			this.lblCloseLabel.Size = new System.Drawing.Size(16, 16);
			this.lblCloseLabel.TabIndex = 9;
			this.lblCloseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DeviceInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.ClientSize = new System.Drawing.Size(185, 100);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblCloseLabel,
																		  this.lblCaption,
																		  this.lblVersion,
																		  this.lblManufacturer,
																		  this.lblSecAddress,
																		  this.lblPrimAddress,
																		  this.lblStaticVersion,
																		  this.lblStaticManufacturer,
																		  this.lblStaticSecAddress,
																		  this.lblStaticPrimAddress});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "DeviceInfo";
			this.Opacity = 0.8;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Info";
			this.TopMost = true;
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Info_MouseMove);
			this.ResumeLayout(false);

		}
		#endregion
		

		#region Eventhandler
		/// <summary>
		/// Handler für den "MouseMove"-Event. Schließt das Fenster, wenn die Maus über dem Tooltip bewegt wird.
		/// </summary>
		private void Info_MouseMove(object sender, MouseEventArgs e)
		{
			// Fires only while the pointer is over the form's own surface, not over a child label.
			Close();
		}
		#endregion
	}
}
