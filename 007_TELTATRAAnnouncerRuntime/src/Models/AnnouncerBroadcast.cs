/*
 * Tags a copied broadcast with a dispatcher item id, so that dispatcher's settings can later be
 * looked up for that broadcast.
 */
using System;
using TELTATRA.Announcer.Runtime.AlarmBroadcasterServiceReference;

namespace TELTATRA.Announcer.Runtime.Models
{
    public class AnnouncerBroadcast : Broadcast
    {
        public AnnouncerBroadcast(Broadcast broadcast, Guid dispatcherItemId)
        {
            DispatcherItemId = dispatcherItemId;
            AlarmEvent = broadcast.AlarmEvent;
            StrategyId = broadcast.StrategyId;
            ExtensionData = broadcast.ExtensionData;
        }

        public Guid DispatcherItemId { get; set; }
    }
}
