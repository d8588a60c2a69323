using System.Drawing;
using System.Windows.Forms;

namespace GUIControls
{
	partial class MacroResult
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MacroResult));
			this.imlParameterResult = new System.Windows.Forms.ImageList(this.components);
			this.btnImage = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// imlParameterResult
			// 
			this.imlParameterResult.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlParameterResult.ImageStream")));
			this.imlParameterResult.TransparentColor = System.Drawing.Color.Transparent;
			this.imlParameterResult.Images.SetKeyName(0, "Success.bmp");
			this.imlParameterResult.Images.SetKeyName(1, "Error.bmp");
			// 
			// btnImage
			// 
			this.btnImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnImage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnImage.ImageList = this.imlParameterResult;
			this.btnImage.Location = new System.Drawing.Point(0, 0);
			this.btnImage.Name = "btnImage";
			this.btnImage.Size = new System.Drawing.Size(16, 16);
			this.btnImage.TabIndex = 0;
			this.btnImage.UseVisualStyleBackColor = true;
			// 
			// MacroResult
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnImage);
			this.Name = "MacroResult";
			this.Size = new System.Drawing.Size(16, 16);
			this.ResumeLayout(false);
		}
		private ImageList imlParameterResult;
		private Button btnImage;
	}
}
