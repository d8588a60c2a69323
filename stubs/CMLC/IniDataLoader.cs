// Stand-in for CMLC.IniDataLoader, another program's loader of the licensee data (and its key check).
using System;
using System.IO;
using PluginInterface;

namespace CMLC
{
    /// <summary>
    /// getIniData reads the licensee data from the file the environment variable CMLC_LICENSEE_DATA
    /// names (lines "Company=...", "Address=...", "City=...", "Country=...", "ID=...",
    /// "Authorization=..."); without that setting or file there is none (null). The key check of
    /// the real loader can't be had: isKeyValide refuses every licensee.
    /// </summary>
    public static class IniDataLoader
    {
        public const string SETTING = "CMLC_LICENSEE_DATA";

        public static AppINI getIniData()
        {
            string strPath = Environment.GetEnvironmentVariable(SETTING);
            if (string.IsNullOrEmpty(strPath) || !File.Exists(strPath))
            {
                return null;
            }

            AppINI aiiIni = new AppINI();
            foreach (string strLine in File.ReadAllLines(strPath))
            {
                int intPos = strLine.IndexOf('=');
                if (intPos <= 0)
                {
                    continue;
                }
                string strValue = strLine.Substring(intPos + 1).Trim();
                switch (strLine.Substring(0, intPos).Trim().ToLowerInvariant())
                {
                    case "company": aiiIni.Company = strValue; break;
                    case "address": aiiIni.Address = strValue; break;
                    case "city": aiiIni.City = strValue; break;
                    case "country": aiiIni.Country = strValue; break;
                    case "id": aiiIni.ID = int.Parse(strValue); break;
                    case "authorization": aiiIni.Authorization = int.Parse(strValue); break;
                }
            }
            return aiiIni;
        }

        /// <summary>
        /// The licence key check: no key of the real program is available, so every licensee is refused.
        /// </summary>
        public static bool isKeyValide(AppINI aiiIni)
        {
            return false;
        }
    }
}
