using System.Linq;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Declares the members needed by the ticket managers
    /// in all versions of the GeneralAlarmSubscription class.
    /// </summary>
    public interface ITicketManager
    {
        /// <summary>
        /// Gets the current maximum ticket that has been assigned.
        /// </summary>
        int CurMaxTicket { get; }


        /// <summary>
        /// Gets the number of tickets currently in use.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Frees the ticket held by the given alarm Id.
        /// </summary>
        /// <param name="alarmId">Id to free.</param>
        void FreeTicket(UniqueAlarmId alarmId);

        /// <summary>
        /// Get the alarm Id from the given ticket number.
        /// </summary>
        /// <param name="ticket">ID from 0 to 65535.</param>
        /// <returns>Alarm Id assigned to the ticket; empty Id if not found.</returns>
        UniqueAlarmId GetAlarmId(int ticket);

        /// <summary>
        /// Gets or creates a new ticket for a push button alarm.
        /// VR #1295 Found that a TIM client, that timed out on
        /// a login request, still gets the ticket for an acked
        /// alarm. This messes the next push button report because
        /// it sends the acked alarm instead of the live one.
        /// </summary>
        /// <param name="alarmId">Id of currently reacted-to alarm</param>
        /// <returns>Ticket number to send with a clear push button alarm.</returns>
        int GetTicket(UniqueAlarmId alarmId);

    }
}
