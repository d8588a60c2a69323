using System.Drawing;
using System.Windows.Forms;

namespace GUIControls
{
	partial class InfoPageViewer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoPageViewer));
            this._trvColumnNavigator = new System.Windows.Forms.TreeView();
            this.imlIcons = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // _trvColumnNavigator
            // 
            this._trvColumnNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._trvColumnNavigator.ImageIndex = 0;
            this._trvColumnNavigator.ImageList = this.imlIcons;
            this._trvColumnNavigator.Indent = 22;
            this._trvColumnNavigator.ItemHeight = 18;
            this._trvColumnNavigator.Location = new System.Drawing.Point(0, 0);
            this._trvColumnNavigator.Name = "_trvColumnNavigator";
            this._trvColumnNavigator.SelectedImageIndex = 0;
            this._trvColumnNavigator.Size = new System.Drawing.Size(172, 384);
            this._trvColumnNavigator.TabIndex = 3;
            this._trvColumnNavigator.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._trvColumnNavigator_AfterSelect);
            // 
            // imlIcons
            // 
            this.imlIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlIcons.ImageStream")));
            this.imlIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imlIcons.Images.SetKeyName(0, "Matrix.gif");
            this.imlIcons.Images.SetKeyName(1, "PageDeselect.gif");
            this.imlIcons.Images.SetKeyName(2, "PageSelect.gif");
            // 
            // InfoPageViewer
            // 
            this.Controls.Add(this._trvColumnNavigator);
            this.Name = "InfoPageViewer";
            this.Size = new System.Drawing.Size(172, 384);
            this.ResumeLayout(false);

		}
        private TreeView _trvColumnNavigator;
        private ImageList imlIcons;
    }
}
