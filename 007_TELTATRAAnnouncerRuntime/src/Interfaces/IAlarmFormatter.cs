using TELTATRA.Announcer.Runtime.AlarmBroadcasterServiceReference;
using TELTATRA.Announcer.Runtime.DataRepository.Models;

namespace TELTATRA.Announcer.Runtime.Interfaces
{
    public interface IAlarmFormatter
    {
        IAlarmFormatRepository AlarmFormatRepository { get; set; }
        ISayAsRepository SayAsRepository { get; set; }
        string FormatAlarm(AlarmEvent alarmEvent, AnnouncementCondition condition);
    }
}
