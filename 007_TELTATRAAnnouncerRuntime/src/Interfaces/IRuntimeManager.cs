/*
 * Contract for the component that starts and stops the runtime. It holds the connectivity and
 * subscription repositories and the current list of alarm receivers.
 */
namespace TELTATRA.Announcer.Runtime.Interfaces
{
    using System.Threading.Tasks;
    using TELTATRA.Announcer.Runtime.AlarmBroadcasterServiceReference;
    using System.Collections.Generic;
    using System;
    using TELTATRA.Announcer.Runtime.DataRepository.Models;
    using TELTATRA.Core.WPF.Contracts;

    public interface IRuntimeManager
    {
        ILogger Logger { get; set; }
        IConnectivityRepository ConnectivityRepository { get; set; }
        ISubscriptionRepository SubscriptionRepository { get; set; }
        /// <summary>
        /// Builds one receiver from a DispatcherItem together with a list of
        /// AnnouncementConditions.
        /// </summary>
        Func<DispatcherItem, List<AnnouncementCondition>, IAlarmReceiver> AlarmReceiverFactory { get; set; }
        List<IAlarmReceiver> AlarmReceivers { get; set; }
        Task<GenericResult> Start();
        Task Stop();
    }
}
