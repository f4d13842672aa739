/*
 * Contract for a component tied to one DispatcherItem that talks to the alarm broadcaster service.
 * It can be started, stopped and kept alive, and exposes the logger, audio manager and queue
 * manager it uses.
 */
namespace TELTATRA.Announcer.Runtime.Interfaces
{
    using System.Threading.Tasks;
    using TELTATRA.Announcer.Runtime.AlarmBroadcasterServiceReference;
    using TELTATRA.Announcer.Runtime.DataRepository.Models;
    using TELTATRA.Announcer.Runtime.Models;
    using TELTATRA.Core.WPF.Contracts;
    using System;
    using System.Collections.Concurrent;

    public interface IAlarmReceiver
    {
        ILogger Logger { get; set; }
        IAlarmBroadcasterClient AlarmBroadcasterClient { get; }
        IAudioManager AudioManager { get; set; }
        IPlaybackQueueManager QueueManager { get; set; }
        /// <summary>
        /// Takes the callback object that receives the service's duplex notifications and returns
        /// the client used to call the service.
        /// </summary>
        Func<IAlarmBroadcasterCallback, IAlarmBroadcasterClient> BroadcasterClientFactory { get; set; }
        DispatcherItem DispatcherItem { get; }
        Task<GenericResult> Start();
        Task Stop(bool hardStop = false);
        void StartKeepAlive();
    }
}
