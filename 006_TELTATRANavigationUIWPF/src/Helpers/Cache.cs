/*
 * Caches a license serial number in a plain text file under the common application data folder.
 * GetSerialNumber reads the file first. If the file is missing or holds only whitespace, it falls
 * back to the serial number of the current license, writes that to the file and returns it. File
 * read and write failures are logged rather than thrown, and each is treated as an empty cache.
 */
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.Navigation.Business;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.PresentationCore;
using System;
using System.IO;
using TELTATRA.PresentationCore.Helpers;

namespace TELTATRA.Navigation.UI.WPF.Helpers
{
    public static class Cache
    {
        /// <summary>
        /// Built once when the type is initialised. File.WriteAllText does not create missing
        /// folders, so a missing parent folder ends in the logged write failure.
        /// </summary>
        private static readonly string Win911CachePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TELTATRA Software\\System.info";

        public static string GetSerialNumber()
        {
            var serialNumber = GetCachedSerialNumber();
            if (string.IsNullOrWhiteSpace(serialNumber))
            {
                // A null License gives null through the ?. operator, which falls through to the
                // empty result below.
                var registrySerialNumber = LicenseInfo.Singleton.License?.SerialNumber.ToString();
                // A serial of "0" counts as no license. It is neither cached nor returned, so the
                // caller gets an empty string and the file stays unwritten.
                if (!string.IsNullOrWhiteSpace(registrySerialNumber) && !Equals(registrySerialNumber, "0"))
                {
                    SaveSerialNumber(registrySerialNumber);
                    return registrySerialNumber;
                }

                return string.Empty;
            }

            return serialNumber;
        }

        private static void SaveSerialNumber(string serialNumber)
        {
            try
            {
                File.WriteAllText(Win911CachePath, serialNumber);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, 0, "Unable to write to System Info file: " + Win911CachePath);
            }
        }

        private static string GetCachedSerialNumber()
        {
            try
            {
                if (File.Exists(Win911CachePath))
                {
                    // Returns the file content untrimmed. Content that is only whitespace is
                    // treated as a cache miss by GetSerialNumber.
                    return File.ReadAllText(Win911CachePath);
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, 0, "Unable to read System Info file: " + Win911CachePath);
                return string.Empty;
            }
        }
    }
}
