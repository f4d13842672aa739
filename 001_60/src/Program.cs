/*
 * Reads the local-machine registry to find a .NET Framework release and any 6.x version names
 * under the x64 and x86 dotnet setup keys. It then writes the results as TRUE/FALSE string values
 * under one fixed CLSID key and exits with a code that sums up the 6.x findings. The steps run in
 * a fixed order: the framework check sets dotNetFramework48Found, the x64 scan and then the x86 scan fold into
 * exitCode, and only then are the values written. The process exits with exitCode (911, 64, 86 or 1), or -1 when
 * any registry step throws.
 */
using System;

namespace _60
{
    class Program
    {
        /// <summary>
        /// args is never read; results leave only through the registry writes and the process exit
        /// code.
        /// </summary>
        static void Main(string[] args)
        {
            // Paths without a hive prefix are opened relative to Registry.LocalMachine. The ones
            // that start with HKEY_LOCAL_MACHINE are for the static Registry.GetValue and
            // Registry.SetValue, which need the full hive name.
            string pathdotNetInstalledVersions = @"SOFTWARE\WOW6432Node\dotnet";
            string pathdotNetInstalledVersions32 = @"SOFTWARE\WOW6432Node\dotnet\Setup\InstalledVersions\x86";
            string pathdotNetInstalledVersions64 = @"SOFTWARE\WOW6432Node\dotnet\Setup\InstalledVersions\x64";
            string pathInstalled64SDKRegValues = @"SOFTWARE\WOW6432Node\dotnet\Setup\InstalledVersions\x64\sdk";
            string pathInstalled64FXRegValues = @"SOFTWARE\WOW6432Node\dotnet\Setup\InstalledVersions\x64\sharedfx\Microsoft.WindowsDesktop.App";
            string pathInstalled32SDKRegValues = @"SOFTWARE\WOW6432Node\dotnet\Setup\InstalledVersions\x86\sdk";
            string pathInstalled32FXRegValues = @"SOFTWARE\WOW6432Node\dotnet\Setup\InstalledVersions\x86\sharedfx\Microsoft.WindowsDesktop.App";
            string pathNDPRegValues = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";
            string pathToDotNet = @"SOFTWARE\Wow6432Node\Classes\CLSID";
            string subpathToDotNet = @"SOFTWARE\Wow6432Node\Classes\CLSID\{28348216-4658-427C-AD63-EBADD20F1ED2}";
            // This is the same key as subpathToDotNet, with the hive prefix added so the static
            // Registry.SetValue can address it.
            string newsubpathToDotNet = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Classes\CLSID\{28348216-4658-427C-AD63-EBADD20F1ED2}";
            // These are the value names written under the CLSID key: 6064 gets the x64 finding,
            // 6086 gets the x86 finding, and 60 is TRUE only when both are found.
            string valueDotNet6x64 = "6064";
            string valueDotNet6x86 = "6086";
            string valueDotNet6x = "60";
            string valueDotNetFramework48 = "480";
            string dotNetFramework48Found = "FALSE";
            // exitCode starts at 911, meaning no 6.x entry was found. The x64 scan sets it to 64. The
            // x86 scan then turns 64 into 1, or any other value into 86.
            int exitCode = 911;
            // Every OpenSubKey below asks for write access. If access is denied, or any create or
            // write fails, control lands in the outer catch and the process exits with -1 instead
            // of exitCode.
            try
            {
                // The inner try keeps a failed framework check from stopping detection; it only
                // leaves dotNetFramework48Found at FALSE.
                try
                {
                    // GetValue returns null when the key is missing, and the "0" default when the
                    // key exists but has no Release value. Both cases end up FALSE.
                    var release = Microsoft.Win32.Registry.GetValue(pathNDPRegValues, "Release", "0");
                    if (release != null)
                    {
                        // Only the first character is compared: a Release of 528049 gives TRUE,
                        // and 461814 gives FALSE.
                        if (release.ToString().StartsWith("5"))
                            dotNetFramework48Found = "TRUE";
                    }
                    else dotNetFramework48Found = "FALSE";
                }
                catch (Exception e)
                {
                    dotNetFramework48Found = "FALSE";
                }
                // When the dotnet root key is absent, both the x64 and x86 scans are skipped and
                // exitCode stays at 911.
                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(pathdotNetInstalledVersions, true) != null)
                {
                    if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(pathdotNetInstalledVersions64, true) != null)
                    {
                        // The versions are the value names, not their data. For example, "6.0.100"
                        // matches "6." while "5.0.400" and "7.0.100" do not.
                        var regSDK64Values = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(pathInstalled64SDKRegValues, true);
                        if (regSDK64Values != null)
                        {
                            string[] valuesInsideSDK64 = regSDK64Values.GetValueNames();
                            if (valuesInsideSDK64.Length != 0)
                            {
                                // The loop breaks on the first match, since only the presence of a
                                // 6.x name matters.
                                foreach (var valueInsideSDK64 in valuesInsideSDK64)
                                {
                                    if (valueInsideSDK64.StartsWith("6."))
                                    {
                                        exitCode = 64;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The desktop shared-runtime key is read only when the sdk key is
                            // missing entirely. An sdk key that exists without any 6.x name leaves
                            // exitCode unchanged, and this key is not consulted.
                            var regFX64Values = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(pathInstalled64FXRegValues, true);
                            if (regFX64Values != null)
                            {
                                string[] valuesInsideFX64 = regFX64Values.GetValueNames();
                                if (valuesInsideFX64.Length != 0)
                                {
                                    foreach (var valueInsideFX64 in valuesInsideFX64)
                                    {
                                        if (valueInsideFX64.StartsWith("6."))
                                        {
                                            exitCode = 64;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //----86
                    if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(pathdotNetInstalledVersions32, true) != null)
                    {
                        // The x86 scan runs after the x64 scan so it can combine with the x64
                        // result held in exitCode.
                        var regSDK86Values = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(pathInstalled32SDKRegValues, true);
                        if (regSDK86Values != null)
                        {
                            string[] valuesInsideSDK86 = regSDK86Values.GetValueNames();
                            if (valuesInsideSDK86.Length != 0)
                            {
                                foreach (var valueInsideSDK86 in valuesInsideSDK86)
                                {
                                    if (valueInsideSDK86.StartsWith("6."))
                                    {
                                        // Worked cases: x64 found, then x86 found, gives 64 then
                                        // 1. x64 not found, then x86 found, gives 911 then 86.
                                        if (exitCode == 64)
                                            exitCode = 1;
                                        else exitCode = 86;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The same fallback rule applies as for x64: this key is consulted
                            // only when the x86 sdk key is absent.
                            var regFX32Values = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(pathInstalled32FXRegValues, true);
                            if (regFX32Values != null)
                            {
                                string[] valuesInsideFX86 = regFX32Values.GetValueNames();
                                if (valuesInsideFX86.Length != 0)
                                {
                                    foreach (var valueInsideFX86 in valuesInsideFX86)
                                    {
                                        if (valueInsideFX86.StartsWith("6."))
                                        {
                                            if (exitCode == 64)
                                                exitCode = 1;
                                            else exitCode = 86;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Values are written only when the CLSID parent key exists. Otherwise nothing is
                // recorded, but the exit code still reports exitCode.
                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(pathToDotNet, true) != null)
                {
                    Microsoft.Win32.RegistryKey dotNetKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subpathToDotNet, true);
                    if (dotNetKey == null)
                    {
                        // On this branch the key is newly created, and all four values are written
                        // through the returned handle.
                        dotNetKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(subpathToDotNet);
                        dotNetKey.SetValue(valueDotNetFramework48, dotNetFramework48Found);
                        // The mapping is: exitCode 1 sets all three 6.x values to TRUE; 64 sets only
                        // 6064 to TRUE; 86 sets only 6086 to TRUE; 911 sets all three to FALSE.
                        // The value 60 is FALSE in every case except 1.
                        if (exitCode == 1)
                        {
                            dotNetKey.SetValue(valueDotNet6x, "TRUE");
                            dotNetKey.SetValue(valueDotNet6x64, "TRUE");
                            dotNetKey.SetValue(valueDotNet6x86, "TRUE");
                        }
                        else
                        {
                            dotNetKey.SetValue(valueDotNet6x, "FALSE");
                            if (exitCode == 64)
                            {
                                dotNetKey.SetValue(valueDotNet6x64, "TRUE");
                                dotNetKey.SetValue(valueDotNet6x86, "FALSE");
                            }
                            if (exitCode == 86)
                            {
                                dotNetKey.SetValue(valueDotNet6x64, "FALSE");
                                dotNetKey.SetValue(valueDotNet6x86, "TRUE");
                            }
                            if (exitCode == 911)
                            {
                                dotNetKey.SetValue(valueDotNet6x64, "FALSE");
                                dotNetKey.SetValue(valueDotNet6x86, "FALSE");
                            }
                        }
                        dotNetKey.Close();
                    }
                    else
                    {
                        // On this branch the key already exists. Value 480 goes through the open
                        // handle, while the 6.x values go through the static Registry.SetValue on
                        // the full path, which reaches the same key.
                        dotNetKey.SetValue(valueDotNetFramework48, dotNetFramework48Found);
                        if (exitCode == 1)
                        {
                            Microsoft.Win32.Registry.SetValue(newsubpathToDotNet, valueDotNet6x, "TRUE");
                            Microsoft.Win32.Registry.SetValue(newsubpathToDotNet, valueDotNet6x64, "TRUE");
                            Microsoft.Win32.Registry.SetValue(newsubpathToDotNet, valueDotNet6x86, "TRUE");
                        }
                        else
                        {
                            Microsoft.Win32.Registry.SetValue(newsubpathToDotNet, valueDotNet6x, "FALSE");
                            if (exitCode == 64)
                            {
                                Microsoft.Win32.Registry.SetValue(newsubpathToDotNet, valueDotNet6x64, "TRUE");
                                Microsoft.Win32.Registry.SetValue(newsubpathToDotNet, valueDotNet6x86, "FALSE");
                            }
                            if (exitCode == 86)
                            {
                                Microsoft.Win32.Registry.SetValue(newsubpathToDotNet, valueDotNet6x64, "FALSE");
                                Microsoft.Win32.Registry.SetValue(newsubpathToDotNet, valueDotNet6x86, "TRUE");
                            }
                            if (exitCode == 911)
                            {
                                Microsoft.Win32.Registry.SetValue(newsubpathToDotNet, valueDotNet6x64, "FALSE");
                                Microsoft.Win32.Registry.SetValue(newsubpathToDotNet, valueDotNet6x86, "FALSE");
                            }
                        }
                        dotNetKey.Close();
                    }
                }
            }
            catch (Exception)
            {
                // An exception anywhere in detection or writing ends the process here with -1, so
                // the installer sees a failure code instead of a detection result.
                Environment.Exit(-1);
            }
            // This is reached only when nothing threw, and it reports the detection result as the
            // process exit code.
            Environment.Exit(exitCode);
        }
    }
}
