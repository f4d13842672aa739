/*
 * Wraps delegates so that their exceptions are logged instead of thrown. Safe awaits the work and
 * returns a GenericResult that holds either the value or the caught exception. Background starts
 * the work on a new task under the caller's current scheduler. AfterDelay debounces calls that
 * share a Guid, using DelaysPending as the only state shared between calls. The overloads without
 * a token forward to the token overloads with CancellationToken.None. Every path logs through
 * Logger.LogException with a stack trace captured when the wrapper is called.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Extensions
{
    public static class Run
    {
        public static SynchronizationContext UiSynchronizationContext { get; set; }

        public static async Task<GenericResult<T>> Safe<T>(this Func<Task<T>> function)
        {
            var result = await Safe<T>((_) => function.Invoke(), CancellationToken.None).ConfigureAwait(true);
            return result;
        }

        public static async Task<GenericResult<T>> Safe<T>(this Func<CancellationToken, Task<T>> function, CancellationToken cancellationToken)
        {
            // The trace is captured before the first await so the log shows the caller's frames
            // rather than those of the continuation.
            var stacktrace = new StackTrace();
            try
            {
                var result = await function.Invoke(cancellationToken).ConfigureAwait(true);
                return new GenericResult<T>(result);
            }
            catch (Exception e)
            {
                Logger.LogException(e, Logger.Operational, Logger.Background, $"Error executing in background from:\n{stacktrace}");
                return new GenericResult<T>(e);
            }
        }

        public static async Task<GenericResult> Safe(this Func<Task> function)
        {
            var result = await Safe((_) => function.Invoke(), CancellationToken.None).ConfigureAwait(true);
            return result;
        }

        public static async Task<GenericResult> Safe(this Func<CancellationToken, Task> function, CancellationToken cancellationToken)
        {
            var stacktrace = new StackTrace();
            try
            {
                await function.Invoke(cancellationToken).ConfigureAwait(true);
                return new GenericResult(true);
            }
            catch (Exception e)
            {
                Logger.LogException(e, Logger.Operational, Logger.Background, $"Error executing in background from:\n{stacktrace}");
                return new GenericResult(e);
            }
        }

        public static Task Background(this Action action)
        {
            // The wrapping lambda is never null, so a null action still starts a task that does
            // nothing, unlike the direct call below, which returns Task.CompletedTask.
            return Background((CancellationToken _) => action?.Invoke(), CancellationToken.None);
        }

        public static Task Background(this Action<CancellationToken> action, CancellationToken cancellationToken)
        {
            if (action == null)
                return Task.CompletedTask;

            var callingMethod = new StackTrace().ToString();

            // TaskScheduler.Current runs the work on the caller's current scheduler, not always
            // the thread pool. A token already cancelled before the start leaves the task
            // cancelled, and the action never runs.
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    action.Invoke(cancellationToken);
                }
                catch (Exception e)
                {
                    Logger.LogException(e, Logger.Operational, Logger.Background, $"Error executing in background from {callingMethod}");
                }
            }, cancellationToken, TaskCreationOptions.PreferFairness, TaskScheduler.Current);
        }

        public static Task Background(
            this Func<CancellationToken, Task> action,
            CancellationToken cancellationToken)
        {
            if (action == null)
                return Task.CompletedTask;

            var callingMethod = new StackTrace().ToString();

            // StartNew with an async lambda returns Task<Task>. Unwrap makes the returned task
            // finish when the awaited work ends, not at its first await.
            return Task.Factory.StartNew(async () =>
            {
                try
                {
                    await action.Invoke(cancellationToken).ConfigureAwait(true);
                }
                catch (Exception e)
                {
                    Logger.LogException(e, Logger.Operational, Logger.Background, $"Error executing in background from {callingMethod}");
                }
            }, cancellationToken, TaskCreationOptions.PreferFairness, TaskScheduler.Current).Unwrap();
        }

        #region Debounce

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<Guid, DateTime> DelaysPending = new System.Collections.Concurrent.ConcurrentDictionary<Guid, DateTime>();

        /// <summary>
        /// The debounced step only starts the action on a background task, so the returned task
        /// completes once the action is started, not when it finishes.
        /// </summary>
        public static async Task BackgroundAfterDelay(Action action, Guid reentrancyId, int delaySeconds = 5, [System.Runtime.CompilerServices.CallerMemberName] string caller = null)
        {
            await AfterDelay(action: () => action.Background(), reentrancyId, delaySeconds, caller).ConfigureAwait(true);
        }

        public static async Task<bool> AfterDelay(Action action, Guid reentrancyId, double delaySeconds = 5, [System.Runtime.CompilerServices.CallerMemberName] string caller = null)
        {
            var callingMethod = new StackTrace().ToString();

            var isUpdated = false;
            var programmed = DateTime.Now;
            // The update lambda runs only when the id is already pending. It marks this call as a
            // latecomer and keeps the later of the two times, which pushes back the pending run.
            DelaysPending.AddOrUpdate(reentrancyId, programmed, (key, current) =>
            {
                isUpdated = true;
                return current > programmed ? current : programmed;
            });

            // Another task is already handling the reentrancy id, so we can exit
            if (isUpdated)
                return false;

            var originalDelay = TimeSpan.FromSeconds(delaySeconds);
            var delay = TimeSpan.FromSeconds(delaySeconds);
            // Example with delaySeconds 5: a first call at 0s sleeps until 5s, and a second call
            // at 3s stores 3s. At 5s only 2s have passed, so the loop sleeps 3s more and runs the
            // action at 8s, 5s after the last call.
            do
            {
                await Task.Delay(delay).ConfigureAwait(true);

                var updated = DelaysPending[reentrancyId];
                var timePast = DateTime.Now - updated;
                isUpdated = timePast < originalDelay;
                if (isUpdated)
                {
                    delay = originalDelay - timePast;
                }
            } while (isUpdated);

            // The entry is removed before the action is invoked, so a call made while the action
            // runs starts a new cycle.
            DelaysPending.TryRemove(reentrancyId, out _);

            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                Logger.LogException(e, Logger.Operational, Logger.Background, $"Error executing programmed action with id {reentrancyId} from {callingMethod}");
            }

            // Only the call that ran the action gets true; calls that merged into a pending cycle
            // returned false.
            return true;
        }
        #endregion

        /// <summary>
        /// Executes provided work, optionally on a background task.
        /// </summary>
        public static async Task<T> Execute<T>(bool runInBackground, Func<T> work)
        {
            T result;
            // Task.Run moves the work to the thread pool. Otherwise it runs on the caller's thread
            // and the method completes without yielding.
            if (runInBackground)
                result = await Task.Run(work).ConfigureAwait(true);
            else
                result = work.Invoke();
            return result;
        }
    }
}
