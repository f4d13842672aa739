/*
 * Accepts either a text message or an AlarmEvent.
 */
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IDataSink
    {
        void SinkMessage(string message);
        void SinkData(AlarmEvent data);
    }
}
