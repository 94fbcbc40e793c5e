using System.Reflection;

// Read by GALTAVO.Framework.WinApps.AssemblyInfo: the title is the product name, and the
// copyright must hold "©YYYY".
[assembly: AssemblyTitle("Stock Stalker")]
[assembly: AssemblyCompany("GALTAVO")]
[assembly: AssemblyProduct("Stock Stalker")]
[assembly: AssemblyCopyright("Copyright ©2026 GALTAVO")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
