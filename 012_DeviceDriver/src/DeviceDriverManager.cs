using System;
using PluginInterface;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using CyteLor;

namespace DeviceDriver
{
	public enum DeviceDriverInfoState
	{
		NOT_CONNECTED,
		CONNECTED,
		ERROR
	}

	/// <summary>
	/// Signature of the list form's reload request; the manager answers it with LoadDeviceDrivers.
	/// </summary>
	public delegate void ReloadDeviceDriversHandler();

	/// <summary>
	///  Class for managing Devicedrivers
	/// </summary>
	public class DeviceDriverManager
	{
		#region Fields

		private Boolean _bolLoggerIsRunning;
		private DeviceDriverInfo _ddiDriverInfo;
		private String _strDeviceDriverPath = "";
		private List<DeviceDriverData> _arlAvailableDeviceDrivers = new List<DeviceDriverData>(10);
		private DeviceDriverListForm _ddfDriverListForm = new DeviceDriverListForm();

		#endregion

		#region Constructor

		/// <summary>
		/// The form is handed this same list instance, so it sees every Clear and Add made here.
		/// </summary>
		public DeviceDriverManager()
		{
			_ddfDriverListForm.ReloadDeviceDrivers += new ReloadDeviceDriversHandler(LoadDeviceDrivers);
			_ddfDriverListForm.DeviceDriverList = _arlAvailableDeviceDrivers;
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(resolvePluginAssembly);
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// The host names the folder with backslashes; plug-ins and their libraries are loaded from it, so it is
		/// kept with the platform's separator (Mono finds a plug-in's .config and native libraries beside it).
		/// </summary>
		public String DeviceDriverPath
		{
			get{return _strDeviceDriverPath;}
			set{_strDeviceDriverPath=value.Replace('\\', Path.DirectorySeparatorChar);}
		}

		public List<DeviceDriverData> AvilableDeviceDrivers
		{
			get{return _arlAvailableDeviceDrivers;}
		}

		public Boolean LoggerIsRunning
		{
			get{return _bolLoggerIsRunning;}
			set{_bolLoggerIsRunning=value;}
		}

		public DeviceDriverListForm DeviceDriverListForm
		{
			get{return _ddfDriverListForm;}
		}

		/// <summary>
		/// Write-only. Must be set before GetDeviceDriverInstance runs, because that method always
		/// assigns ActiveDeviceDriverData on it.
		/// </summary>
		public DeviceDriverInfo DeviceDriverInfo
		{
			set{_ddiDriverInfo=value;}
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Matches only on maker code and version byte; the other probe fields are left blank. The
		/// first match wins. Without one, the "AMT"/"XX" entry is used instead. If neither exists,
		/// the active data is cleared and null is returned.
		/// </summary>
		public IPlugin GetDeviceDriverInstance(String strManufacturerCode,String strVersionByte)
		{
			int index = GetDeviceDriverIndex(new DeviceDriverData("",new Version(),"","","","",strManufacturerCode,strVersionByte));

			if(index>=0)
			{
				_ddiDriverInfo.ActiveDeviceDriverData = _arlAvailableDeviceDrivers[index];

				Assembly DDAssembly = Assembly.LoadFile(_arlAvailableDeviceDrivers[index].DLLName);
				return (IPlugin)DDAssembly.CreateInstance(_arlAvailableDeviceDrivers[index].TypeName);
			}
			else
			{
				//No Driver available!
				//Setting up dummy driver.
				index = GetDeviceDriverIndex(new DeviceDriverData("",new Version(),"","","","","AMT","XX"));
				if(index>=0)
				{
					_ddiDriverInfo.ActiveDeviceDriverData = _arlAvailableDeviceDrivers[index];
					Assembly DDAssembly = Assembly.LoadFile(_arlAvailableDeviceDrivers[index].DLLName);
					return (IPlugin)DDAssembly.CreateInstance(_arlAvailableDeviceDrivers[index].TypeName);	
				}
				//ERROR! DeviceDriver does not exist...
				else
				{
					_ddiDriverInfo.ActiveDeviceDriverData = null;
					return null;
				}
			}
		}

		/// <summary>
		/// Looks if searched DeviceDriver exists and return its index.
		/// If no driver exists it returns -1.
		/// </summary>
		private int GetDeviceDriverIndex(DeviceDriverData dddSearchedDevice)
		{
			int intActIndex = -1;

			// The loop stops at the first supported entry, so list order decides which driver
			// wins.
			for(int i=0;intActIndex==-1 && i<_arlAvailableDeviceDrivers.Count;i++)
			{
				if(_arlAvailableDeviceDrivers[i].IsDeviceSupported(dddSearchedDevice))
				{
					intActIndex = i;
				}
			}
			return intActIndex;
		}

		/// <summary>
		/// Reloading of Devicedrivers.
		/// First cleares list of loaded driver data, than reloads driver data.
		/// </summary>
		public void LoadDeviceDrivers()
		{
			// Cleared in place rather than replaced, so the list form keeps the same instance.
			_arlAvailableDeviceDrivers.Clear();
			Logger.deleteLogFile();
            // DeviceDriverPath must name an existing folder. Only its immediate subfolders are
            // scanned; files in the path itself or in deeper levels are not.
            foreach (String FoundedDirectory in Directory.GetDirectories(_strDeviceDriverPath))
            {
                Logger.addLine("DIRECTORY: " + FoundedDirectory, _bolLoggerIsRunning);
                foreach (String FoundedFile in Directory.GetFiles(FoundedDirectory))
                {
                    FileInfo fi = new FileInfo(FoundedFile);

                    Logger.addLine("  FILE: " + fi.Name, _bolLoggerIsRunning);

                    // The comparison is case-sensitive, so ".DLL" files are skipped.
                    if (fi.Extension.Equals(".dll"))
                    {
                        Logger.addLine("    - IsDll", _bolLoggerIsRunning);

                        //Adding founded Dll
                        addDLL(Path.Combine(FoundedDirectory, fi.Name));
                    }
                }
			}
			//Setting ListView of Drivers Active
			_ddfDriverListForm.DisplayDeviceDriverList();
		}

		#endregion

		#region Private Functions

		/// <summary>
		/// Finds an assembly a plug-in needs in the plug-in subfolders (satellites in their culture folder).
		/// </summary>
		private Assembly resolvePluginAssembly(object sender, ResolveEventArgs args)
		{
			AssemblyName asnName = new AssemblyName(args.Name);
			String strFile = Path.Combine(String.IsNullOrEmpty(asnName.CultureName) ? "" : asnName.CultureName, asnName.Name + ".dll");
			if (Directory.Exists(_strDeviceDriverPath))
			{
				foreach (String strDirectory in Directory.GetDirectories(_strDeviceDriverPath))
				{
					if (File.Exists(Path.Combine(strDirectory, strFile))) return Assembly.LoadFrom(Path.Combine(strDirectory, strFile));
				}
			}
			return null;
		}

		/// <summary>
		/// Any exception, including a failed load, a type that cannot be loaded, or a missing file
		/// version, drops the whole file without an entry or log line.
		/// </summary>
		private void addDLL(String strDLLName)
		{
			try
			{
				// Create a new Assembly from the plugin file we're adding..
				Assembly pluginAssembly = Assembly.LoadFrom(strDLLName);

				// Next we'll loop through all the Types found in the assembly
				foreach (Type pluginType in pluginAssembly.GetTypes())
				{
					Logger.addLine("    TYPE: " + pluginType.ToString(), _bolLoggerIsRunning);

					if (pluginType.IsPublic) // Only look at public types
					{
						Logger.addLine("      - IsPublic", _bolLoggerIsRunning);

						if (!pluginType.IsAbstract) // Only look at non-abstract types
						{
							Logger.addLine("      - IsAbstract", _bolLoggerIsRunning);

							// Gets a type object of the interface we need the plugins to match
							Type typeInterface = pluginType.GetInterface("PluginInterface.IPlugin", true);

							// Make sure the interface we want to use actually exists
							if (typeInterface != null)
							{
								Logger.addLine("      INTERFACE: " + typeInterface.ToString(), _bolLoggerIsRunning);

								// Attributes are read from the assembly, not the type. Every
								// MeterAttribute therefore yields one entry per IPlugin type, so
								// two types and one attribute give two entries.
								Attribute[] attributes = Attribute.GetCustomAttributes(pluginAssembly);

								// Read all attributes of the assembly!
								Logger.addLine("        NUMBER OF ATTRIBUTES: " + attributes.Length.ToString(), _bolLoggerIsRunning);
								foreach (Attribute at in attributes)
								{
									Logger.addLine("          ATTRIBUTE: " + at.ToString(), _bolLoggerIsRunning);
									if (at is MeterAttribute)
									{
										MeterAttribute metAt = at as MeterAttribute;

										// Add plugin information to the collection
										addPlugin(new DeviceDriverData(strDLLName,
																	   new Version(FileVersionInfo.GetVersionInfo(strDLLName).FileVersion),
																	   pluginAssembly.GetName().Name,
																	   pluginType.Namespace + "." + pluginType.Name,
																	   metAt.DeviceName,
																	   metAt.DeviceDescription,
																	   metAt.Manufacturercode,
																	   metAt.Versionbytes));
										Logger.addLine("            PLUGIN: " + metAt.DeviceName, _bolLoggerIsRunning);
									}
								}
							}

							// Clean up any remaining objects
							typeInterface = null;
						}
					}
				}

				// Clean up
				pluginAssembly = null;

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Adding a Plugin to PluginList.
		/// </summary>
		private void addPlugin(DeviceDriverData pidPluginToAdd)
		{
			//Checking all available Plugins if plugin already exists (like: plugin.Equals(pidPlugin)).
			int index=-1;
			// There is no break, so if several entries are equal, the last one is compared.
			for(int i=0;i<_arlAvailableDeviceDrivers.Count;i++)
			{
				if(_arlAvailableDeviceDrivers[i].Equals(pidPluginToAdd))
				{
					index = i;
				}
			}
			//if DriverData dont exists... Add to List.
			if(index==-1)
			{
				_arlAvailableDeviceDrivers.Add(pidPluginToAdd);
			}
			//DriverData exist...
			else
			{
				//Checking the versions of the plugins.
				//If existing plugin is older one... Remove old and add new plugin
				if(_arlAvailableDeviceDrivers[index] < pidPluginToAdd)
				{
					// The newer copy goes to the end of the list, which can change which driver
					// GetDeviceDriverIndex finds first. An equal or newer stored copy is kept
					// unchanged.
					_arlAvailableDeviceDrivers.Remove(_arlAvailableDeviceDrivers[index]);
					_arlAvailableDeviceDrivers.Add(pidPluginToAdd);
				}
			}
		}

		#endregion
	}
}
