/*
 * String helpers the BusinessCore uses: friendly names from type names, the digits of a phone or
 * country code, byte conversion, and removal of name parts.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TELTATRA.BusinessCore.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// "ModuleInformation" becomes "Module Information".
        /// </summary>
        public static string ExpandCamelCase(this string value) =>
            string.IsNullOrEmpty(value) ? value : Regex.Replace(value, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");

        /// <summary>
        /// The digits of the text, in order ("+1 (555) 010" gives "1555010").
        /// </summary>
        public static string GetNumericValue(this string value) =>
            new string((value ?? string.Empty).Where(char.IsDigit).ToArray());

        public static byte[] ToByteArray(this string value, Encoding encoding) => encoding.GetBytes(value);

        /// <summary>
        /// Removes every occurrence of each given part.
        /// </summary>
        public static string Remove(this string value, params string[] parts) =>
            parts.Aggregate(value, (current, part) => current.Replace(part, string.Empty));
    }
}
