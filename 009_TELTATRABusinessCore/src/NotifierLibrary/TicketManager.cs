using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.NotifierLibrary
{
    public class TicketManager : ITicketManager
    {
        private const int MIN_TICKET_NUMBER = 100;
        public int CurMaxTicket { get; private set; } = 1000;

        private readonly object _lock = new object();
        private readonly Random _random = new Random();
        private readonly Dictionary<UniqueAlarmId, int> _ticketMap = new Dictionary<UniqueAlarmId, int>();

        public int Count { get { lock (_lock) { return _ticketMap.Count; } } }

        // deallocate ticket for this _uniqueAlarmId, if it's allocated (or ignore it did not allocate for it because of a config error or something else)
        public void FreeTicket(UniqueAlarmId alarmId)
        {
            lock (_lock)
            {
                var removed = _ticketMap.Remove(alarmId);
                if (removed)
                {
                    AdjustRange();
                }
            }
        }

        public UniqueAlarmId GetAlarmId(int ticket)
        {
            lock (_lock)
            {
                return _ticketMap.Where(kvp => kvp.Value == ticket).Select(kvp => kvp.Key).FirstOrDefault();
            }
        }

        // if this input uniqueAlarmID has already been assigned a ticket number, return that same number
        // otherwise, create a new ticket number and save the association in our dictionary
        public int GetTicket(UniqueAlarmId alarmId)
        {
            lock (_lock)
            {
                var ticket = 0;
                if (!_ticketMap.ContainsKey(alarmId))
                {
                    ticket = GenerateTicketNumber();
                    Logger.Log(LogType.Trace, 0,(int)LogEvent.GENERALMESSAGE, StringResourceCore.Resources.StringResources.TicketManager_GetTicket_Generated_Ticket, ticket);
                    _ticketMap.Add(alarmId, ticket);
                }
                else
                {
                    ticket = _ticketMap[alarmId];
                    Logger.Log(LogType.Trace, 0, (int)LogEvent.GENERALMESSAGE, StringResourceCore.Resources.StringResources.TicketManager_GetTicket_Retrieved_Ticket, ticket);
                }

                return ticket;
            }
        }

        private int GenerateTicketNumber()
        {
            AdjustRange();

            var proposedTicket = _random.Next(MIN_TICKET_NUMBER, CurMaxTicket);
            // not very robust against a full or near full range of numbers

            while (_ticketMap.Values.Any(o => (o) == proposedTicket))
            {
                proposedTicket = proposedTicket < CurMaxTicket ? proposedTicket + 1 : MIN_TICKET_NUMBER;
            }
            return proposedTicket;
        }

        private void AdjustRange()
        {
            if (IsTicketSpaceFull())
            {
                CurMaxTicket *= 10;
            }
            else if (CanTicketSpaceBeShrunk())
            {
                CurMaxTicket /= 10;
            }
        }

        private bool CanTicketSpaceBeShrunk()
        {
            // if we have a number of currently assigned tickets that is less than 80% of the next smaller range
            // and our CurMaxTicket is larger than the smallest range of CurMaxTicket, then we should shrink the range by a factor of 10
            if ((_ticketMap.Count < ((CurMaxTicket / 10) - MIN_TICKET_NUMBER) * 0.8) && (CurMaxTicket / 10) > MIN_TICKET_NUMBER)
            {
                // before doing that, make sure there's no ticket number higher than the proposed new CurMaxTicket
                return _ticketMap.Values.OrderByDescending(o => (o)).FirstOrDefault() < CurMaxTicket / 10;
            }

            return false;
        }

        private bool IsTicketSpaceFull()
        {
            // if we have a number of currently assigned tickets that is 80% of the space, let's increase our ticket capacity by a factor of 10
            return _ticketMap.Count >= ((CurMaxTicket - MIN_TICKET_NUMBER) * 0.8);
        }

        private static TicketManager _instance = new TicketManager();
        public static TicketManager Singleton { get => _instance; set => _instance = value; }
    }
}
