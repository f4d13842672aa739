using System;
using System.Globalization;
using System.IO;

namespace TELTATRA.BusinessCore.Culture
{
    /// <summary>
    /// The user interface culture chosen for TELTATRA Software (ProgramData\TELTATRA Software\Localization\Language.txt)
    /// </summary>
    public static class CultureManager
    {
        private static readonly string Win911LanguagePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TELTATRA Software", "Localization", "Language.txt");

        /// <summary>
        /// Gets the saved culture, en-US when none is saved or it is unknown
        /// </summary>
        public static CultureInfo CultureInfo
        {
            get
            {
                try
                {
                    var cultureCode = File.Exists(Win911LanguagePath) ? File.ReadAllText(Win911LanguagePath).Trim() : string.Empty;
                    return string.IsNullOrEmpty(cultureCode) ? new CultureInfo("en-US") : new CultureInfo(cultureCode);
                }
                catch (Exception)
                {
                    return new CultureInfo("en-US");
                }
            }
        }
    }
}
