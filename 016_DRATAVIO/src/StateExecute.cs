/*
 * Runs the wizard's execution step: on Next, Unspecified or Excution it disables both navigation
 * buttons, uninstalls the existing products marked Remove, installs the available products marked
 * Install, reports each outcome to the log and dialog, and then enters the following state. Remove
 * holds back a product whose upgrade code is listed in the InstallerUpgradeCode setting and
 * uninstalls it after the loop. Install first stores the current directory under the installer
 * registry key, then tries several target directories per product. Exceptions are caught and
 * logged at each level, so one failing product does not stop the rest.
 */
#region Using directives

using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using System.Collections.Generic;

#endregion

namespace DRATAVIO
{
	/// <summary>
	/// The state in which the selected actions are executed.
	/// </summary>
	public class StateExecute : State
	{
		#region Construction, Destruction
		internal StateExecute(DlgBase dialog) : base(dialog) {}

		internal StateExecute(DlgBase dialog, State back, State next) : base(dialog, back, next) {}
		#endregion

		#region Methods
		/// <summary>
		/// Performs the action on the state.
		/// </summary>
		/// <param name="perform">Action to perform.</param>
		/// <param name="parameter">The collection of parameters.</param>
		/// <returns>Null or the new state instance.</returns>
		internal override State Action(State.EnumAction perform, Dictionary<string,string> parameter)
		{
			State state = null;

			try
			{
				state = base.Action(perform, parameter);
				switch (perform)
				{
					case EnumAction.Unspecified:
					case EnumAction.Next:
					case EnumAction.Excution:
						try
						{
							Helper.Log = "\nStarted Execution ...\n";
							Dialog.ShowMessage("\nStarted Execution ...\n");
							// Navigation is blocked while products are removed and installed, and
							// is enabled again only after both finish.
							Dialog.ButtonBackEnabled(false);
							Dialog.ButtonNextEnabled(false);

							Remove();
							Install();

							Helper.Log = "\nFinished Execution ...\n";
							Dialog.ShowMessage("\nFinished Execution ...\n");
							// Keeps the finished message on screen for two seconds before the
							// buttons return and the state changes.
							Thread.Sleep(2000);
							Dialog.ButtonBackEnabled(true);
							Dialog.ButtonNextEnabled(true);

							// The result of entering the next state becomes this method's return
							// value; if anything above throws, the base result is returned
							// instead.
							state = Next.Enter(Logic.ActualState);
						}
						catch (Exception exc)
						{
							Helper.Log = exc.ToString();
						}
						break;
				}
			}
			catch (Exception exc)
			{
				Helper.Log = exc.ToString();
			}
			return state;
		}
		#endregion

		#region Internals
		/// <summary>
		/// Removes the products that are no longer needed.
		/// </summary>
		private void Remove()
		{
			try
			{
				if (null != Logic.Existing)
				{
					Installation remove_last = null;

		            // remove components dependend upon
					foreach (KeyValuePair<string,Installation> kvp in Logic.Existing)
					{
						if (Installation.EnumAction.Remove == kvp.Value.Action)
						{
							try
							{
								// The matching product is not uninstalled here but kept in
								// remove_last; a later match replaces it.
								if (Helper.Cfg.SettingContains("InstallerUpgradeCode", kvp.Value.UpgradeCode))
								{
									remove_last = kvp.Value;
								}
								else
								{
									Uninstall(kvp.Value);
								}
							}
							catch (Exception exc)
							{
								Helper.Log = exc.ToString();
							}
						}
					}

					if (null != remove_last)
					{
						Uninstall(remove_last);
					}
				}
			}
			catch (Exception exc)
			{
				Helper.Log = exc.ToString();
			}
		}

		private Installation.EnumState Uninstall(Installation setup)
		{
			Installation.EnumState state = Installation.EnumState.Installed;
			try
			{
				bool failed = true;

				Helper.Log = "\nRemoving " + setup.Title + " ( " + setup.ProductName + " )";
	            if ((Logic.Available != null) && (Logic.Available.ContainsKey(setup.UpgradeCode)))
	            {
	                // The removed version is copied onto the matching entry in Logic.Available,
	                // keyed by the same upgrade code.
	                Logic.Available[setup.UpgradeCode].RemovedVersion = setup.Version;
	            }

				if (MsiSetup.Remove(setup.ProductCode))
				{
					MsiSetup.ForgetInstallation(setup, Helper.Cfg.GetParameter("InstallerRegistryPath"));
					setup.State = Installation.EnumState.Removed;
				}

		        // Success is read from setup.State, which is set to Removed only when
		        // MsiSetup.Remove returned true.
		        failed = (Installation.EnumState.Removed != setup.State);
				try
				{
	                if (failed)
	                {
	                    Helper.Log = "Removing " + setup.Title + " ( " + setup.ProductName + " ) failed!";
	                    Dialog.ShowMessage(" ! failed removing " + setup.Title + " - " + setup.ProductName);
	                }
	                else
	                {
	                    Helper.Log = "Done removing " + setup.Title + " ( " + setup.ProductName + " )";
	                    Dialog.ShowMessage(" * removed " + setup.Title + " - " + setup.ProductName);
	                }
				}
				catch (Exception exc)
				{
					Helper.Log = exc.ToString();
				}
			}
			catch (Exception exc)
			{
				Helper.Log = exc.ToString();
			}
			return state;
		}

