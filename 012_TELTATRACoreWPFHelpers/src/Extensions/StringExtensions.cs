/*
 * net48 has no string.Contains(string, StringComparison).
 */
namespace TELTATRA.Core.WPF.Extensions
{
    using System;

    public static class StringExtensions
    {
        /// <summary>
        /// A null source throws NullReferenceException, because IndexOf is called on it directly.
        /// </summary>
        public static bool Contains(this string source, string value, StringComparison comparisonType) => source.IndexOf(value, comparisonType) >= 0;
    }
}
