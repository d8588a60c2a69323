/*
 * Handles the checked-state changes of a group of radio buttons on the plugin control and releases
 * the control's components on disposal. Each of the ten handlers forwards its change to the write
 * handler m_BtnWrite_Click, passing its own radio button as sender. All of them share the flag
 * ReqUD2_RadioButtonAction: while the flag is false, one change is ignored and the flag is set
 * again, so writes resume with the next change.
 */
using System;
using System.Windows.Forms;
using PluginInterface;

namespace VelnefenMB
{
    public partial class ControlVelnefenMB : PluginControl
    {
      private void m_RBnRQUD2AnyVIF_CheckedChanged(object sender, EventArgs e)
      {
        // CheckedChanged fires for the button that becomes unchecked as well as for the one that
        // becomes checked, so one selection change can reach m_BtnWrite_Click twice. The EventArgs
        // passed on is null.
        if( ReqUD2_RadioButtonAction ) 
          m_BtnWrite_Click( m_RBnRQUD2AnyVIF, null );
        else
          ReqUD2_RadioButtonAction = true;
      }

      /// <summary>
      /// Follows the same skip-once pattern as the handler above, sending m_RBnRQUD2Stichtag1.
      /// </summary>
      private void m_RBnRQUD2Stichtag1_CheckedChanged(object sender, EventArgs e)
      {
        if( ReqUD2_RadioButtonAction ) 
          m_BtnWrite_Click( m_RBnRQUD2Stichtag1, null );
        else
          ReqUD2_RadioButtonAction = true;
      }

      private void m_RBnRQUD2Stichtag2_CheckedChanged(object sender, EventArgs e)
      {
        if( ReqUD2_RadioButtonAction ) 
          m_BtnWrite_Click( m_RBnRQUD2Stichtag2, null );
        else
          ReqUD2_RadioButtonAction = true;
      }
      private void m_RBnRQUD2Logger1_CheckedChanged(object sender, EventArgs e)
      {
        if( ReqUD2_RadioButtonAction ) 
          m_BtnWrite_Click( m_RBnRQUD2Logger1, null );
        else
          ReqUD2_RadioButtonAction = true;
      }
      private void m_RBnRQUD2Logger2_CheckedChanged(object sender, EventArgs e)
      {
        if( ReqUD2_RadioButtonAction ) 
          m_BtnWrite_Click( m_RBnRQUD2Logger2, null );
        else
          ReqUD2_RadioButtonAction = true;
      }
      private void m_RBnRQUD2Textfeld_CheckedChanged(object sender, EventArgs e)
      {
        if( ReqUD2_RadioButtonAction ) 
          m_BtnWrite_Click( m_RBnRQUD2Textfeld, null );
        else
          ReqUD2_RadioButtonAction = true;
      }
      private void m_RBnRQUD2Impulswerte_CheckedChanged(object sender, EventArgs e)
      {
        if( ReqUD2_RadioButtonAction ) 
          m_BtnWrite_Click( m_RBnRQUD2Impulswerte, null );
        else
          ReqUD2_RadioButtonAction = true;
      }
      private void m_RBnRQUD2FabNr_CheckedChanged(object sender, EventArgs e)
      {
        if( ReqUD2_RadioButtonAction ) 
          m_BtnWrite_Click( m_RBnRQUD2FabNr, null );
        else
          ReqUD2_RadioButtonAction = true;
      }
      private void m_RBnRQUD2Alarm_CheckedChanged(object sender, EventArgs e)
      {
        if( ReqUD2_RadioButtonAction ) 
          m_BtnWrite_Click( m_RBnRQUD2Alarm, null );
        else
          ReqUD2_RadioButtonAction = true;
      }
      /// <summary>
      /// The last handler of the group follows the same pattern.
      /// </summary>
      private void m_RBnRQUD2HiRes_CheckedChanged(object sender, EventArgs e)
      {
        if( ReqUD2_RadioButtonAction ) 
          m_BtnWrite_Click( m_RBnRQUD2HiRes, null );
        else
          ReqUD2_RadioButtonAction = true;
      }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, the call comes from finalization, and managed objects are
            // left untouched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base disposal runs in both cases.
            base.Dispose(disposing);
        }
    }
}
