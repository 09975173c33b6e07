using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("SmartInput")]
[assembly: AssemblyVersion("11.0.0.0")]
[assembly: AssemblyFileVersion("11.0.0.0")]

[assembly: InternalsVisibleTo("Program.Tests")]
