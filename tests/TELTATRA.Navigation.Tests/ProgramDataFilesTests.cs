/*
 * These tests drive the shell's ProgramData-backed helpers against the real machine folder rather
 * than a temporary one. The language test saves a culture, polls until it reads back, checks that
 * an unknown culture read from the file comes back as "en-US", and checks that a save works again
 * after the file is deleted. The serial-number test checks that the value comes from the
 * System.info file, and that when the file is absent the result is an empty string and no file is
 * created.
 */
using System;
using System.IO;
using System.Threading;
using TELTATRA.BusinessCore.Helpers;
using Xunit;
using Cache = TELTATRA.Navigation.UI.WPF.Helpers.Cache;

namespace TELTATRA.Navigation.Tests
{
    /// <summary>
    /// The files the shell keeps under %ProgramData%\TELTATRA Software (Mono: /usr/share), written with the code's own paths
    /// </summary>
    [Collection("ProgramData")]
    public class ProgramDataFilesTests
    {
        /// <summary>
        /// Both tests build their paths from this folder and write to machine-wide state, so the
        /// ProgramData collection keeps them from running alongside other tests in that collection.
        /// </summary>
        private static readonly string Software = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TELTATRA Software";

        [Fact]
        public void TheLanguageIsSavedToAndReadFromTheLanguageFile()
        {
            var localization = Software + @"\Localization";
            var languageFile = localization + @"\Language.txt";
            Directory.CreateDirectory(localization);
            File.WriteAllText(languageFile, "en-US");
            try
            {
                CultureManagerProgramData.SaveCultureToProgramData("de");
                // This loop tries up to 50 times, 100 ms apart, so it waits at most about 5
                // seconds. A save that only becomes readable after the call returns still passes.
                for (var i = 0; i < 50 && CultureManagerProgramData.GetCultureFromProgramData() != "de"; i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal("de", CultureManagerProgramData.GetCultureFromProgramData());

                File.WriteAllText(languageFile, "xx-XX");
                // The file now holds a culture name that is not recognized, and the read is
                // expected to fall back to "en-US" rather than return the raw text.
                Assert.Equal("en-US", CultureManagerProgramData.GetCultureFromProgramData());

                // a missing language file is created on the first save
                File.Delete(languageFile);
                CultureManagerProgramData.SaveCultureToProgramData("fr");
                for (var i = 0; i < 50 && CultureManagerProgramData.GetCultureFromProgramData() != "fr"; i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal("fr", CultureManagerProgramData.GetCultureFromProgramData());
            }
            finally
            {
                // The language file is deleted rather than restored, so the test never leaves its
                // own value behind for the shell or for other tests.
                File.Delete(languageFile);
            }
        }

        [Fact]
        public void TheSerialNumberComesFromItsCacheFile()
        {
            var cacheFile = Software + @"\System.info";
            Directory.CreateDirectory(Software);
            File.WriteAllText(cacheFile, "4711");
            try
            {
                // With the cache file present, the serial is its exact text, "4711".
                Assert.Equal("4711", Cache.GetSerialNumber());

                // no cache and no licensed serial (the dongle stand-in refuses): nothing is cached
                File.Delete(cacheFile);
                Assert.Equal(string.Empty, Cache.GetSerialNumber());
                Assert.False(File.Exists(cacheFile));
            }
            finally
            {
                File.Delete(cacheFile);
            }
        }
    }
}
