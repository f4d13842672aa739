/*
 * Lists seven time and date display layouts, from short time alone to long date with long time.
 */
namespace TELTATRA.Announcer.Runtime.DataRepository.Models
{
    using System.ComponentModel.DataAnnotations;

    public enum TimeFormatType
    {
        ShortTime,
        LongTime,
        LongDate,
        ShortDateShortTime,
        ShortDateLongTime,
        LongDateShortTime,
        LongDateLongTime
    }
}
