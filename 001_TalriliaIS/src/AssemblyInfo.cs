using System.Reflection;

// Version bytes 60-6F: debounce filter on 60-67, off 68-6F, the low two bits the unit
// (TalriliaISCommunicator getUnitAndDebounceFilter).
[assembly: AssemblyTitle("TalriliaIS")]
[assembly: AssemblyDescription("Plug-in for the TALRILIA IS")]
[assembly: PluginInterface.MeterAttribute("TALRILIA IS", "M-Bus pulse adapter TALRILIA IS", "AMT", "60;61;62;63;64;65;66;67;68;69;6A;6B;6C;6D;6E;6F")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
