using System;
using System.IO;

namespace DeviceDriver
{
	/// <summary>
	/// Protokoll der Plug-In-Suche (nur mit /LOG=ON), im Konfigurationsordner des Benutzers.
	/// </summary>
	public static class Logger
	{
		private static String LOGPATH = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\TALRILIAWinII\\";
		private static String LOGFILE = LOGPATH + "DeviceDriver.log";

		public static void deleteLogFile()
		{
			if (File.Exists(LOGFILE)) File.Delete(LOGFILE);
		}

		public static void addLine(String strLine, bool bolEnabled)
		{
			if (!bolEnabled) return;
			Directory.CreateDirectory(LOGPATH);
			File.AppendAllText(LOGFILE, strLine + Environment.NewLine);
		}
	}
}
