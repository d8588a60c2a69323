using System.Reflection;

// The fallback driver: the host loads it for every meter no other plug-in supports
// (DeviceDriverManager.GetDeviceDriverInstance looks for "AMT"/"XX").
[assembly: AssemblyTitle("DefaultPlugin")]
[assembly: AssemblyDescription("Default plug-in for M-Bus meters")]
[assembly: PluginInterface.MeterAttribute("Default", "Standard readout of any M-Bus meter", "AMT", "XX")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
