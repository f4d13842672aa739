/*
 * Event source that raises MessageEvent with an EventArgs<TMessage> carrying the message.
 */
using System.Diagnostics.CodeAnalysis;
using TELTATRA.BusinessCore.EventArguments;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IMessageEvent<TMessage>
    {
        event System.EventHandler<EventArgs<TMessage>> MessageEvent;
    }
}
