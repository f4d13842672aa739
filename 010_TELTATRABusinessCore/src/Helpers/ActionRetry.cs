/*
 * Runs an asynchronous action that reports success as a bool, and keeps re-running it until it
 * returns true or the cancellation token fires. Start makes the first call with no delay. After
 * that, ExecuteRetry uses the shared attempt counter to pick a configuration from the list, waits
 * that entry's delay, calls the action again, and logs the failure if the entry asks for it. Once
 * the counter runs past the end of the list, the last entry is reused for every further attempt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.Helpers
{
    public class ActionRetry : IActionRetry
    {
        private readonly Func<Task<bool>> _actionDelegate;
        private readonly List<ActionRetryConfiguration> _attemptsConfiguration;
        private readonly ILogger _logger;
        /// <summary>
        /// Index of the configuration for the next retry. It starts at 0, so the first retry uses
        /// the first entry.
        /// </summary>
        private readonly IConcurrent<int> _currentAttempt = new Concurrent<int>(0);

        public ActionRetry(Func<Task<bool>> actionDelegate, List<ActionRetryConfiguration> configuration,
            ILogger logger)
        {
            _actionDelegate = actionDelegate ?? throw new ArgumentNullException(nameof(actionDelegate));

            // An empty list is rejected because GetAttemptConfiguration falls back to Last(),
            // which needs at least one entry.
            if (configuration == null || !configuration.Any())
            {
                throw new ArgumentNullException("Null or empty parameter: configuration");
            }

            _attemptsConfiguration = configuration;
            _logger = logger;
        }

        public async Task Start(CancellationToken cancellationToken)
        {
            try
            {
                var actionSucceeded = await _actionDelegate.Invoke();
                if (actionSucceeded)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // A thrown exception counts as a failure and falls through to the retry loop, just
                // like a false result.
                _logger.LogException(ex, 0);
            }

            await ExecuteRetry(cancellationToken);
        }

        private ActionRetryConfiguration GetAttemptConfiguration()
        {
            var currentAttempt = _currentAttempt.Value;

            // Example: with three entries, attempts 0, 1 and 2 use their own entries, and attempt
            // 3 or any later one uses the third entry.
            return currentAttempt < _attemptsConfiguration.Count 
                ? _attemptsConfiguration[currentAttempt] 
                : _attemptsConfiguration.Last();
        }

        private async Task ExecuteRetry(CancellationToken cancellationToken)
        {
            var isSucceeded = false;
            while (!cancellationToken.IsCancellationRequested)
            {
                var attemptConfiguration = GetAttemptConfiguration();
                // A zero delay skips Task.Delay, so the retry runs at once.
                if (attemptConfiguration.AttemptDelay.Ticks != 0)
                {
                    try
                    {
                        await Task.Delay(attemptConfiguration.AttemptDelay, cancellationToken);
                    }
                    catch (TaskCanceledException)
                    {
                        // Cancellation during the wait ends retrying without throwing and without
                        // another call to the action.
                        break;
                    }
                }
                

                try
                {
                    isSucceeded = await _actionDelegate.Invoke();
                }
                catch (Exception ex)
                {
                    _logger.LogException(ex, 0);
                }

                if (isSucceeded)
                {
                    break;
                }

                if (attemptConfiguration.IsLogged)
                {
                    _logger.Log(attemptConfiguration.LogType, 0, attemptConfiguration.FailureLogMessage);
                }

                // The counter stops growing once it passes the list count, so endless retries
                // cannot overflow it; any value past the end already maps to the last entry.
                _currentAttempt.TryUpdate(current => current <= _attemptsConfiguration.Count ? current + 1 : current);
            }
        }
    }

    public class ActionRetryConfiguration
    {
        public TimeSpan AttemptDelay { get; set; }

        public string FailureLogMessage { get; set; } = string.Empty;

        public bool IsLogged { get; set; } = true;

        public LogType LogType { get; set; } = global::LogType.Warning;
    }
}
