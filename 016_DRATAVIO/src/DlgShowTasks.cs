/*
 * Wizard page that shows a read-only, growing text report and forwards its Back, Next and Exit
 * clicks to Logic.ActualState as actions. A state drives it through the DlgBase overrides: it
 * clears the buffer, appends lines with ShowMessage and enables or disables the Back and Next
 * buttons. The dialog itself keeps only the accumulated text and the labels fetched by LocalizeUI.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DRATAVIO
{
	//----------------------------------------------------------------------------
	public partial class DlgShowTasks : DlgBase
	{
		//---------------------------------------------------------------------------
		public DlgShowTasks()
		{
			InitializeComponent();
		}
		//---------------------------------------------------------------------------
		public override void LocalizeUI()
		{
			try {
				// T returns the texts in the order of the keys, so index 0 is the title and 1 to 3
				// are Back, Next and Exit; a null result leaves the designer's placeholder labels
				// in place.
				string[] buffer = T( "Txt_DlgStartTitle", "Txt_BtnBack", "Txt_BtnNext", "Txt_BtnExit" );

				if( null != buffer ) {
					Text = buffer[ 0 ];
					m_BtnBack.Text = buffer[ 1 ];
					m_BtnNext.Text = buffer[ 2 ];
					m_BtnExit.Text = buffer[ 3 ];
				}
			}
			catch( Exception ex ) {
				Helper.Log = ex.ToString();
				// Failures are shown to the user as well as logged.
				MessageBox.Show( ex.ToString(), "DlgShowTasks - LocalizeUI",
								 MessageBoxButtons.OK, MessageBoxIcon.Hand );
			}
		}
		//---------------------------------------------------------------------------
		public override void UpdateUI()
		{ }
		//---------------------------------------------------------------------------
		private string m_ShowMessage = "";
		public override void ShowMessage( string text )
		{
			// Every call appends one line and rewrites the whole box from the buffer, so calls
			// with a and then b leave "a\nb\n" in the box.
			m_ShowMessage = m_ShowMessage + text + "\n";
			m_RTBxStart.Text = m_ShowMessage;
		}
		//---------------------------------------------------------------------------
		public override void ButtonBackEnabled( bool enable )
		{
			m_BtnBack.Enabled = enable;
		}
		//---------------------------------------------------------------------------
		public override void ClearMessageBuffer()
		{
			try {
				// Both the buffer and the box are reset; clearing only the box would bring the old
				// text back with the next ShowMessage.
				m_ShowMessage = "";
				m_RTBxStart.Clear();
			}
			catch( Exception ex ) { Helper.Log = ex.ToString(); }
		}
		//---------------------------------------------------------------------------
		public override void ButtonNextEnabled( bool enable )
		{
			m_BtnNext.Enabled = enable;
		}
		//---------------------------------------------------------------------------
		//	Button events
		//---------------------------------------------------------------------------
		#region Button events
		//---------------------------------------------------------------------------
		private void m_BtnExit_Click( object sender, EventArgs e )
		{
			try {
				// Also reached by Escape, since this button is the form's CancelButton.
				Logic.ActualState.Action( State.EnumAction.Exit, null );
			}
			catch( Exception ex ) { Helper.Log = ex.ToString(); }
		}
		//---------------------------------------------------------------------------
		private void m_BtnNext_Click( object sender, EventArgs e )
		{
			try {
				// Exit stays disabled while the Excution action runs and is enabled again when it
				// returns.
				m_BtnExit.Enabled = false;
				Logic.ActualState.Action( State.EnumAction.Excution, null );
				m_BtnExit.Enabled = true;
			}
			catch( Exception ex ) { Helper.Log = ex.ToString(); }
		}
		//---------------------------------------------------------------------------
		private void m_BtnBack_Click( object sender, EventArgs e )
		{
			try {
				Logic.ActualState.Action( State.EnumAction.Back, null );
			}
			catch( Exception ex ) { Helper.Log = ex.ToString(); }
		}
		//---------------------------------------------------------------------------
		#endregion
		//---------------------------------------------------------------------------
		//-------------------------------End of File---------------------------------
	}
}
