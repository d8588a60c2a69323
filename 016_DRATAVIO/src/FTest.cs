/*
 * Defines a plain form holding one read-only multiline text box that fills the window and resizes
 * with it; no code in this file puts text into it.
 */
using System.Windows.Forms;

namespace DRATAVIO
{
    /// <summary>
    /// Test form with a debug text box
    /// </summary>
    public class FTest : Form
    {
        #region Ctor
        /// <summary>
        /// Ctor
        /// </summary>
        public FTest()
        {
            // Only builds the controls; the title comes from the designer and no localization is
            // applied.
            InitializeComponent();
        }
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Anchored on all four sides, so it keeps its 12-pixel margin when the form is resized.
        /// </summary>
        private System.Windows.Forms.TextBox m_TBxDebug;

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
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.m_TBxDebug = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_TBxDebug
            // 
            this.m_TBxDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TBxDebug.Location = new System.Drawing.Point(12, 12);
            this.m_TBxDebug.Multiline = true;
            this.m_TBxDebug.Name = "m_TBxDebug";
            this.m_TBxDebug.ReadOnly = true;
            this.m_TBxDebug.Size = new System.Drawing.Size(768, 549);
            this.m_TBxDebug.TabIndex = 0;
            // 
            // FTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.m_TBxDebug);
            this.Name = "FTest";
            this.Text = "Dradatia Installation Manager - Testseite";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    } // class FTest 
} // namespace DRATAVIO
