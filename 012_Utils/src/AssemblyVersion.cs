using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Utils")]
[assembly: AssemblyDescription("GallaVia Media Sync Utilities")]
[assembly: AssemblyProduct("GallaViaMediaSync")]
[assembly: AssemblyVersionAttribute("0.0.0.0")]
