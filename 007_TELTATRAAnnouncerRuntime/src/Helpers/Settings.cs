/*
 * Reads the audio latency in milliseconds from appSettings on every access, falling back to 100.
 */
using System;
using System.Configuration;

namespace TELTATRA.Announcer.Runtime.Helpers
{
    public static class Settings
    {
        public const int DefaultLatency = 100;
        public const string LatencyKey = "AudioLatencyMilliseconds";

        public static int Latency {
            get
            {
                var success = Int32.TryParse(ConfigurationManager.AppSettings[LatencyKey], out int parsedSetting);
                // A missing key or text like "abc" gives 100; any integer, including 0 or a
                // negative, is returned as written.
                if (!success)
                    return DefaultLatency;

                return parsedSetting;
            }
        }
    }    
}
