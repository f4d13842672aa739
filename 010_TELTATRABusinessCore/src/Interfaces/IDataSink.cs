/*
 * Receiver with two entry points, one for a text message and one for an AlarmEvent.
 */
using System.Diagnostics.CodeAnalysis;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.MessageData;
using Csla;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IDataSink
    {
        void SinkMessage(string message);
        void SinkData(AlarmEvent data);
    }
}