		/// <summary>
		/// Installs the additional products.
		/// </summary>
		private void Install()
		{
			try
			{
				string InstallerKey = null;
				RegistryKey key = null;
				try
				{
					InstallerKey = Helper.Cfg.GetParameter("InstallerRegistryPath");
					// Opens the installer key under HKEY_LOCAL_MACHINE, creating it if it is
					// missing; the empty catch ignores registry failures, so installation still
					// goes ahead with the configured path.
					key = Helper.OpenKey(Registry.LocalMachine, InstallerKey);
					if (null == key)
					{
						key = Helper.CreateKey(Registry.LocalMachine, InstallerKey);
					}

					if (null != key)
					{
						Helper.SetRegistryValue(key, "CurrentDirectory", Directory.GetCurrentDirectory());
					}
				}
				catch ( Exception )
				{
				}
	            finally
	            {
		        	if (null != key)
		        	{
		        		// The finally block closes the key whether or not writing the value
		        		// succeeded.
		        		key.Close();
		        	}
	            }

	            if (null != Logic.Available)
	            {
					foreach (KeyValuePair<string,Installation> kvp in Logic.Available)
					{
						if (Installation.EnumAction.Install == kvp.Value.Action)
						{
							Install(kvp.Value, InstallerKey);
						}
					}
	            }
			}
			catch (Exception exc)
			{
				Helper.Log = exc.ToString();
			}
		}

		private void Install(Installation setup, string sInstallerKey)
		{
			try
			{
				bool failed = true;

				Helper.Log = "\nInstalling " + setup.Title + " ( " + setup.ProductName + " )";
				if (Installation.EnumAction.Install == setup.Action)
				{
					try
					{
						string sLocation = null;
						int i = 0;
						// Each pass picks a base directory by i: 0 is the product's TargetDir, 1
						// is the INSTALLDIR setting for its upgrade code, and 2 is the global
						// INSTALLDIR. The loop stops after a successful install or once i reaches
						// 3, so it makes at most three attempts.
						do
						{
							switch (i++)
							{
								case 0:
									sLocation = setup.TargetDir;
									break;
								case 1:
									sLocation = Helper.Cfg.GetParameter(setup.UpgradeCode, "INSTALLDIR");
									break;
								case 2:
									sLocation = Helper.Cfg.GetParameter("INSTALLDIR");
									break;
								default:
									sLocation = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
									break;
							}

							// An empty or missing location leaves TargetDir and Parameter as they
							// were, and the install is still attempted.
							if (null != sLocation && 0 < sLocation.Length)
							{
								// Quotes become spaces and the ends are trimmed, so a quoted
								// "C:\Apps" with Title Viewer becomes C:\Apps\Viewer and Parameter
								// becomes TARGETDIR="C:\Apps\Viewer".
								sLocation = sLocation.Replace('"', ' ');
								sLocation = sLocation.TrimStart();
								sLocation = sLocation.TrimEnd();
								if (string.Empty == setup.Title)
								{
									sLocation += Path.DirectorySeparatorChar.ToString() + setup.ProductName;
								}
								else
								{
									sLocation += Path.DirectorySeparatorChar.ToString() + setup.Title;
								}
								setup.TargetDir = sLocation;
								setup.Parameter = "TARGETDIR=\"" + sLocation + '"';
							} // if
							failed = !MsiSetup.Install(setup, sInstallerKey);
						} while (failed && (i < 3));

					}
					catch (Exception exc)
					{
						Helper.Log = exc.ToString();
					}
		        	// The final verdict comes from asking MsiSetup whether the upgrade code is
		        	// installed and checking that the answer is a GUID, not from the return value
		        	// of the last attempt.
		        	failed = !Helper.IsGUID(MsiSetup.IsInstalled(setup.UpgradeCode));

		        	try
		        	{
			        	if (failed)
			        	{
							Helper.Log = "Installing " + setup.Title + " failed!";
							Dialog.ShowMessage(" ! failed installing " + setup.Title + " - " + setup.ProductName);
			        	}
			        	else
			        	{
							Helper.Log = "Done installing " + setup.Title + " - " + setup.ProductName;
							Dialog.ShowMessage(" * installed " + setup.Title + " - " + setup.ProductName);
							// The state is set to Installed only on this success path; a failed
							// install leaves it unchanged.
							setup.State = Installation.EnumState.Installed;
			        	}
		          	}
		          	catch (Exception exc)
		          	{
		          		Helper.Log = exc.ToString();
		          	}
		        }
			}
			catch (Exception exc)
			{
				Helper.Log = exc.ToString();
			}
		}
		#endregion
	}
}
