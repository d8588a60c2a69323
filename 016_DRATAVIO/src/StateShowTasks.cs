/*
 * Wizard state that turns the user's package choices into a final plan and shows it before
 * anything runs. Entering it rewrites the Action of packages in Logic.Available and
 * Logic.Existing, marks installed copies of packages about to be installed for removal, passes
 * every available package to Logic.CheckDependencies, and fills the dialog with the settings and
 * the planned removals and installs. Excution hands over to the following state; other actions are
 * left to the base class.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRATAVIO
{
	//----------------------------------------------------------------------------
	public class StateShowTasks : State
	{
		//---------------------------------------------------------------------------
		internal StateShowTasks( DlgBase dialog ) : base( dialog ) { }
		internal StateShowTasks( DlgBase dialog, State back, State next ) : base( dialog, back, next ) { }
		//---------------------------------------------------------------------------
		internal override State Enter( State predecessor, EnumAction perform )
		{
			State newState = null;

			try {
				// The base Enter is called with Unspecified rather than the passed action, and its
				// result is what this method returns.
				newState = base.Enter( predecessor, EnumAction.Unspecified );

				// The order matters: RemoveOnUpdate only looks at packages already marked Install,
				// which SetActions produces, and the dependency check and the report then run on
				// the settled actions.
				SetActions();

				RemoveOnUpdate();

				CheckDependencies();

				ShowTasks();
			}
			catch( Exception ex ) { Helper.Log = ex.ToString(); }

			return newState;
		}
		//---------------------------------------------------------------------------
		internal override State Action( EnumAction perform, Dictionary<string, string> parameter )
		{
			State actionState = null;

			try {
				// Back, Exit and any other action keep the base result; only Excution replaces it
				// with the next state's Enter.
				actionState = base.Action( perform, parameter );

				switch( perform ) {
					case EnumAction.Excution: // starting next state
						actionState = Next.Enter( this );
						break;
				}
			}
			catch( Exception ex ) { Helper.Log = ex.ToString(); }

			return actionState;
		}
		//---------------------------------------------------------------------------
		// The choices become the plan: a package selected for the full install or ticked on the
		// components page is installed, a ticked installed component is removed.
		internal void SetActions()
		{
			try {
				foreach( Installation available in Logic.Available.Values ) {
					// Selected packages become Install only when the SetupMode setting contains
					// AutoInstall, while CustomInstall becomes Install in every mode.
					if( Installation.EnumAction.CustomInstall == available.Action ||
						( Installation.EnumAction.Selected == available.Action && Helper.Cfg.SettingContains( "SetupMode", "AutoInstall" ) ) )
						available.Action = Installation.EnumAction.Install;
				}
				foreach( Installation existing in Logic.Existing.Values ) {
					if( Installation.EnumAction.Uninstall == existing.Action )
						existing.Action = Installation.EnumAction.Remove;
				}
			}
			catch( Exception ex ) { Helper.Log = ex.ToString(); }
		}
		//---------------------------------------------------------------------------
		internal void RemoveOnUpdate()
		{
			try {
				if( Logic.Existing != null && Logic.Available != null ) {
					foreach( KeyValuePair<string, Installation> available in Logic.Available ) {
						// A package is matched to its installed copy by the shared dictionary key,
						// so key X marked Install in Available and also present in Existing leaves
						// the existing X marked Remove.
						if( Installation.EnumAction.Install == available.Value.Action ) { // has update
							try {
								if( Logic.Existing.ContainsKey( available.Key ) ) {
									Logic.Existing[ available.Key ].Action = Installation.EnumAction.Remove; // remove old version
								}
							}
							catch( Exception ex ) {
								// If reaching the installed entry throws, the available package is
								// set to Update instead of Install, so it no longer appears as an
								// install in the report.
								Helper.Log = ex.ToString();
								available.Value.Action = Installation.EnumAction.Update; // go back to updating
							}
						}
					}
				}
			}
			catch( Exception ex ) { Helper.Log = ex.ToString(); }
		}
		//---------------------------------------------------------------------------
		internal void CheckDependencies()
		{
			try {
				if( Logic.Available != null ) {
					foreach( KeyValuePair<string, Installation> available in Logic.Available ) {
						Logic.CheckDependencies( available.Value );
					}
				}
			}
			catch( Exception ex ) { Helper.Log = ex.ToString(); }
		}
		//---------------------------------------------------------------------------
		internal void ShowTasks()
		{
			try {
				Dialog.ClearMessageBuffer();

				Dialog.ShowMessage( "Source Directory : " + Helper.Cfg.GetParameter( "SOURCEDIR" ) );
				Dialog.ShowMessage( "Target Directory : " + Helper.Cfg.GetParameter( "INSTALLDIR" ) );
				Dialog.ShowMessage( "Setup Mode       : " + Helper.Cfg.GetParameter( "SetupMode" ) );
				Dialog.ShowMessage( "LogFile          : " + Helper.Cfg.GetParameter( "LogFile" ) );
				foreach( String strFileName in Helper.Cfg.FileNames ) Dialog.ShowMessage( "Configuration    : " + strFileName );
				if( Helper.Simulation ) Dialog.ShowMessage( "Simulation       : YES (no changes on HD)" );

				// ShowMessage adds its own newline, so this leaves two empty lines between the
				// settings and the task list.
				Dialog.ShowMessage( "\n" );

				if( Logic.Existing != null ) {
					Helper.Log = "\nAction for existing(installed) packages:";
					// Every package and its action go to the log, but the dialog lists only
					// existing packages marked Remove and available ones marked Install.
					foreach( KeyValuePair<string, Installation> existing in Logic.Existing ) {
						Helper.Log = "  " + existing.Value.Action + "\t" +
									 existing.Value.ProductName + ", Version " + existing.Value.Version;

						if( Installation.EnumAction.Remove == existing.Value.Action )
							Dialog.ShowMessage( "  remove " + existing.Value.ProductName + ", Version " + existing.Value.Version );
					}
				}
				if( Logic.Available != null ) {
					Helper.Log = "\nAction for available(new) packages:";
					foreach( KeyValuePair<string, Installation> available in Logic.Available ) {
						Helper.Log = "  " + available.Value.Action + "\t" +
									 available.Value.ProductName + ", Version " + available.Value.Version +
									 "\n\tTargetDir = " + available.Value.TargetDir;

						if( Installation.EnumAction.Install == available.Value.Action )
							Dialog.ShowMessage( " install " + available.Value.ProductName + ", Version " + available.Value.Version );
					}
				}
			}
			catch( Exception ex ) { Helper.Log = ex.ToString(); }
		}
		//---------------------------------------------------------------------------
	}
}
