/*
 * Turns plain alert text into SSML for speech synthesis. CorrectPronunciations rewrites a few
 * words with resource text, emphasis or phoneme markup. GetSsml runs those corrections and wraps
 * the result in a speak element whose language comes from the chosen voice.
 */
using System.Diagnostics.CodeAnalysis;
using System.Speech.Synthesis;
using System.Text.RegularExpressions;
using TELTATRA.Core.WPF.Resources;

namespace TELTATRA.Core.WPF.Helpers
{
    public static class SsmlHelper
    {
        /// <summary>
        /// Returns a speech synthesis markup string with corrected voice pronunciations
        /// </summary>
        /// <param name="input">Plain message string</param>
        /// <returns>SSML string</returns>
        [SuppressMessage("Ordering Rules", "SA1204:Static elements must appear before instance elements", Justification = "Conflicting with compatibility rule SA1121")]
        public static string CorrectPronunciations(string input)
        {
            // Each replacement ignores case and also matches inside longer words. The matched text
            // is replaced whole, so "Tag INACTIVE" becomes "Tag <emphasis level='strong'> in
            // </emphasis> active" and the original case is lost.
            input = Regex.Replace(input, @"TELTATRA", CoreStrings.Message_WinNineOneOne, RegexOptions.IgnoreCase);
            input = Regex.Replace(input, @"inactive", @"<emphasis level='strong'> in </emphasis> active", RegexOptions.IgnoreCase);
            // Gives the synthesizer an explicit IPA pronunciation, while the text inside the
            // element stays the plain word.
            input = Regex.Replace(input, @"unacknowledged", @"<phoneme alphabet='ipa' ph='ˈʌnækˌnɒlɪdʒd'> unacknowledged </phoneme>", RegexOptions.IgnoreCase);
            return input;
        }

        /// <summary>
        /// Returns a speech synthesis markup string with corrected voice pronunciations
        /// </summary>
        /// <param name="data">Plain message string</param>
        /// <returns>SSML string</returns>
        public static string GetSsml(string data, VoiceInfo voiceInfo)
        {
            var newData = CorrectPronunciations(System.Security.SecurityElement.Escape(data));
            // The language attribute takes only the two-letter code of the voice's culture, so
            // en-US gives "en". A 444 ms pause comes before the text, which forms one paragraph of
            // one sentence. A null voiceInfo throws when Culture is read.
            return $"<speak version=\"1.0\" xmlns=\"http://www.w3.org/2001/10/synthesis\" xml:lang=\"{voiceInfo.Culture.TwoLetterISOLanguageName}\"><break time=\"444ms\"/><p><s>{newData}</s></p></speak>";
        }
    }
}
