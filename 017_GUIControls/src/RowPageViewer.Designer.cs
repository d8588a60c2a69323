namespace GUIControls {
    partial class RowPageViewer {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this._pnlRowPageList = new System.Windows.Forms.Panel();
            this._tctChannel = new System.Windows.Forms.TabControl();
            this.lblCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _pnlRowPageList
            // 
            this._pnlRowPageList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pnlRowPageList.AutoScroll = true;
            this._pnlRowPageList.BackColor = System.Drawing.Color.DarkGray;
            this._pnlRowPageList.Location = new System.Drawing.Point(3, 39);
            this._pnlRowPageList.Name = "_pnlRowPageList";
            this._pnlRowPageList.Size = new System.Drawing.Size(497, 261);
            this._pnlRowPageList.TabIndex = 0;
            // 
            // _tctChannel
            // 
            this._tctChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tctChannel.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this._tctChannel.Location = new System.Drawing.Point(2, 22);
            this._tctChannel.Name = "_tctChannel";
            this._tctChannel.SelectedIndex = 0;
            this._tctChannel.Size = new System.Drawing.Size(497, 20);
            this._tctChannel.TabIndex = 1;
            this._tctChannel.Click += new System.EventHandler(this._tctChannel_Clicked);
            this._tctChannel.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this._tctChannel_DrawItem);
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(3, 2);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(0, 16);
            this.lblCaption.TabIndex = 2;
            // 
            // RowPageViewer
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this._tctChannel);
            this.Controls.Add(this._pnlRowPageList);
            this.Name = "RowPageViewer";
            this.Size = new System.Drawing.Size(500, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel _pnlRowPageList;
        private System.Windows.Forms.TabControl _tctChannel;
        private System.Windows.Forms.Label lblCaption;
    }
}
