/*
 * An asynchronous mutual-exclusion lock: ExecuteAsync runs one delegate at a time, awaiting its
 * turn instead of blocking a thread. Services receive locks from IAsyncLockFactory so that each
 * guarded resource gets its own lock.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TELTATRA.Extensions
{
    /// <summary>
    /// Runs delegates one at a time: a caller awaits its turn instead of blocking a thread. The
    /// overloads that take a synchronous delegate run it while holding the lock.
    /// </summary>
    public interface IAsyncLock
    {
        Task ExecuteAsync(Action action);
        Task<T> ExecuteAsync<T>(Func<T> function);
        Task ExecuteAsync(Func<Task> function);
        Task<T> ExecuteAsync<T>(Func<Task<T>> function);
        Task ExecuteAsync(Action action, CancellationToken cancellationToken);
        Task ExecuteAsync(Func<Task> function, CancellationToken cancellationToken);
    }

    public interface IAsyncLockFactory
    {
        IAsyncLock Create();
    }

    public class AsyncLock : IAsyncLock
    {
        /// <summary>
        /// One slot, so at most one delegate holds the lock. It is not reentrant: a delegate that
        /// calls ExecuteAsync on the same lock waits forever.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Each public overload wraps its delegate as a Func&lt;Task&lt;T&gt;&gt;, with a dummy
        /// true result where there is none, so the waiting and releasing live only in the private
        /// ExecuteAsync.
        /// </summary>
        public Task ExecuteAsync(Action action) =>
            ExecuteAsync(() =>
            {
                action();
                return Task.FromResult(true);
            });

        public Task<T> ExecuteAsync<T>(Func<T> function) => ExecuteAsync(() => Task.FromResult(function()));

        public Task ExecuteAsync(Func<Task> function) =>
            ExecuteAsync(async () =>
            {
                await function();
                return true;
            });

        /// <summary>
        /// Passing CancellationToken.None selects the private overload, the only one taking this
        /// delegate and a token.
        /// </summary>
        public Task<T> ExecuteAsync<T>(Func<Task<T>> function) => ExecuteAsync(function, CancellationToken.None);

        public Task ExecuteAsync(Action action, CancellationToken cancellationToken) =>
            ExecuteAsync(() =>
            {
                action();
                return Task.FromResult(true);
            }, cancellationToken);

        public Task ExecuteAsync(Func<Task> function, CancellationToken cancellationToken) =>
            ExecuteAsync(async () =>
            {
                await function();
                return true;
            }, cancellationToken);

        private async Task<T> ExecuteAsync<T>(Func<Task<T>> function, CancellationToken cancellationToken)
        {
            // The token only cancels the wait: if it fires first, WaitAsync throws and the
            // delegate never runs. With ConfigureAwait(false), the delegate may start on a
            // thread-pool thread rather than the caller's context.
            await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                return await function();
            }
            finally
            {
                // Released in finally, so a delegate that throws still frees the lock, and its
                // exception reaches the awaiting caller.
                _semaphore.Release();
            }
        }
    }

    public class AsyncLockFactory : IAsyncLockFactory
    {
        /// <summary>
        /// Each call returns a new, independent lock; callers that must exclude each other have to
        /// share one instance.
        /// </summary>
        public IAsyncLock Create() => new AsyncLock();
    }
}
