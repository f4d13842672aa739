/*
 * Turns an alarm into the text the announcer speaks: the stored alarm format with its placeholders
 * filled from an AlarmFormatEvent made with the stored time format, then the Say As items applied.
 */
using System.Text.RegularExpressions;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Interfaces;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Managers;

public class AlarmFormatManager : IAlarmFormatter
{
    private static readonly AlarmFormatManager Instance = new();

    public static AlarmFormatManager Singleton => Instance;

    /// <summary>
    /// One placeholder per AlarmFormatEvent property, written as the property name in braces,
    /// e.g. {TagName} or {EventTime}.
    /// </summary>
    public static IReadOnlyList<AlarmProperty> AlarmProperties { get; } = typeof(AlarmFormatEvent).GetProperties()
        .Select(p => new AlarmProperty { Placeholder = "{" + p.Name + "}", PropertyName = p.Name })
        .ToList();

    public IAlarmFormatRepository AlarmFormatRepository { get; set; } = new AlarmFormatRepository();
    public ISayAsRepository SayAsRepository { get; set; } = new SayAsRepository();

    /// <summary>
    /// The condition's prefix is not part of the text; the announcement plays it first. Without a
    /// stored format the text is the alarm name followed by the condition description, or its
    /// name when there is no description.
    /// </summary>
    public string FormatAlarm(AlarmEvent alarmEvent, AnnouncementCondition condition)
    {
        var alarmFormat = AlarmFormatRepository.GetDefault().Result;
        string text;
        if (string.IsNullOrEmpty(alarmFormat?.AlarmFormatString))
        {
            var conditionText = string.IsNullOrEmpty(alarmEvent.Condition?.Description) ? alarmEvent.Condition?.Name : alarmEvent.Condition.Description;
            text = $"{alarmEvent.Alarm?.Name} {conditionText}";
        }
        else
        {
            var formatEvent = new AlarmFormatEvent(alarmEvent, alarmFormat.AlarmTimeFormat);
            // One pass, so a value that itself looks like a placeholder is spoken as it is; an
            // unknown placeholder stays as written.
            text = Regex.Replace(alarmFormat.AlarmFormatString, @"\{\w+\}", match =>
            {
                var property = AlarmProperties.FirstOrDefault(p => p.Placeholder == match.Value);
                return property is null ? match.Value : (string)typeof(AlarmFormatEvent).GetProperty(property.PropertyName).GetValue(formatEvent) ?? string.Empty;
            });
        }

        return ApplySayAs(text);
    }

    /// <summary>
    /// Each item replaces its original text where it stands as a whole word (HI does not touch
    /// HIHI or THIS), ignoring case unless the item is case sensitive.
    /// </summary>
    private string ApplySayAs(string text)
    {
        var sayAs = SayAsRepository.GetDefault().Result;
        if (sayAs?.SayAsItems is null) return text;

        foreach (var item in sayAs.SayAsItems.Where(i => !string.IsNullOrEmpty(i.OriginalText)))
        {
            var options = item.IsCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase;
            text = Regex.Replace(text, $@"(?<!\w){Regex.Escape(item.OriginalText)}(?!\w)", _ => item.ConvertedText ?? string.Empty, options);
        }

        return text;
    }
}
