/*
 * Contract for one announcement built from a Broadcast. It tracks new, played and expired state,
 * plays asynchronously, raises Repeat, and is disposable.
 */
using System;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Interfaces
{
    public interface IAnnouncement:IDisposable
    {
        event EventHandler Repeat;
        Broadcast Broadcast { get; }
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
