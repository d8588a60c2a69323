namespace DRATAVIO
{
	partial class DlgSetWizzardMode
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.m_BtnExit = new System.Windows.Forms.Button();
			this.m_BtnNext = new System.Windows.Forms.Button();
			this.m_BtnBack = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_TxtUninstall = new System.Windows.Forms.Label();
			this.m_TxtCustomInstall = new System.Windows.Forms.Label();
			this.m_TxtFullInstall = new System.Windows.Forms.Label();
			this.m_RBtnUninstall = new System.Windows.Forms.RadioButton();
			this.m_RBtnCustomInstall = new System.Windows.Forms.RadioButton();
			this.m_RBtnAutoInstall = new System.Windows.Forms.RadioButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// m_BtnExit
			// 
			this.m_BtnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_BtnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_BtnExit.Location = new System.Drawing.Point(690, 540);
			this.m_BtnExit.Name = "m_BtnExit";
			this.m_BtnExit.Size = new System.Drawing.Size(90, 25);
			this.m_BtnExit.TabIndex = 2;
			this.m_BtnExit.Text = "# E&xit";
			this.m_BtnExit.UseVisualStyleBackColor = true;
			this.m_BtnExit.Click += new System.EventHandler(this.m_BtnExit_Click);
			// 
			// m_BtnNext
			// 
			this.m_BtnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_BtnNext.Enabled = false;
			this.m_BtnNext.Location = new System.Drawing.Point(570, 540);
			this.m_BtnNext.Name = "m_BtnNext";
			this.m_BtnNext.Size = new System.Drawing.Size(90, 25);
			this.m_BtnNext.TabIndex = 1;
			this.m_BtnNext.Text = "# &Next";
			this.m_BtnNext.UseVisualStyleBackColor = true;
			this.m_BtnNext.Click += new System.EventHandler(this.m_BtnNext_Click);
			// 
			// m_BtnBack
			// 
			this.m_BtnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_BtnBack.Location = new System.Drawing.Point(470, 540);
			this.m_BtnBack.Name = "m_BtnBack";
			this.m_BtnBack.Size = new System.Drawing.Size(90, 25);
			this.m_BtnBack.TabIndex = 3;
			this.m_BtnBack.Text = "# &Back";
			this.m_BtnBack.UseVisualStyleBackColor = true;
			this.m_BtnBack.Click += new System.EventHandler(this.m_BtnBack_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.m_TxtUninstall);
			this.groupBox1.Controls.Add(this.m_TxtCustomInstall);
			this.groupBox1.Controls.Add(this.m_TxtFullInstall);
			this.groupBox1.Controls.Add(this.m_RBtnUninstall);
			this.groupBox1.Controls.Add(this.m_RBtnCustomInstall);
			this.groupBox1.Controls.Add(this.m_RBtnAutoInstall);
			this.groupBox1.Location = new System.Drawing.Point(366, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(414, 329);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// m_TxtUninstall
			// 
			this.m_TxtUninstall.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_TxtUninstall.Location = new System.Drawing.Point(77, 213);
			this.m_TxtUninstall.Name = "m_TxtUninstall";
			this.m_TxtUninstall.Size = new System.Drawing.Size(320, 93);
			this.m_TxtUninstall.TabIndex = 5;
			this.m_TxtUninstall.Text = "label3";
			// 
			// m_TxtCustomInstall
			// 
			this.m_TxtCustomInstall.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_TxtCustomInstall.Location = new System.Drawing.Point(77, 116);
			this.m_TxtCustomInstall.Name = "m_TxtCustomInstall";
			this.m_TxtCustomInstall.Size = new System.Drawing.Size(320, 93);
			this.m_TxtCustomInstall.TabIndex = 4;
			this.m_TxtCustomInstall.Text = "label2";
			// 
			// m_TxtFullInstall
			// 
			this.m_TxtFullInstall.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_TxtFullInstall.Location = new System.Drawing.Point(77, 19);
			this.m_TxtFullInstall.Name = "m_TxtFullInstall";
			this.m_TxtFullInstall.Size = new System.Drawing.Size(320, 93);
			this.m_TxtFullInstall.TabIndex = 3;
			this.m_TxtFullInstall.Text = "label1";
			// 
			// m_RBtnUninstall
			// 
			this.m_RBtnUninstall.Appearance = System.Windows.Forms.Appearance.Button;
			this.m_RBtnUninstall.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.m_RBtnUninstall.Image = global::DRATAVIO.Properties.Resources.Uninstall;
			this.m_RBtnUninstall.Location = new System.Drawing.Point(17, 213);
			this.m_RBtnUninstall.Name = "m_RBtnUninstall";
			this.m_RBtnUninstall.Size = new System.Drawing.Size(32, 32);
			this.m_RBtnUninstall.TabIndex = 2;
			this.m_RBtnUninstall.TabStop = true;
			this.m_RBtnUninstall.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.m_RBtnUninstall.UseVisualStyleBackColor = true;
			this.m_RBtnUninstall.CheckedChanged += new System.EventHandler(this.m_RBtnUninstall_CheckedChanged);
			this.m_RBtnUninstall.Click += new System.EventHandler(this.m_RBtnUninstall_Click);
			// 
			// m_RBtnCustomInstall
			// 
			this.m_RBtnCustomInstall.Appearance = System.Windows.Forms.Appearance.Button;
			this.m_RBtnCustomInstall.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.m_RBtnCustomInstall.Image = global::DRATAVIO.Properties.Resources.Custom;
			this.m_RBtnCustomInstall.Location = new System.Drawing.Point(17, 116);
			this.m_RBtnCustomInstall.Name = "m_RBtnCustomInstall";
			this.m_RBtnCustomInstall.Size = new System.Drawing.Size(32, 32);
			this.m_RBtnCustomInstall.TabIndex = 1;
			this.m_RBtnCustomInstall.TabStop = true;
			this.m_RBtnCustomInstall.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.m_RBtnCustomInstall.UseVisualStyleBackColor = true;
			this.m_RBtnCustomInstall.CheckedChanged += new System.EventHandler(this.m_RBtnCustomInstall_CheckedChanged);
			this.m_RBtnCustomInstall.Click += new System.EventHandler(this.m_RBtnCustomInstall_Click);
			// 
			// m_RBtnAutoInstall
			// 
			this.m_RBtnAutoInstall.Appearance = System.Windows.Forms.Appearance.Button;
			this.m_RBtnAutoInstall.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.m_RBtnAutoInstall.Image = global::DRATAVIO.Properties.Resources.Full;
			this.m_RBtnAutoInstall.Location = new System.Drawing.Point(17, 19);
			this.m_RBtnAutoInstall.Name = "m_RBtnAutoInstall";
			this.m_RBtnAutoInstall.Size = new System.Drawing.Size(32, 32);
			this.m_RBtnAutoInstall.TabIndex = 0;
			this.m_RBtnAutoInstall.TabStop = true;
			this.m_RBtnAutoInstall.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.m_RBtnAutoInstall.UseVisualStyleBackColor = true;
			this.m_RBtnAutoInstall.CheckedChanged += new System.EventHandler(this.m_RBtnAutoInstall_CheckedChanged);
			this.m_RBtnAutoInstall.Click += new System.EventHandler(this.m_RBtnAutoInstall_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.Image = global::DRATAVIO.Properties.Resources.m_ImgVelnefenLinks;
			this.pictureBox1.Location = new System.Drawing.Point(12, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(350, 500);
			this.pictureBox1.TabIndex = 5;
			this.pictureBox1.TabStop = false;
			// 
			// DlgSetWizzardMode
			// 
			this.AcceptButton = this.m_BtnNext;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_BtnExit;
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.m_BtnBack);
			this.Controls.Add(this.m_BtnNext);
			this.Controls.Add(this.m_BtnExit);
			this.Icon = global::DRATAVIO.Properties.Resources.m_IcoMBus;
			this.Name = "DlgSetWizzardMode";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "# Select Setup Mode Dialog Title";
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button m_BtnExit;
		private System.Windows.Forms.Button m_BtnBack;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton m_RBtnAutoInstall;
		private System.Windows.Forms.RadioButton m_RBtnCustomInstall;
		private System.Windows.Forms.RadioButton m_RBtnUninstall;
		internal System.Windows.Forms.Button m_BtnNext;
		private System.Windows.Forms.Label m_TxtUninstall;
		private System.Windows.Forms.Label m_TxtCustomInstall;
		private System.Windows.Forms.Label m_TxtFullInstall;
		private System.Windows.Forms.PictureBox pictureBox1;
	}
}
