/*
 * Drives the Windows Installer through msi.dll for an installation manager. GetSetupInfo opens a
 * package file to read its name, version, manufacturer and codes. Install runs a package and then
 * writes a registry record under HKLM, Remove uninstalls a product by its product code, and
 * ForgetInstallation deletes that record again. IsInstalled maps an upgrade code to the installed
 * product code, which Install uses to learn the code that was actually installed. Every public
 * method catches exceptions, logs them and reports failure instead of throwing, and the shared
 * Simulation flag makes Install, Remove and ForgetInstallation log their call and stop there.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Setup;
using Setup.Wrapper;

namespace DRATAVIO
{
	/// <summary>
	/// Wrapper of the Windows Installer (msi.dll): reads package properties, installs and removes
	/// products and asks which product is installed for an upgrade code. With Simulation set nothing
	/// is changed, the calls are only logged.
	/// </summary>
	public static class MsiSetup
	{
		#region msi.dll

		/// <summary>
		/// Return codes of the msi.dll functions; Install and Remove both treat 3010 as success as
		/// well as 0.
		/// </summary>
		private const uint ERROR_SUCCESS = 0;
		private const uint ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
		private const int INSTALLLEVEL_DEFAULT = 0;
		private const int INSTALLSTATE_ABSENT = 2;
		/// <summary>
		/// Lets MsiOpenPackageEx open a package without regard to the state of this machine, so
		/// GetSetupInfo can read the properties of any package file.
		/// </summary>
		private const uint MSIOPENPACKAGEFLAGS_IGNOREMACHINESTATE = 1;

		[DllImport("msi.dll")]
		private static extern InstallUILevel MsiSetInternalUI(InstallUILevel dwUILevel, IntPtr phWnd);

		[DllImport("msi.dll")]
		private static extern IntPtr MsiSetExternalUI(UICallbackDelegate puiHandler, InstallLogMode dwMessageFilter, IntPtr pvContext);

		[DllImport("msi.dll")]
		private static extern uint MsiOpenPackageEx(string szPackagePath, uint dwOptions, out uint hProduct);

		[DllImport("msi.dll")]
		private static extern uint MsiGetProductProperty(uint hProduct, string szProperty, StringBuilder lpValueBuf, ref uint pcchValueBuf);

		[DllImport("msi.dll")]
		private static extern uint MsiCloseHandle(uint hAny);

		[DllImport("msi.dll")]
		private static extern uint MsiInstallProduct(string szPackagePath, string szCommandLine);

		[DllImport("msi.dll")]
		private static extern uint MsiConfigureProduct(string szProduct, int iInstallLevel, int eInstallState);

		[DllImport("msi.dll")]
		private static extern uint MsiEnumRelatedProducts(string lpUpgradeCode, uint dwReserved, uint iProductIndex, StringBuilder lpProductBuf);

		#endregion msi.dll

		/// <summary>
		/// One flag for the whole process. When true, Install and Remove return true and
		/// ForgetInstallation returns, each right after logging, without touching the installer or
		/// the registry.
		/// </summary>
		private static bool s_Simulation = false;
		public static bool Simulation
		{
			get { return s_Simulation; }
			set { s_Simulation = value; }
		}

		// Kept in a field, the installer calls it back while installing.
		private static UICallbackDelegate s_UIHandler = new UICallbackDelegate(UIHandler);

		/// <summary>
		/// Messages of the installer go to the log.
		/// </summary>
		private static int UIHandler(IntPtr context, uint messageType, string message)
		{
			// The high byte of messageType carries the kind of installer message, so shifting by
			// 24 logs just that number; returning 1 reports the message as handled.
			Helper.Log = "    msi (" + (messageType >> 24).ToString() + "): " + message;
			return 1;
		}

		private static void PrepareUI()
		{
			// The installer's own dialogs are switched off and the chosen message kinds go to
			// UIHandler instead; Install and Remove call this right before their msi call.
			MsiSetInternalUI(InstallUILevel.NONE, IntPtr.Zero);
			MsiSetExternalUI(s_UIHandler, InstallLogMode.FatalExit | InstallLogMode.Error | InstallLogMode.Warning
										| InstallLogMode.User | InstallLogMode.Info | InstallLogMode.ActionStart, IntPtr.Zero);
		}

		/// <summary>
		/// The product code installed for the upgrade code, or null.
		/// </summary>
		public static string IsInstalled(string upgradeCode)
		{
			string result = null;
			try
			{
				// 39 characters hold a braced GUID of 38 plus the terminating null. Index 0 asks
				// only for the first related product, so only one code is returned even when
				// several share the upgrade code; a null code or any failure yields null.
				StringBuilder productCode = new StringBuilder(39);
				if (null != upgradeCode && ERROR_SUCCESS == MsiEnumRelatedProducts(upgradeCode, 0, 0, productCode))
				{
					result = productCode.ToString();
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
			return result;
		}

		public static bool GetSetupInfo(string msi, out string productName, out string productVersion, out string manufacturer, out string productCode, out string upgradeCode)
		{
			bool result = false;
			// All outputs start as null, so a failed open or an exception still leaves them
			// assigned.
			productName = productVersion = manufacturer = productCode = upgradeCode = null;
			try
			{
				uint hProduct;
				uint rc = MsiOpenPackageEx(msi, MSIOPENPACKAGEFLAGS_IGNOREMACHINESTATE, out hProduct);
				if (ERROR_SUCCESS == rc)
				{
					// A property that cannot be read comes back as null without failing the call;
					// the result is true once the package has opened.
					productName = GetProperty(hProduct, "ProductName");
					productVersion = GetProperty(hProduct, "ProductVersion");
					manufacturer = GetProperty(hProduct, "Manufacturer");
					productCode = GetProperty(hProduct, "ProductCode");
					upgradeCode = GetProperty(hProduct, "UpgradeCode");
					MsiCloseHandle(hProduct);
					result = true;
				}
				else
				{
					// The code is logged through the PackageOpen enum, so it appears as its name
					// where one is defined, otherwise as the number.
					Helper.Log = "MsiOpenPackage " + msi + " failed: " + ((PackageOpen)rc).ToString();
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
			return result;
		}

		private static string GetProperty(uint hProduct, string name)
		{
			// len goes in as the buffer size and comes back from the call; only a success code
			// returns the text, any other code returns null.
			uint len = 256;
			StringBuilder value = new StringBuilder((int)len);
			return (ERROR_SUCCESS == MsiGetProductProperty(hProduct, name, value, ref len)) ? value.ToString() : null;
		}

		/// <summary>
		/// Installs the package with its Parameter as command line and records it under
		/// HKLM\installerRegKey\ProductCode for the installation manager.
		/// </summary>
		public static bool Install(Installation setup, string installerRegKey)
		{
			bool result = false;
			try
			{
				Helper.Log = "  MsiInstallProduct " + setup.FileName + " " + setup.Parameter;
				// Logging comes first so a simulated run still records the command line it would
				// have used.
				if (Simulation)
				{
					return true;
				}
				PrepareUI();
				// A null Parameter is passed as an empty command line.
				uint rc = MsiInstallProduct(setup.FileName, (null != setup.Parameter) ? setup.Parameter : "");
				Helper.Log = "  result " + rc.ToString();
				if (ERROR_SUCCESS == rc || ERROR_SUCCESS_REBOOT_REQUIRED == rc)
				{
					// The code found for the upgrade code after installing replaces the one
					// already in setup; if none is found, the existing ProductCode stays and names
					// the registry subkey.
					string productCode = IsInstalled(setup.UpgradeCode);
					if (null != productCode)
					{
						setup.ProductCode = productCode;
					}
					RegistryKey key = Helper.CreateKey(Registry.LocalMachine, installerRegKey + "\\" + setup.ProductCode);
					// If the key cannot be created, the install still counts as success, only
					// without the record.
					if (null != key)
					{
						Helper.SetRegistryValue(key, "UpgradeCode", setup.UpgradeCode);
						Helper.SetRegistryValue(key, "ProductCode", setup.ProductCode);
						Helper.SetRegistryValue(key, "ProductName", setup.ProductName);
						Helper.SetRegistryValue(key, "Version", setup.Version);
						Helper.SetRegistryValue(key, "Manufacturer", setup.Manufacturer);
						Helper.SetRegistryValue(key, "Title", setup.Title);
						Helper.SetRegistryValue(key, "TargetDir", setup.TargetDir);
						Helper.SetRegistryValue(key, "FileName", setup.FileName);
						Helper.SetRegistryValue(key, "DependsOn", setup.DependsOn);
						Helper.SetRegistryValue(key, "Visibility", setup.Visible.ToString());
						Helper.SetRegistryValue(key, "HideUninstall", setup.HideUninstall.ToString());
						key.Close();
					}
					result = true;
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
			return result;
		}

		public static bool Remove(string productCode)
		{
			bool result = false;
			try
			{
				Helper.Log = "  MsiConfigureProduct " + productCode + " absent";
				if (Simulation)
				{
					return true;
				}
				PrepareUI();
				// Setting the product state to absent at the default install level removes the
				// product; the record written by Install stays until ForgetInstallation is called.
				uint rc = MsiConfigureProduct(productCode, INSTALLLEVEL_DEFAULT, INSTALLSTATE_ABSENT);
				Helper.Log = "  result " + rc.ToString();
				result = (ERROR_SUCCESS == rc || ERROR_SUCCESS_REBOOT_REQUIRED == rc);
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
			return result;
		}

		/// <summary>
		/// Drops the record of the installation manager (HKLM\regPath\ProductCode).
		/// </summary>
		public static void ForgetInstallation(Installation setup, string regPath)
		{
			try
			{
				Helper.Log = "  forget " + regPath + "\\" + setup.ProductCode;
				if (Simulation)
				{
					return;
				}
				RegistryKey key = Helper.OpenKey(Registry.LocalMachine, regPath);
				if (null != key)
				{
					// Passing false keeps DeleteSubKeyTree from throwing when the subkey is
					// already gone. A missing regPath key is skipped by the null check.
					key.DeleteSubKeyTree(setup.ProductCode, false);
					key.Close();
				}
			}
			catch (Exception ex)
			{
				Helper.Log = ex.ToString();
			}
		}
	}
}
