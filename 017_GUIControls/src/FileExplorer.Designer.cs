using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIControls
{
	partial class FileExplorer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileExplorer));
            this.tvFolders = new System.Windows.Forms.TreeView();
            this.imlImageListTreeView = new System.Windows.Forms.ImageList(this.components);
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.lvFiles = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // tvFolders
            // 
            this.tvFolders.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvFolders.ImageIndex = 0;
            this.tvFolders.ImageList = this.imlImageListTreeView;
            this.tvFolders.Location = new System.Drawing.Point(0, 0);
            this.tvFolders.Name = "tvFolders";
            this.tvFolders.SelectedImageIndex = 0;
            this.tvFolders.Size = new System.Drawing.Size(168, 357);
            this.tvFolders.TabIndex = 2;
            this.tvFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFolders_AfterSelect);
            // 
            // imlImageListTreeView
            // 
            this.imlImageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlImageListTreeView.ImageStream")));
            this.imlImageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
            this.imlImageListTreeView.Images.SetKeyName(0, "Arbeitsplatz.bmp");
            this.imlImageListTreeView.Images.SetKeyName(1, ".bmp");
            this.imlImageListTreeView.Images.SetKeyName(2, "");
            this.imlImageListTreeView.Images.SetKeyName(3, "");
            this.imlImageListTreeView.Images.SetKeyName(4, "");
            this.imlImageListTreeView.Images.SetKeyName(5, "");
            this.imlImageListTreeView.Images.SetKeyName(6, "");
            this.imlImageListTreeView.Images.SetKeyName(7, "");
            this.imlImageListTreeView.Images.SetKeyName(8, "");
            this.imlImageListTreeView.Images.SetKeyName(9, "EigeneDateien.bmp");
            this.imlImageListTreeView.Images.SetKeyName(10, "Desktop.bmp");
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(168, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 357);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // lvFiles
            // 
            this.lvFiles.AllowDrop = true;
            this.lvFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFiles.Location = new System.Drawing.Point(171, 0);
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.Size = new System.Drawing.Size(429, 357);
            this.lvFiles.SmallImageList = this.imlImageListTreeView;
            this.lvFiles.TabIndex = 4;
            this.lvFiles.UseCompatibleStateImageBehavior = false;
            this.lvFiles.View = System.Windows.Forms.View.Details;
            this.lvFiles.DoubleClick += new System.EventHandler(this.lvFiles_DoubleClick);
            // 
            // FileExplorer
            // 
            this.Controls.Add(this.lvFiles);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.tvFolders);
            this.Name = "Explorer";
            this.Size = new System.Drawing.Size(600, 357);
            this.ResumeLayout(false);

		}
        private Splitter splitter1;
        private TreeView tvFolders;
        private ListView lvFiles;
        private ImageList imlImageListTreeView;
	}
}
