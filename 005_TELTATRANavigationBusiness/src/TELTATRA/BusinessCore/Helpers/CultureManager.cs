using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TELTATRA.BusinessCore.Helpers
{
    /// <summary>
    /// The user interface languages of TELTATRA Software (Belarusian stays hidden until IncludeBelarusian is set)
    /// </summary>
    public static class CultureManager
    {
        private const string BelarusianCultureCode = "be-BY";

        private static readonly string[] CultureCodes = { "en-US", "ar", "be-BY", "de", "es", "fr", "he-IL", "it-IT", "pt", "zh-Hans" };

        public static bool IncludeBelarusian { get; set; }

        /// <summary>
        /// Gets every supported culture code with its language name
        /// </summary>
        public static Dictionary<string, string> GetCultureCodeAndLanguageNames()
        {
            return CultureCodes.ToDictionary(code => code, code => new CultureInfo(code).NativeName);
        }

        /// <summary>
        /// Gets the language names offered to the user
        /// </summary>
        public static List<string> GetSystemUiLanguageNames()
        {
            return GetCultureCodeAndLanguageNames()
                .Where(c => IncludeBelarusian || c.Key != BelarusianCultureCode)
                .Select(c => c.Value).ToList();
        }

        public static string GetLanguageNameForCultureCode(string cultureCode)
        {
            return GetCultureCodeAndLanguageNames().FirstOrDefault(c => string.Equals(c.Key, cultureCode, StringComparison.OrdinalIgnoreCase)).Value;
        }

        public static string GetCultureCodeForLanguageName(string languageName)
        {
            return GetCultureCodeAndLanguageNames().FirstOrDefault(c => c.Value == languageName).Key;
        }
    }
}
