/*
 * Removes the Windows Installer registry entries of one product, found through its upgrade code.
 * IsInstalled searches the UpgradeCodes keys under the machine installer root and then the user
 * installer root. It turns the first value name that also has a Products subkey back into a
 * product code. Remove then passes each uninstall and installer key to DeleteKey, which deletes a
 * key only after Helper.ExportKey reports success. While Remove runs, Helper.Logger is swapped for
 * a writer over a memory stream, so the helpers' log lines become the results text. The old logger
 * is restored afterwards and receives that text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DRATAVIO
{
  class Cleanup
  {
    /// <summary>
    /// Returns true only if the product was found and every DeleteKey call returned true. results
    /// always ends up holding the captured log text, with the exception text appended if something
    /// threw.
    /// </summary>
    public static bool Remove( string sUpgradeCode, ref string results ) 
    {
      bool lResult = false;
      System.IO.StreamWriter sw = null;
      System.IO.MemoryStream ms = null;
      // Kept so the finally block can put the caller's logger back once the capture is over.
      System.IO.StreamWriter logger = Helper.Logger;
      try
      {
        // 20000 is only the initial capacity; the stream grows if the log text is longer.
        ms = new System.IO.MemoryStream(20000);
        sw = new System.IO.StreamWriter(ms);
        Helper.Logger = sw;
        // Called after the logger swap, so IsInstalled's own log lines also land in the captured
        // results.
        string sProductCode = IsInstalled(sUpgradeCode);
        string cProductCode = Helper.CompressCode(sProductCode);
        string cUpgradeCode = Helper.CompressCode(sUpgradeCode);

        if (null != sProductCode && 0 < sProductCode.Length)
        {
          Helper.Log = " --- This product has been found.";
          Helper.Log = "Upgrade Code : " + sUpgradeCode;
          Helper.Log = "Product Code : " + sProductCode;

          // Starts true and is combined with &=, which evaluates both sides, so one failed
          // deletion makes the result false while the remaining deletions still run.
          lResult = true;
          lResult &= DeleteKey(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"                 , sProductCode);
          // GetBuffer returns the whole allocated buffer, so this snapshot can carry trailing zero
          // bytes and lacks text still held in the StreamWriter; the final read after Flush uses
          // ms.Length instead.
          results = ASCIIEncoding.ASCII.GetString(ms.GetBuffer());
          // Features and Products are keyed by the compressed product code, UpgradeCodes by the
          // compressed upgrade code, and Uninstall by the plain product code.
          lResult &= DeleteKey(Registry.LocalMachine, @"SOFTWARE\Classes\Installer\Features"                                 , cProductCode);
          results = ASCIIEncoding.ASCII.GetString(ms.GetBuffer());
          lResult &= DeleteKey(Registry.LocalMachine, @"SOFTWARE\Classes\Installer\Products"                                  , cProductCode);
          results = ASCIIEncoding.ASCII.GetString(ms.GetBuffer());
          lResult &= DeleteKey(Registry.LocalMachine, @"SOFTWARE\Classes\Installer\UpgradeCodes"                              , cUpgradeCode);  
          results = ASCIIEncoding.ASCII.GetString(ms.GetBuffer());

          // The same three installer keys are removed again through HKEY_CLASSES_ROOT.
          lResult &= DeleteKey(Registry.ClassesRoot, @"Installer\Features"                                                    , cProductCode);
          results = ASCIIEncoding.ASCII.GetString(ms.GetBuffer());
          lResult &= DeleteKey(Registry.ClassesRoot, @"Installer\Products"                                                    , cProductCode);        
          results = ASCIIEncoding.ASCII.GetString(ms.GetBuffer());
          lResult &= DeleteKey(Registry.ClassesRoot, @"Installer\UpgradeCodes"                                                , cUpgradeCode);
          results = ASCIIEncoding.ASCII.GetString(ms.GetBuffer());

          lResult &= DeleteKey(Registry.LocalMachine, @"SOFTWARE\Dradatia\InstallationManager"                               , sProductCode);
          results = ASCIIEncoding.ASCII.GetString(ms.GetBuffer());
        }
        else
          Helper.Log = " --- This product could NOT be found.";

        // Flush moves the writer's buffered text into the memory stream before it is read, and the
        // length limits decoding to the bytes actually written.
        sw.Flush();
        results = ASCIIEncoding.ASCII.GetString(ms.GetBuffer(), 0, (int)ms.Length);

      }
      catch ( Exception ex )
      {
        if (null != sw)
          sw.Flush();
        // Same capture as the normal path; lResult keeps whatever value it had reached before the
        // exception.
        results = ASCIIEncoding.ASCII.GetString(ms.GetBuffer(), 0, (int)ms.Length);
        results += "\r\n\r\n" + ex.ToString();
      }
      finally
      {
        // The run's log goes on in the log file, which also gets this clean-up.
        Helper.Logger = logger;
        // TrimEnd strips the zero characters that a GetBuffer-based snapshot may leave at the end
        // of results.
        Helper.Log = "\r\nCleanup " + sUpgradeCode + "\r\n" + results.TrimEnd((char)0);
      }
      return lResult;
    }

    /// <summary>
    /// Logs a separator, then deletes only if the export succeeded; returns false when either the
    /// export or the delete fails.
    /// </summary>
    public static bool DeleteKey(RegistryKey root, string sKey, string sSubKey)
    {
      bool lResult = false;

      Helper.Log = "\r\n----------------------------------------";

      if (Helper.ExportKey(root, sKey, sSubKey))
      {
        lResult = Helper.DeleteKey(root, sKey, sSubKey );
      }

      return lResult;
    }

    /// <summary>
    /// Makes two passes, first over HKEY_CLASSES_ROOT\Installer and then
    /// HKEY_CURRENT_USER\Software\Microsoft\Installer, and returns null when no match is found.
    /// Exceptions are logged and end the search, returning whatever code was found by then.
    /// </summary>
    public static string IsInstalled(string sUpgradeCode)
    {
      string sProductCode = null;
      try
      {
        RegistryKey rootKey = null;
        RegistryKey rootInstaller = null;
        RegistryKey subKeyUpgrade = null;
        string sUpgradeCodeC = Helper.CompressCode(sUpgradeCode);
        for (int key = 0; key < 2; key++)
        {
          if (0 == key)
          {
            // read machine settings
            rootInstaller = Helper.OpenKey(Registry.ClassesRoot, @"Installer");
          }
          else if (1 == key)
          {
            // read user settings
            rootInstaller = Helper.OpenKey(Registry.CurrentUser, @"Software\Microsoft\Installer");
          }

          // read upgrade code
          subKeyUpgrade = (null != rootInstaller) ? Helper.OpenKey(rootInstaller, @"UpgradeCodes") : null;
          if (null != subKeyUpgrade)
          {
            string[] keyValues = subKeyUpgrade.GetSubKeyNames();
            RegistryKey rootSubUpgrade = null;

            // The null check stops the scan once a code is found, so the second pass opens its
            // keys but compares no subkey names.
            for (int pos = 0; pos < keyValues.Length && null == sProductCode; pos++)
            {
              // Subkey names are compared to the compressed upgrade code without regard to case.
              if ( keyValues[pos].Equals( sUpgradeCodeC, StringComparison.OrdinalIgnoreCase ) )
              {
                rootSubUpgrade = Helper.OpenKey(subKeyUpgrade, sUpgradeCodeC);
                if (null != rootSubUpgrade)
                {
                  string[] vals = rootSubUpgrade.GetValueNames();
                  // Only the value names are needed, so the key is closed before they are walked.
                  rootSubUpgrade.Close();
                  foreach( string s in vals )
                  {
                    if (null != s)
                    {
                      RegistryKey rootSubUpgradeProducts = null;
                      rootSubUpgradeProducts = Helper.OpenKey(rootInstaller, @"Products\" + s );
                      if (null != rootSubUpgradeProducts)
                      {
                        rootSubUpgradeProducts.Close();
                        // A value name counts only if the same root has a matching Products
                        // subkey; the first such name wins, and the break ends the walk.
                        sProductCode = Helper.UncompressCode(s);
                        break;
                      }
                    }
                  }
                }
              }
            }

            subKeyUpgrade.Close();
          }
          else
          {
            Helper.Log = "No sbukeys found.";
          }
          if (null != rootInstaller)
            rootInstaller.Close();
        }
      }
      catch (System.Exception ex)
      {
        Helper.Log = "\r\n\r\nCleanup::IsInstalled\n" + ex.ToString();
      }
      Helper.Log = "\r\n\r\nCleanup::IsInstalled";
      Helper.Log = "    Product Code = " + sProductCode;
      return sProductCode;
    }
  }
} // namespace DRATAVIO
