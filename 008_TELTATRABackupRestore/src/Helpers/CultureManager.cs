/*
 * Picks the UI culture from the first line of Language.txt under the common application data
 * folder. It falls back to the first entry of Cultures when the file is missing, unreadable or
 * blank, or names an unlisted culture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TELTATRA.BackupRestore.Helpers
{
    public static class CultureManager
    {
        private static readonly string Win911ProgramData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TELTATRA Software";
        private static readonly string Win911LocalizationPath = Win911ProgramData + @"\Localization";
        private static readonly string Win911LanguageFile = "Language.txt";
        private static readonly string Win911LanguagePath = Win911LocalizationPath + @"\" + Win911LanguageFile;

        public static List<string> Cultures { get; set; } = new List<string> { "en-US", "ar", "be-BY", "de", "es", "fr", "he-IL", "it-IT", "pt", "zh-Hans" };
        public static string GetCultureFromProgramData()
        {
            var cultureCode = string.Empty; 
            try
            {
                if (File.Exists(Win911LanguagePath))
                {
                    using (var sr = File.OpenText(Win911LanguagePath))
                    {
                        cultureCode = sr.ReadLine();
                    }
                }
            }
            catch(Exception e)
            {
                // Read errors are logged by message only and then handled the same way as a
                // missing file.
                Logger.WriteLogEntry(e.Message);
            }

            // The match is exact and case-sensitive with no trimming, so "en-us" or " de" falls
            // back; an empty file makes ReadLine return null, which also falls back.
            if (string.IsNullOrWhiteSpace(cultureCode) || !Cultures.Any(c => c.Equals(cultureCode)))
            {
                Logger.WriteLogEntry(Win911LanguageFile + " does not exist, is empty, or has an unsupported culture code. Defaulting to 'en-US'");
                cultureCode = Cultures.FirstOrDefault();
            }

            Logger.WriteLogEntry("Getting culture code " + cultureCode + " from ProgramData");

            return cultureCode;
        }
    }
}
