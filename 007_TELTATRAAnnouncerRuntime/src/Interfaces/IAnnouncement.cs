using System;
using System.Threading.Tasks;
using TELTATRA.Announcer.Runtime.Models;
using TELTATRA.Core.WPF.Contracts;

namespace TELTATRA.Announcer.Runtime.Interfaces
{
    public interface IAnnouncement:IDisposable
    {
        event EventHandler Repeat;
        AnnouncerBroadcast Broadcast { get; }
        bool IsNew { get; }
        bool IsPlayed { get; set; }
        bool IsExpired { get; set; }
        IAudioManager AudioManager { get; set; }
        IAlarmFormatter AlarmFormatter { get; set; }
        ILogger Logger { get; set; }
        Guid SubscriptionStrategyId { get;}
        Task Play();
    }
}
