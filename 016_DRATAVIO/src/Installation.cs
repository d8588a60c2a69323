using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace DRATAVIO
{
	/// <summary>
	/// One product: either a package read from the configuration (Logic.Available) or an installed
	/// component found in the registry of the installation manager (Logic.Existing).
	/// </summary>
	public class Installation
	{
		public enum EnumState
		{
			  Available
			, Installed
			, NotInstalled
			, Removed
			, Error
		};

		public enum EnumAction
		{
			  Unknown
			, Selected
			, NotSelected
			, Equal
			, Install
			, Update
			, Remove
			, Dont
			, IgnoreDependencies
			, SelfManaged
			, CustomInstall
			, Uninstall
		};

		#region properties

		private string m_UpgradeCode = null;
		public string UpgradeCode { get { return m_UpgradeCode; } set { m_UpgradeCode = value; } }

		private string m_ProductCode = null;
		public string ProductCode { get { return m_ProductCode; } set { m_ProductCode = value; } }

		private string m_ProductName = null;
		public string ProductName { get { return m_ProductName; } set { m_ProductName = value; } }

		private string m_Version = null;
		public string Version { get { return m_Version; } set { m_Version = value; } }

		private string m_Manufacturer = null;
		public string Manufacturer { get { return m_Manufacturer; } set { m_Manufacturer = value; } }

		private string m_Title = null;
		public string Title { get { return m_Title; } set { m_Title = value; } }

		private string m_FileName = null;
		public string FileName { get { return m_FileName; } set { m_FileName = value; } }

		private string m_DependsOn = null;
		public string DependsOn { get { return m_DependsOn; } set { m_DependsOn = value; } }

		private string m_Parameter = null;
		public string Parameter { get { return m_Parameter; } set { m_Parameter = value; } }

		private string m_TargetDir = null;
		public string TargetDir { get { return m_TargetDir; } set { m_TargetDir = value; } }

		private string m_RemovedVersion = null;
		public string RemovedVersion { get { return m_RemovedVersion; } set { m_RemovedVersion = value; } }

		private EnumState m_State = EnumState.NotInstalled;
		public EnumState State { get { return m_State; } set { m_State = value; } }

		private EnumAction m_Action = EnumAction.Unknown;
		public EnumAction Action { get { return m_Action; } set { m_Action = value; } }

		private bool m_Visible = true;
		public bool Visible { get { return m_Visible; } set { m_Visible = value; } }

		private bool m_HideUninstall = false;
		public bool HideUninstall { get { return m_HideUninstall; } set { m_HideUninstall = value; } }

		private bool m_Installed = false;
		public bool Installed { get { return m_Installed; } set { m_Installed = value; } }

		private Dictionary<string, EnumState> m_Dependencies = new Dictionary<string, EnumState>();
		public Dictionary<string, EnumState> Dependencies { get { return m_Dependencies; } }

		#endregion properties

		public Installation(string upgradeCode)
		{
			UpgradeCode = upgradeCode;
		}

		#region methods

		public void Log()
		{
			Helper.Log = "  Title        : " + Title;
			Helper.Log = "  ProductName  : " + ProductName;
			Helper.Log = "  Version      : " + Version;
			Helper.Log = "  Manufacturer : " + Manufacturer;
			Helper.Log = "  UpgradeCode  : " + UpgradeCode;
			Helper.Log = "  ProductCode  : " + ProductCode;
			Helper.Log = "  FileName     : " + FileName;
			Helper.Log = "  TargetDir    : " + TargetDir;
			Helper.Log = "  DependsOn    : " + DependsOn;
			Helper.Log = "  State        : " + State.ToString();
			Helper.Log = "  Action       : " + Action.ToString();
			Helper.Log = "  Installed    : " + Installed.ToString();
			Helper.Log = "  Visible      : " + Visible.ToString();
		}

		/// <summary>
		/// A tick on the components page: a package becomes CustomInstall (untick: NotSelected), an
		/// installed component becomes Uninstall (untick: Dont).
		/// </summary>
		public void Switch(bool bSwitchOn)
		{
			if (EnumState.Available == State)
			{
				Action = bSwitchOn ? EnumAction.CustomInstall : EnumAction.NotSelected;
			}
			else
			{
				Action = bSwitchOn ? EnumAction.Uninstall : EnumAction.Dont;
			}
			Helper.Log = "Switch " + ProductName + " -> " + Action.ToString();
		}

		/// <summary>
		/// The installed component with this upgrade code as recorded under HKLM\regPath, or null.
		/// </summary>
		public static Installation GetInstallation(string upgradeCode, string regPath)
		{
			Installation result = null;
			foreach (string sub in Helper.GetSubKeyNames(Registry.LocalMachine, regPath))
			{
				RegistryKey key = Helper.OpenKey(Registry.LocalMachine, regPath + "\\" + sub);
				if (null != key)
				{
					try
					{
						if (upgradeCode == Helper.GetRegistryValue(key, "UpgradeCode"))
						{
							result = new Installation(upgradeCode);
							ReadRegistry(key, ref result);
							break;
						}
					}
					finally
					{
						key.Close();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Fills the installation from its key; Installed tells whether the Windows Installer still
		/// knows a product with its upgrade code.
		/// </summary>
		public static void ReadRegistry(RegistryKey key, ref Installation installation)
		{
			installation.ProductCode = Helper.GetRegistryValue(key, "ProductCode");
			installation.ProductName = Helper.GetRegistryValue(key, "ProductName");
			installation.Version = Helper.GetRegistryValue(key, "Version");
			installation.Manufacturer = Helper.GetRegistryValue(key, "Manufacturer");
			installation.Title = Helper.GetRegistryValue(key, "Title");
			installation.TargetDir = Helper.GetRegistryValue(key, "TargetDir");
			installation.FileName = Helper.GetRegistryValue(key, "FileName");
			installation.DependsOn = Helper.GetRegistryValue(key, "DependsOn");
			installation.HideUninstall = "True" == Helper.GetRegistryValue(key, "HideUninstall");
			installation.Installed = Helper.IsGUID(MsiSetup.IsInstalled(installation.UpgradeCode));
			installation.State = installation.Installed ? EnumState.Installed : EnumState.NotInstalled;
		}

		#endregion methods

		#region operators

		/// <summary>
		/// Compares the versions; null counts as older than any installation.
		/// </summary>
		public static bool operator <(Installation a, Installation b)
		{
			if (ReferenceEquals(null, b))
			{
				return false;
			}
			if (ReferenceEquals(null, a))
			{
				return true;
			}
			return 0 > CompareVersion(a.Version, b.Version);
		}

		public static bool operator >(Installation a, Installation b)
		{
			return b < a;
		}

		private static int CompareVersion(string a, string b)
		{
			System.Version va, vb;
			if (System.Version.TryParse(a, out va) && System.Version.TryParse(b, out vb))
			{
				return va.CompareTo(vb);
			}
			return String.CompareOrdinal(a, b);
		}

		#endregion operators
	}
}
