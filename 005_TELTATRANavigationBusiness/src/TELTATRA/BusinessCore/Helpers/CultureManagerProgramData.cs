using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Globalization;
using System.Threading;
using TELTATRA.BusinessCore.Extensions;

namespace TELTATRA.BusinessCore.Helpers
{
    public static class CultureManagerProgramData
    {
        private static readonly string Win911ProgramData = $@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\TELTATRA Software";
        private static readonly string Win911LocalizationPath = $@"{Win911ProgramData}\Localization";
        private static readonly string Win911LanguageFile = @"Language.txt";
        private static readonly string Win911LanguagePath = $@"{Win911LocalizationPath}\{Win911LanguageFile}";

        /// <summary>
        /// Gets the list of Culture Codes supported by TELTATRA Software
        /// </summary>
        public static List<string> Cultures => CultureManager.GetCultureCodeAndLanguageNames().Keys.ToList();

        /// <summary>
        /// Gets the CultureInfo from the Programdata folder
        /// </summary>
        public static CultureInfo CultureInfo => new CultureInfo(GetCultureFromProgramData());

        /// <summary>
        /// Gets the awaited CultureInfo from the Programdata folder
        /// </summary>
        public static CultureInfo CultureInfoAwaited => new CultureInfo(Task.Run(() => GetCultureFromProgramDataAsync()).GetAwaiter().GetResult());

        /// <summary>
        /// Gets the culture code from the Programdata folder file (Language.txt)
        /// </summary>
        /// <returns>Returns the cultureCode or en-US as the default fallback</returns>
        public static string GetCultureFromProgramData()
        {
             return GetCultureFromProgramDataAsync().RunSync();
        }

        /// <summary>
        /// Gets the culture code from the Programdata folder file (Language.txt)
        /// </summary>
        /// <returns>A Task that returns the cultureCode or en-US as the default fallback</returns>
        public static async Task<string> GetCultureFromProgramDataAsync()
        {
            var cultureCode = string.Empty;
            try
            {
                if (File.Exists(Win911LanguagePath))
                {
                    try
                    {
                        cultureCode = ReadLanguageFromFile();
                    }
                    catch (IOException e)
                    {
                        int count = 0;

                        // Retry loop if IO Exception (File busy)
                        do
                        {
                            try
                            {
                                count++;
                                Logger.Log(LogType.Status, e.Message);
                                await Task.Delay(200);
                                cultureCode = ReadLanguageFromFile();
                            }
                            catch (IOException ex)
                            {
                                Logger.LogException(ex, 0, "Unable to read from " + Win911LanguagePath);
                            }
                        }
                        while (string.IsNullOrWhiteSpace(cultureCode) && count <= 5);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, 0);
            }


            // default to en-US if cultureCode is still an empty string
            if (string.IsNullOrWhiteSpace(cultureCode) || !Cultures.Any(c => c.Equals(cultureCode, StringComparison.OrdinalIgnoreCase)))
            {
                Logger.Log(LogType.Warning, Win911LanguageFile + " does not exist, is empty, or has an unsupported culture code. Defaulting to 'en-US'");
                cultureCode = "en-US";
            }

            return cultureCode;
        }

        /// <summary>
        /// Reads the culture code from the language file in the ProgramData folder 
        /// </summary>
        /// <returns>The culture code if available, otherwise an empty string</returns>
        private static string ReadLanguageFromFile()
        {
            var cultureCode = string.Empty;

            using (var sourceStream = File.Open(Win911LanguagePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var buffer = new byte[sourceStream.Length];
                sourceStream.Read(buffer, 0, (int)sourceStream.Length);
                cultureCode = Encoding.UTF8.GetString(buffer);
            }

            return cultureCode;
        }

        /// <summary>
        /// Saves the culture to the ProgramData folder
        /// </summary>
        /// <param name="cultureCode">The culturecode as a string</param>
        public static async void SaveCultureToProgramData(string cultureCode)
        {
            if (Directory.Exists(Win911LocalizationPath))
            {
                var bytes = Encoding.UTF8.GetBytes(cultureCode);

                try
                {
                    using (var sourceStream = File.Open(Win911LanguagePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        try
                        {
                            sourceStream.Lock(0, 1);
                        }
                        catch (IOException)
                        {
                            Logger.Log(LogType.Status, 0, "Unable to write to " + Win911LanguagePath + " due to file Lock. Skipping write to file.");
                            return;
                        }

                        try
                        {
                            sourceStream.SetLength(0);
                            await sourceStream.WriteAsync(bytes, 0, bytes.Length);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException(ex, 0, "Unable to write to " + Win911LanguagePath);
                        }
                    }
                }
                catch (IOException e)
                {
                    Logger.Log(LogType.Status, 0, $"Unable to write to {Win911LanguagePath}. Skipping write to file. \n{e}" );
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, 0, "Unable to write to " + Win911LanguagePath);
                }
            }
            else
            {
                Logger.Log(LogType.Critical, Win911LanguagePath + " does not exist. Unable to save language selection.");
            }
        }
    }
}
