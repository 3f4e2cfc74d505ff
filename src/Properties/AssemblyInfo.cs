using System.Reflection;
using System.Runtime.InteropServices;
using EIFMGR.Tool;

[assembly: AssemblyTitle("ECU Interface Manager")]
[assembly: AssemblyDescription("Start-up program of the ECU Interface Manager")]
[assembly: AssemblyCompany("Northwind Engineering")]
[assembly: AssemblyProduct("ECU Interface Manager")]
[assembly: AssemblyCopyright("© Copyright 2026, Northwind Engineering. All rights reserved.")]
[assembly: ComVisible(false)]

// Four parts; the last one marks the kind of build (see SplashDialog.GetFormattedVersion):
// below 50 alpha, 50 to 99 beta, 100 release, above 100 patch.
[assembly: AssemblyVersion("1.0.0.100")]
[assembly: AssemblyFileVersion("1.0.0.100")]

// The license id of the tool; a normal, not a time-limited, build.
[assembly: AddressSupporter("EIFMGR", false)]
