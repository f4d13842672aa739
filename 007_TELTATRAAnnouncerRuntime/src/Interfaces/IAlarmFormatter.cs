/*
 * Contract for turning an AlarmEvent into text for a given AnnouncementCondition. The format and
 * say-as repositories are supplied through settable properties.
 */
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Interfaces
{
    public interface IAlarmFormatter
    {
        IAlarmFormatRepository AlarmFormatRepository { get; set; }
        ISayAsRepository SayAsRepository { get; set; }
        string FormatAlarm(AlarmEvent alarmEvent, AnnouncementCondition condition);
    }
}
