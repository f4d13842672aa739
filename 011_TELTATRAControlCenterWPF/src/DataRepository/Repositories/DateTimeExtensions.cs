/*
 * Reports whether a string parses as a TimeSpan, discarding the parsed value. Null gives false.
 */
using System;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    public static class DateTimeExtensions
    {
        public static bool IsValidTimeFormat(this string input)
        {
            return TimeSpan.TryParse(input, out _);
        }
    }
}
