/*
 * Turns event-delivered messages into reads that can be awaited. Each message that passes the
 * filter predicate is written to an unbounded channel, whether it comes from the subscribed
 * IMessageEvent or from a direct EnqueueMessage call. WaitForMessage hands the messages out in
 * arrival order, one per call. Dispose detaches the event handler but leaves any buffered messages
 * in place.
 */
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.Helpers
{
    public sealed class AsyncMessage<TMessage> : IDisposable
    {
        private readonly IMessageEvent<TMessage> _messageEvent;
        private readonly Func<TMessage, bool> _isExpectedMessageDelegate;
        private readonly EventHandler<EventArgs<TMessage>> _messageReceivedHandler;
        private readonly Channel<TMessage> _buffer;
        /// <summary>
        /// Exposes the same delegate instance that was subscribed, so callers can attach it to
        /// other events and later detach it by reference.
        /// </summary>
        public EventHandler<EventArgs<TMessage>> EventHandler => _messageReceivedHandler;

        public AsyncMessage(Func<TMessage, bool> isExpectedMessage, IMessageEvent<TMessage> messageEvent = null)
        {
            _buffer = Channel.CreateUnbounded<TMessage>();
            _isExpectedMessageDelegate = isExpectedMessage;
            _messageEvent = messageEvent;
            // Kept in a field so that Dispose can unsubscribe the identical delegate.
            _messageReceivedHandler = MessageReceivedHandler;
            if (_messageEvent != null)
            {
                _messageEvent.MessageEvent += _messageReceivedHandler;
            }
        }

        /// <summary>
        /// Uses a filter that accepts every message.
        /// </summary>
        public AsyncMessage(IMessageEvent<TMessage> messageEvent = null) : this(_ => true, messageEvent) {}

        public async Task<TMessage> WaitForMessage(TimeSpan timeout, TMessage onTimeoutResponse = default)
        {
            try
            {
                // The timeout covers only the wait itself; a message that is already buffered is
                // returned at once.
                using (var timeoutSource = new CancellationTokenSource(timeout))
                {
                    return await _buffer.Reader.ReadAsync(timeoutSource.Token);
                }
            }
            catch (OperationCanceledException)
            {
                // A timeout is reported through the fallback value, which is default(TMessage)
                // unless one is given, rather than through an exception.
                return onTimeoutResponse;
            }
        }
        public async Task<TMessage> WaitForMessage(CancellationToken cancellationToken = default)
        {
            // Here, cancellation reaches the caller as an OperationCanceledException.
            return await _buffer.Reader.ReadAsync(cancellationToken);
        }

        public async Task EnqueueMessage(TMessage message)
        {
            if (_isExpectedMessageDelegate.Invoke(message))
            {
                // The channel is unbounded and never completed, so this write does not wait for a
                // reader.
                await _buffer.Writer.WriteAsync(message);
            }
        }

        private async void MessageReceivedHandler(object sender, EventArgs<TMessage> e)
        {
            await EnqueueMessage(e.Item);
        }

        public void Dispose()
        {
            if (_messageEvent != null)
            {
                _messageEvent.MessageEvent -= _messageReceivedHandler;
            }
        }
    }
}
