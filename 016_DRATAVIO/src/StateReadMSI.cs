/*
 * Implements the wizard state that finds out what can be installed and what already is, then moves
 * on. On Unspecified or Next it rebuilds Logic.Available from the SOURCE entries of the
 * configuration, reading each MSI file's attributes. It then rebuilds Logic.Existing from the
 * installer keys under HKEY_LOCAL_MACHINE. Finally it corrects the SetupMode setting to fit what
 * was found and enters the next state. Errors are logged and swallowed at each level, so a bad
 * entry only drops that entry.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Windows.Forms;
using Parameter = DRATAVIO.Configuration.Parameter;
using Microsoft.Win32;



namespace DRATAVIO
{
	public class StateReadMSI : State
	{
		#region --- properties -----------------------------------------------------------

		#endregion --- properties ---

		#region --- constructors ----------------------------------------------------

		internal StateReadMSI(DlgBase dialog)
			: base(dialog)
		{
		}

		internal StateReadMSI(DlgBase dialog, State back, State next)
			: base(dialog, back, next)
		{
		}

		#endregion --- constructors ---

		#region --- methodes --------------------------------------------------------

		#region enter state

		/// <summary>
		/// Returns the result of base.Action unless reading succeeds, in which case it returns what
		/// Next.Enter yields. Any other action only goes through the base.
		/// </summary>
		internal override State Action(State.EnumAction perform, Dictionary<string, string> parameter)
		{
			State state = null;

			try
			{
				state = base.Action(perform, parameter);

				switch (perform)
				{
					case State.EnumAction.Unspecified:
					case State.EnumAction.Next:
						// Files must be read before the registry, because ReadRegistryEntries
						// gives a registry entry that has no Visibility value the visibility of
						// the matching Logic.Available entry.
						try
						{
							// do the job
							ReadInstallationFiles();
							ReadRegistryEntries();

							// These two checks run in this order, so AutoInstall with no available
							// and no existing setups ends as Unknown.
							if (Helper.Cfg.SettingContains("SetupMode", "AutoInstall") && 0 == Logic.Available.Count)
							{
								Helper.Cfg.SetParameter("SetupMode", "Uninstall");
							}
							if (Helper.Cfg.SettingContains("SetupMode", "Uninstall") && 0 == Logic.Existing.Count)
							{
								Helper.Cfg.SetParameter("SetupMode", "Unknown");
							}

							// Skipped when reading throws, which leaves the base result as the
							// returned state.
							state = Next.Enter(Logic.ActualState);
						}
						catch (Exception ex)
						{
							Helper.Log = ex.ToString();
						}
						break;

					default: break;
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
			return state;
		}

		#endregion enter state

		#region private methodes

		private void ReadInstallationFiles()
		{
			try
			{
				// Rebuilt from scratch each time the state is entered, so no setups from an
				// earlier pass remain.
				Logic.Available.Clear();

				Helper.Log = "\nGet information from MSI source files.";
				List<Parameter> setups = Helper.Cfg.GetParameters("SOURCE", false, false, true, false);
				String sourceDir = Helper.Cfg.GetParameter("SOURCEDIR");

				Helper.Log = "  Current Directory: " + Directory.GetCurrentDirectory();
				Helper.Log = "  Found " + (null == setups || 0 == setups.Count ? 0 : setups.Count).ToString()
								+ " setups - now reading attributes.";

				foreach (Parameter setup in setups)
				{
					try
					{
						// The file is looked for first as given, then in SOURCEDIR.
						if (null != setup.Tag && null != setup.Value
								&& (File.Exists(setup.Value) || (null != sourceDir && File.Exists(Path.Combine(sourceDir, setup.Value)))))
						{
							Installation installation = new Installation(setup.Tag);

							installation.Title = setup.Section;
							// Uses the same priority as the check above: the path as given if that
							// file exists, otherwise the path under SOURCEDIR.
							installation.FileName = File.Exists(setup.Value) ? Path.GetFullPath(setup.Value) : Path.GetFullPath(Path.Combine(sourceDir, setup.Value));

							installation.State = Installation.EnumState.Available;
							// get setup attributes
							string productName = null;
							string productVersion = null;
							string manufacturer = null;
							string productCode = null;
							string upgradeCode = null;

							// If the MSI attributes can't be read, ProductName, Version,
							// Manufacturer and ProductCode keep their defaults.
							if (MsiSetup.GetSetupInfo(installation.FileName, out productName, out productVersion, out manufacturer, out productCode, out upgradeCode))
							{
								installation.ProductName = productName;
								installation.Version = productVersion;
								installation.Manufacturer = manufacturer;
								installation.ProductCode = productCode;
							}

							// A setup gets its further settings and is added to Logic.Available
							// only when the MSI file's upgrade code matches the installation's
							// UpgradeCode. On a mismatch it is marked Error and only logged.
							if (installation.UpgradeCode == upgradeCode)
							{
								installation.DependsOn = Helper.Cfg.GetParameter(setup.Section, setup.Tag, "DEPENDS_ON");
								installation.Parameter = Helper.Cfg.GetParameter(setup.Section, setup.Tag, "PARAMETER");
								installation.Action = Helper.Cfg.SettingContains(setup.Section, setup.Tag, "STATE", "SELECTED") ? Installation.EnumAction.Selected : Installation.EnumAction.NotSelected;
								installation.Visible = !Helper.Cfg.SettingContains(setup.Section, setup.Tag, "VISIBILITY", "HIDDEN");
								installation.HideUninstall = Helper.Cfg.SettingContains(setup.Section, setup.Tag, "HIDE_UNINSTALL", "Yes");
								installation.TargetDir = Helper.Cfg.GetParameter(setup.Section, setup.Tag, "TARGETDIR");

								installation.Installed = (null != MsiSetup.IsInstalled(installation.UpgradeCode));

								Installation installedVersion = Installation.GetInstallation(installation.UpgradeCode, Helper.Cfg.GetParameter("InstallerRegistryPath"));

								// Unless the installed version compares lower than this one, the
								// setup is marked Equal. This replaces the Selected or NotSelected
								// choice taken from the configuration.
								if (!(installedVersion < installation))
								{
									installation.Action = Installation.EnumAction.Equal;
								}

								Logic.CheckPrerequisites(installation);

								// Keyed by UpgradeCode, the same key ReadRegistryEntries uses to
								// look up visibility.
								Logic.Available.Add(installation.UpgradeCode, installation);
							}
							else
							{
								Helper.Log = "\nError in configuration - UpgradeCode mismatch";
								Helper.Log = "\tCode in setup file is " + upgradeCode;
								installation.State = Installation.EnumState.Error;
							}

							Helper.Log = "\nSetup information";
							installation.Log();
						}
						else
						{
							Helper.Log = "\nCould not find source file!";
							Helper.Log = "\tSourceDir = " + sourceDir;
							Helper.Log = "\tTag       = " + setup.Tag;
							Helper.Log = "\tValue     = " + setup.Value;
							if (null == setup)
							{
								Helper.Log = "\tParameters missing...";
							}
						}
					}
					catch (Exception ex)
					{
						// Caught for each setup, so a failing entry does not stop the loop over
						// the rest.
						Helper.Log = ex.ToString();
					}
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
		}

		private void ReadRegistryEntries()
		{
			try
			{
				// Rebuilt each time the state is entered, like Logic.Available.
				Logic.Existing.Clear();

				string installerPath = Helper.Cfg.GetParameter("InstallerRegistryPath");
				string[] regKeyList = Helper.GetSubKeyNames(Registry.LocalMachine, installerPath);
				string visibility = null;

				foreach (string regKey in regKeyList)
				{
					RegistryKey key = null;

					try
					{
						// Each subkey under InstallerRegistryPath is read as one installation,
						// identified by its UpgradeCode value.
						key = Helper.OpenKey(Registry.LocalMachine, installerPath + "\\" + regKey);
						string upgradeCode = Helper.GetRegistryValue(key, "UpgradeCode");
						Installation installation = new Installation(upgradeCode);

						Installation.ReadRegistry(key, ref installation);

						visibility = Helper.GetRegistryValue(key, "Visibility");

						// A non-empty Visibility value in the registry wins and means visible if
						// it contains True. Otherwise the visibility comes from the matching
						// available setup, and a component found in neither place is visible.
						if (null != visibility && 0 < visibility.Length)
						{
							installation.Visible = visibility.Contains("True");
						}
						else
						{
							if (Logic.Available.ContainsKey(installation.UpgradeCode))
							{
								installation.Visible = Logic.Available[installation.UpgradeCode].Visible;
							}
							else
							{
								installation.Visible = true;
							}
						}

						// Only entries whose Installed flag is set after ReadRegistry go into
						// Logic.Existing. The others are marked Error and logged.
						if (installation.Installed)
						{
							Logic.Existing.Add(installation.UpgradeCode, installation);
						}
						else
						{
							Helper.Log = "\nError in registry - component is not installed";
							installation.State = Installation.EnumState.Error;
						}

						Helper.Log = "\nSetup information";
						installation.Log();
					}
					catch (Exception ex)
					{
						Helper.Log = ex.ToString();
					}
					finally
					{
						// Closed in finally so the key is released even when reading it throws.
						if (null != key)
						{
							key.Close();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
		}

		#endregion private methodes

		#endregion --- methodes ---

	}
}
