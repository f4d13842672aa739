/*
 * Maps alarm ids to integer tickets and back, frees a ticket by alarm id, and exposes the ticket
 * count and the current highest ticket.
 */
using System.Diagnostics.CodeAnalysis;
using TELTATRA.BusinessCore.MessageData;
using Csla;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface ITicketManager
    {
        int CurMaxTicket { get; }
        int Count { get; }
        void FreeTicket(UniqueAlarmId alarmId);
        UniqueAlarmId GetAlarmId(int ticket);
        int GetTicket(UniqueAlarmId alarmId);
    }
}
