/*
 * Reads the SQL server and logical system names stored as values under one fixed CLSID key in the
 * Wow6432Node part of HKEY_LOCAL_MACHINE. Each method opens the key read-only and returns an empty
 * string when the value cannot be read.
 */
using System;
using Microsoft.Win32;
using TELTATRA.BackupRestore.Helpers;

namespace TELTATRA.BackupRestore.Managers
{
    public static class RegistryManager
    {
        private const string BASE_KEY = @"SOFTWARE\Wow6432Node\Classes\CLSID\{28348216-4658-427C-AD63-EBADD20F1ED2}";

        public static string GetSqlServer()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(BASE_KEY, false))
                {
                    // A missing key makes OpenSubKey return null and a missing value makes
                    // GetValue return null, so either case throws here; the catch logs the
                    // exception and returns an empty string.
                    return key.GetValue("SQLServer").ToString();
                }
            }
            catch (Exception e)
            {
                Logger.WriteLogEntry(e.ToString());
                return string.Empty;
            }
        }
        public static string GetLogicalSystem()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(BASE_KEY, false))
                {
                    return key.GetValue("LogicalSystem").ToString();
                }
            }
            catch (Exception e)
            {
                Logger.WriteLogEntry(e.ToString());
                return string.Empty;
            }
        }
    }
}
