/*
 * Runs delegates while holding a SemaphoreSlim slot, so at most initialCount of them execute at
 * once; with a count of 1 they run one at a time. Failures become logged warnings and, for the
 * returning overloads, failed GenericResults instead of exceptions. The finally block releases the
 * slot after every run.
 */
namespace TELTATRA.BusinessCore.Helpers;


[Obsolete("Delete it")]
public class SemaphoreSlimWrapper : ISemaphoreSlimWrapper, IDisposable
{
    private readonly SemaphoreSlim _semaphoreSlim;
    /// <summary>
    /// maxCount defaults to int.MaxValue, so the limit is set by initialCount alone.
    /// </summary>
    public SemaphoreSlimWrapper(int initialCount, int maxCount = int.MaxValue)
    {
        _semaphoreSlim = new SemaphoreSlim(initialCount, maxCount);
    }

    public async Task<GenericResult<T>> Run<T>(Func<Task<T>> function)
    {
        try
        {
            // The wait sits inside the try block, so the finally releases the slot whatever the
            // delegate does. An exception from the delegate is logged and returned as a failed
            // result.
            await _semaphoreSlim.WaitAsync();
            var result = await function.Invoke();
            return new GenericResult<T>(result);
        }
        catch (Exception e)
        {
            Logger.LogException(e, (int)LogType.Warning, (int)WIN911Exception.GeneralLogException);
            return new GenericResult<T>(e);
        }
        finally
        {
            _semaphoreSlim.Release();
        }
    }
    public async Task<GenericResult> Run(Func<Task> function)
    {
        try
        {
            await _semaphoreSlim.WaitAsync();
            await function.Invoke();
            return new GenericResult(true);
        }
        catch (Exception e)
        {
            Logger.LogException(e, (int)LogType.Warning, (int)WIN911Exception.GeneralLogException);
            return new GenericResult(e);
        }
        finally
        {
            _semaphoreSlim.Release();
        }
    }

    /// <summary>
    /// The Action runs synchronously while the slot is held. Its exceptions are logged and
    /// swallowed, so callers get no failure signal.
    /// </summary>
    public async Task Run(Action action)
    {
        try
        {
            await _semaphoreSlim.WaitAsync();
            action.Invoke();
        }
        catch (Exception e)
        {
            Logger.LogException(e, (int)LogType.Warning, (int)WIN911Exception.GeneralLogException);
        }
        finally
        {
            _semaphoreSlim.Release();
        }
    }


    #region Dispose Code

    /// <summary>
    /// Implement IDisposable. Do not make this method virtual.
    /// A derived class should not be able to override this method.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Protected implementation of Dispose pattern.
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing)
    {
        // Only the disposing path frees the semaphore; the class defines no finalizer that would
        // pass false.
        if (disposing)
        {
            _semaphoreSlim?.Dispose();
        }
    }
    #endregion
}
