using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("DRATAVIO")]
[assembly: AssemblyProduct("Dradatia Installation Manager")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("Setup.Tests")]
