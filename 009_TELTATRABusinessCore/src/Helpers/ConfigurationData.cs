/*
 * Reads one appSettings entry from the application configuration file, logging any exception and
 * then returning an empty string.
 */
using System;
using System.Configuration;


namespace TELTATRA.BusinessCore.Helpers
{
    public static class ConfigurationData
    {
        public static string GetAppSetting(string key)
        {
            var returnValue = string.Empty;


            try
            {
                // A missing key does not throw; the indexer returns null, so callers can get null
                // rather than the empty default.
                returnValue = ConfigurationManager.AppSettings[key];
            }
            catch (Exception ex)
            { 
                    Logger.LogException(ex, (int)LogEvent.GETSTRINGDATA, (int)LogTask.GETPROPERTY, "The specified Key ({0}) could not be found.", key);
            }


            return returnValue;
        }
    }
}
