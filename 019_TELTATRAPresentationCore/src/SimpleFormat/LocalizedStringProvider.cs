/*
 * Looks up a resource string by key in a settable culture. If that yields nothing, it retries in a
 * fixed en-US culture.
 */
using System;
using System.Globalization;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.SimpleFormat
{
    public static class LocalizedStringProvider
    {
        public static CultureInfo Locale { get; set; }
        public static CultureInfo DefaultLocale { get; } = new("en-US");

        public static void SetCultureInfo(string targetLocale)
        {
            Locale = new CultureInfo(targetLocale);
        }

        public static string GetLocalizedString(string key)
        {
            if (string.IsNullOrEmpty(key)) return string.Empty;

            try
            {
                // If Locale was never set it is null, and ResourceManager then uses the thread's
                // current UI culture.
                var result = StringResources.ResourceManager.GetString(key, Locale);
                // A null or empty match triggers a second lookup in DefaultLocale, whose result is
                // returned as is.
                if (string.IsNullOrEmpty(result)) 
                    result = StringResources.ResourceManager.GetString(key, DefaultLocale);
                return result;
            }
            catch (Exception ex)
            {
                // A lookup failure is logged, and the caller gets an empty string rather than an
                // exception.
                Logger.LogException(ex, 0, 903);
            }

            return string.Empty;
        }
    }
}
