/*
 * Keeps a serial number in a file under the common application data folder so that later calls
 * skip the license lookup. GetSerialNumber reads that file first and asks the license only when
 * the file is missing, unreadable or blank; a usable license value is written back for the next
 * call. File errors are logged and treated as no cached value, not thrown.
 */
using System;
using System.IO;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.Navigation.Business.Licensing;

namespace TELTATRA.Navigation.Business.Helpers
{
    public static class Cache
    {
        private static readonly string Win911CachePath = $@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\TELTATRA Software\System.info";

        public static string GetSerialNumber()
        {
            var serialNumber = GetCachedSerialNumber();

            if (string.IsNullOrWhiteSpace(serialNumber))
            {
                var licenseSerialNumber = License.Instance.SerialNumber.ToString();

                // Blank text or "0" from the license counts as no serial number: nothing is cached
                // and an empty string is returned, so the license is asked again on the next call.
                if (!string.IsNullOrWhiteSpace(licenseSerialNumber) && !licenseSerialNumber.Equals("0"))
                {
                    SaveSerialNumber(licenseSerialNumber);
                    return licenseSerialNumber;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return serialNumber;
            }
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
                if (File.Exists($@"{Win911CachePath}"))
                {
                    // The file text is returned as stored, with no trimming.
                    return File.ReadAllText(Win911CachePath);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e, 0, "Unable to read System Info file: "+ Win911CachePath);
                return string.Empty;
            }
        }
    }
}
