using System;
using System.Diagnostics;
using System.Management;
using Microsoft.Win32;

namespace A52112U
{
    internal class Program
    {
        #region Global Constants 
        
        //prefix : core path use to fetch information in windows registry
        const string BASE_KEY     = @"SOFTWARE\Wow6432Node\Classes\CLSID\{28348216-4658-427C-AD63-EBADD20F1ED2}";
        const string FULL_KEY     = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Classes\CLSID\{28348216-4658-427C-AD63-EBADD20F1ED2}";

        #endregion



        #region Global Variables 
        
        //A : application status ? Installed = true / Uninstalled = false
        static bool   _Status                   = false;
        static string _szDisplayName            = "TELTATRA Announcer";
        static string _szRuntimeProcessName     = "TELTATRA Announcer";
        
        #endregion


        #region Local Functions
        
        
        static void Main(string[] args)
        {
            DetectA52122();

            if (_Status == true)
            {
                KillProcess(_szRuntimeProcessName);
                RemoveA52122();

                SetLocalSystem("FALSE");
            }
            else
            {
                Console.Beep(1000, 500);
            }
        }



        /// <summary>
        /// SetLocalSystem will change the value of "LocalSystem"
        /// </summary>
        /// <param name="Value"> Value = TRUE or otherwise</param>
        public static bool SetLocalSystem(string Value)
        {
            bool _retval;
             
            //create the base key if it does not exist yet
            if (Registry.LocalMachine.CreateSubKey(BASE_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree) != null)
            {
                //validate that subkey can be OPENED
                if(Registry.LocalMachine.OpenSubKey(BASE_KEY) != null)
                {
                    try
                    {
                        //finally attempt to change the registry value
                        Registry.SetValue(FULL_KEY, "LocalSystem", Value, RegistryValueKind.String);
                        _retval = true;
                    }
                    catch (Exception)
                    {
                        _retval = false;
                    }
                }
                else
                {
                    return false;
                }
            } 
            else
            {
                return false;
            }


            return _retval;
        }




        private static void DetectA52122()
        {
            var value   = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{467943E9-8D91-4CE4-871B-FB7489055423}", "DisplayName", "") as string;

            _Status     = value == "TELTATRA Announcer";

            // if A52122 is indeed detected, then set the display name used for uninstalling
            if (_Status == true)
            {
                _szDisplayName              = "TELTATRA Announcer";
            }
            else
            {
                _szDisplayName              = "";
            }
        }



        /// <summary>
        /// KillProcess will find a process name ( for example 'notepad') among a collection of running sevices/process and 
        /// kill the process
        /// </summary>
        /// <param name="name"> Name of process to kill</param>
        public static void KillProcess(string name)
        {
            Process[] processes = Process.GetProcessesByName(name);
            foreach (Process process in processes)
            {
                process.Kill();
                process.WaitForExit();
            }
        }




        /// <summary>
        /// This function will uninstall a program that was previously installed
        /// </summary>
        public static void RemoveA52122()
        {
            if (_Status == true)
            {
                InvokeUninstallProgram(_szDisplayName);

                int _waitoutcounter = 0;
                while(_Status == true && _waitoutcounter < 24)
                {
                    DetectA52122();
                    System.Threading.Thread.Sleep(1000);

                    if (_Status == false)
                    {
                        _waitoutcounter = 24;
                    }
                                 
                    _waitoutcounter ++;
                }
            }
        }




        /// <summary>
        /// Uninstalls an installed MSI product by its name
        /// </summary>
        /// <param name="programName"></param>
        private static void InvokeUninstallProgram(string programName)
        {
            string escapedName = (programName ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(string.Format("SELECT * FROM Win32_Product WHERE Name = '{0}'", escapedName));
            foreach (ManagementObject managementObject in managementObjectSearcher.Get())
            {
                try
                {
                    if (managementObject["Name"].ToString() == programName)
                    {
                        if (Convert.ToUInt32(managementObject.InvokeMethod("Uninstall", null)) == 0)
                        {
                            return;
                        }

                        throw new Exception("Unable to uninstall a targeted component of TELTATRA");
                    }
                }
                catch
                {
                    throw;
                }
            }
        }



        #endregion

    }





}
