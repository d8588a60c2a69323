/*
 * Sets up a resizable tool dialog titled by the caller, with a localized close button and six
 * localized, fixed-width columns; callers add rows to livPageMacroError, and Close or Enter ends
 * it with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using TalteToLanguage;

namespace TalteTo
{
    /// <summary>
    /// Lists the errors of one played page macro: channel, row, column, data, error code and
    /// description of every failed write.
    /// </summary>
    public class PageMakroError : Form
    {
        private System.ComponentModel.IContainer components = null;
        public ListView livPageMacroError;
        private Button btnClose;

        public PageMakroError(string strCaption)
        {
            // Must run first, because btnClose and livPageMacroError are only created in it.
            InitializeComponent();
            ResourceFormatter rfrMessage = ResourceFormatter.CreateInstance();
            this.Text = strCaption;
            btnClose.Text = rfrMessage.getString("close");
            // Keys and widths are parallel: the loop reads intWidths by the same index, so both
            // arrays must keep equal length and matching order.
            string[] strColumns = new string[] { "channel", "row", "column", "sendetdata", "errorcode", "errordescription" };
            int[] intWidths = new int[] { 60, 50, 60, 150, 80, 300 };
            for (int i = 0; i < strColumns.Length; i++)
            {
                livPageMacroError.Columns.Add(rfrMessage.getString(strColumns[i]), intWidths[i], HorizontalAlignment.Left);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.livPageMacroError = new System.Windows.Forms.ListView();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // livPageMacroError
            // 
            this.livPageMacroError.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.livPageMacroError.FullRowSelect = true;
            this.livPageMacroError.GridLines = true;
            this.livPageMacroError.Location = new System.Drawing.Point(10, 12);
            this.livPageMacroError.Name = "livPageMacroError";
            this.livPageMacroError.Size = new System.Drawing.Size(700, 250);
            this.livPageMacroError.TabIndex = 0;
            this.livPageMacroError.UseCompatibleStateImageBehavior = false;
            this.livPageMacroError.View = System.Windows.Forms.View.Details;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(610, 270);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 23);
            this.btnClose.TabIndex = 1;
            // 
            // PageMakroError
            // 
            this.AcceptButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(720, 303);
            this.Controls.Add(this.livPageMacroError);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PageMakroError";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
