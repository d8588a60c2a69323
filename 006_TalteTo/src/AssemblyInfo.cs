using System.Reflection;

// The plug-in of the VELNEFEN master, the matrix device the host's device table names for the
// AMT version bytes D0-DB (DefaultPlugin getDeviceName).
[assembly: AssemblyTitle("TalteTo")]
[assembly: AssemblyDescription("Plug-in for the VELNEFEN master matrix device")]
[assembly: PluginInterface.MeterAttribute("VELNEFEN master", "Matrix device VELNEFEN master", "AMT", "D0;D1;D2;D3;D4;D5;D6;D7;D8;D9;DA;DB")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
