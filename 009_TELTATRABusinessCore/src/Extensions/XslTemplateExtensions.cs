/*
 * Maps a template's DateTimeFormat to a .NET standard format string, or to the template's own
 * CustomDateTimeFormat when Custom is chosen.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.Extensions
{
    public static class XslTemplateExtensions
    {
        public static string GetDateTimeFormat(this IXslTemplateView xslTemplate)
        {
            // A null template makes the switch value null, which matches no case and falls to "T",
            // so Custom is reached only with a template present.
            switch (xslTemplate?.DateTimeFormat)
            {
                // "g" and "G" are both date-and-time patterns, with short and long time
                // respectively.
                case (DateTimeFormatType.ShortDate):
                    return "g";
                case (DateTimeFormatType.FullDate):
                    return "G";
                case (DateTimeFormatType.ShortTime):
                    return "t";
                case (DateTimeFormatType.FullTime):
                    return "T";
                case (DateTimeFormatType.Custom):
                    return xslTemplate.CustomDateTimeFormat;
                default:
                    return "T";
            }
        }
    }
}
