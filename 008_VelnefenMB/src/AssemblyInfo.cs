using System.Reflection;

// Manufacturer AMT (0x05B4, checked by VelnefenMB.Connect); version bytes of the device types GetTyp knows
// (80 Standard, 81 Light, 82 FLU, 88 Twin V, 90 BDE, 98 BDV, A0 Twin E, A8 ISPC, B0 DTF).
[assembly: AssemblyTitle("VelnefenMB")]
[assembly: PluginInterface.MeterAttribute("VELNEFEN MB", "Wärmezähler VELNEFEN MB", "AMT", "80;81;82;88;90;98;A0;A8;B0")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
