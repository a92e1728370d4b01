#region Using directives

using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

#endregion

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("HydaLauncher")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("JalnoRel")]
[assembly: AssemblyProduct("HydaLauncher ")]
[assembly: AssemblyCopyright("Copyright © JalnoRel 2014")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// This sets the default COM visibility of types in the assembly to invisible.
// If you need to expose a type to COM, use [ComVisible(true)] on that type.
[assembly: ComVisible(false)]


[assembly: AssemblyVersion("2.0.95.0")]
[assembly: AssemblyFileVersion("2.0.95.0")]
