using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.PresentationCore.Helpers;

public class AsyncResponse<T, TEvent> : IDisposable
{
    private readonly Func<TEvent, GenericResult<T>> _onIsExpectedMessage;
    private readonly Action<EventHandler<TEvent>> _onDetachHandler;

    private readonly TaskCompletionSource<T> _responseCompletionSource = new();

    /// <summary>
    /// AsyncResponse constructor where we register a generic event handler to return the expected message.
    /// </summary>
    public AsyncResponse(Func<TEvent, GenericResult<T>> onIsExpectedMessage,
        Action<EventHandler<TEvent>> onAttacheHandler, Action<EventHandler<TEvent>> onDetachHandler)
    {
        _onDetachHandler = onDetachHandler;
        _onIsExpectedMessage = onIsExpectedMessage;

        //Attach callBack method to event handler and invoke provided delegate
        onAttacheHandler.Invoke(HandleMessageReceived);
    }
    
    public async Task<T> WaitResponse(TimeSpan timeout, T onTimeoutResponse = default(T))
    {
        if (timeout != TimeSpan.MaxValue && timeout != TimeSpan.Zero && timeout.TotalMilliseconds < Int32.MaxValue)
        {
            Task.Delay(timeout).ContinueWith(t => _responseCompletionSource.TrySetResult(onTimeoutResponse));
        }
        var result = await _responseCompletionSource.Task;
        _onDetachHandler.Invoke(HandleMessageReceived);
        return result;
    }

    public void Dispose()
    {
        _onDetachHandler.Invoke(HandleMessageReceived);
    }

    private void HandleMessageReceived(object? sender, TEvent e)
    {
        var data = _onIsExpectedMessage.Invoke(e);
        //If this is the expected message, resolve the task using the received data
        if (data.Succeeded)
        {
            _responseCompletionSource.TrySetResult(data.Result);
        }
    }
}
