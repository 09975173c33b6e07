using System.Reflection;

[assembly: AssemblyTitle("DrataBex.Agent")]
[assembly: AssemblyProduct("DrataBex.Agent")]
[assembly: AssemblyVersion("11.0.0.0")]
[assembly: AssemblyFileVersion("11.0.0.0")]
