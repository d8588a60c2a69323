using System;

namespace DeviceDriver
{
	/// <summary>
	/// Daten eines gefundenen Plug-Ins (eine MeterAttribute-Angabe eines Assemblies).
	/// </summary>
	public class DeviceDriverData
	{
		private String _strDLLName;
		private Version _verDLLVersion;
		private String _strAssemblyName;
		private String _strTypeName;
		private String _strDeviceName;
		private String _strDeviceDescription;
		private String _strManufacturercode;
		private String[] _arrVersionbytes;

		/// <summary>
		/// Die Versionbytes kommen als ein String, mehrere durch ";" getrennt (z.B. "60;61;62").
		/// </summary>
		public DeviceDriverData(String strDLLName, Version verDLLVersion, String strAssemblyName, String strTypeName,
								String strDeviceName, String strDeviceDescription, String strManufacturercode, String strVersionbytes)
		{
			_strDLLName = strDLLName;
			_verDLLVersion = verDLLVersion;
			_strAssemblyName = strAssemblyName;
			_strTypeName = strTypeName;
			_strDeviceName = strDeviceName;
			_strDeviceDescription = strDeviceDescription;
			_strManufacturercode = strManufacturercode;
			_arrVersionbytes = (strVersionbytes == null) ? new String[0] : strVersionbytes.Split(';');
		}

		public String DLLName { get { return _strDLLName; } }
		public Version DLLVersion { get { return _verDLLVersion; } }
		public String AssemblyName { get { return _strAssemblyName; } }
		public String TypeName { get { return _strTypeName; } }
		public String DeviceName { get { return _strDeviceName; } }
		public String DeviceDescription { get { return _strDeviceDescription; } }
		public String Manufacturercode { get { return _strManufacturercode; } }
		public String[] Versionbytes { get { return _arrVersionbytes; } }

		/// <summary>
		/// True, wenn der Herstellercode gleich ist und ein Versionbyte der Anfrage in dieser Liste steht.
		/// </summary>
		public bool IsDeviceSupported(DeviceDriverData dddProbe)
		{
			if (_strManufacturercode != dddProbe.Manufacturercode) return false;
			foreach (String strProbe in dddProbe.Versionbytes)
			{
				if (Array.IndexOf(_arrVersionbytes, strProbe) >= 0) return true;
			}
			return false;
		}

		/// <summary>
		/// Dasselbe Plug-In (Assembly, Typ, Hersteller, Versionbytes), unabhängig von Pfad und Dateiversion.
		/// </summary>
		public override bool Equals(object obj)
		{
			DeviceDriverData ddd = obj as DeviceDriverData;
			return ddd != null && ddd._strAssemblyName == _strAssemblyName && ddd._strTypeName == _strTypeName
				&& ddd._strManufacturercode == _strManufacturercode && String.Join(";", ddd._arrVersionbytes) == String.Join(";", _arrVersionbytes);
		}

		public override int GetHashCode()
		{
			return (_strAssemblyName + "|" + _strTypeName).GetHashCode();
		}

		/// <summary>
		/// Vergleicht die Dateiversionen.
		/// </summary>
		public static bool operator <(DeviceDriverData ddd1, DeviceDriverData ddd2)
		{
			return ddd1.DLLVersion < ddd2.DLLVersion;
		}

		public static bool operator >(DeviceDriverData ddd1, DeviceDriverData ddd2)
		{
			return ddd1.DLLVersion > ddd2.DLLVersion;
		}
	}
}
