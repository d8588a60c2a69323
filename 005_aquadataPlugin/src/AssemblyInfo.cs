using System.Reflection;
using System.Runtime.InteropServices;

// Allgemeine Informationen über die Assembly des aquadata Plugins.
[assembly: AssemblyTitle("aquadataPlugin")]
[assembly: AssemblyDescription("Plugin für aquadata Wasserzähler")]
[assembly: AssemblyProduct("TALRILIAWinII")]
[assembly: ComVisible(false)]

// The code names no version byte of its own: E8 is claimed by no other plug-in or device name.
[assembly: PluginInterface.MeterAttribute("aquadata", "aquadata Wasserzähler", "AMT", "E8")]

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
