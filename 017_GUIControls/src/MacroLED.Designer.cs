using System.Windows.Forms;
using System.Drawing;

namespace GUIControls
{
	partial class MacroLED
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MacroLED));
            this.lblMacroName = new System.Windows.Forms.Label();
            this.imlLEDStatus = new System.Windows.Forms.ImageList(this.components);
            this.lblImage = new System.Windows.Forms.Label();
            this.tmrBlinkTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblMacroName
            // 
            this.lblMacroName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMacroName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMacroName.Location = new System.Drawing.Point(3, 9);
            this.lblMacroName.Name = "lblMacroName";
            this.lblMacroName.Size = new System.Drawing.Size(119, 13);
            this.lblMacroName.TabIndex = 1;
            this.lblMacroName.Text = "lblMacroName";
            this.lblMacroName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // imlLEDStatus
            // 
            this.imlLEDStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlLEDStatus.ImageStream")));
            this.imlLEDStatus.TransparentColor = System.Drawing.Color.White;
            this.imlLEDStatus.Images.SetKeyName(0, "warnlicht_on.bmp");
            this.imlLEDStatus.Images.SetKeyName(1, "warnlicht_off.bmp");
            this.imlLEDStatus.Images.SetKeyName(2, "warnlicht_neutral.bmp");
            // 
            // lblImage
            // 
            this.lblImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblImage.ImageIndex = 2;
            this.lblImage.ImageList = this.imlLEDStatus;
            this.lblImage.Location = new System.Drawing.Point(133, 0);
            this.lblImage.Name = "lblImage";
            this.lblImage.Size = new System.Drawing.Size(28, 32);
            this.lblImage.TabIndex = 2;
            // 
            // MacroLED
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblImage);
            this.Controls.Add(this.lblMacroName);
            this.Name = "MacroLED";
            this.Size = new System.Drawing.Size(161, 32);
            this.ResumeLayout(false);

		}
        private Label lblMacroName;
        private ImageList imlLEDStatus;
        private Label lblImage;
        private Timer tmrBlinkTimer;
    }
}
