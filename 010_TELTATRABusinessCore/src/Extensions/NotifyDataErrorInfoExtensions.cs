/*
 * Lets a caller await until an INotifyDataErrorInfo object clears all its errors: the task
 * completes the first time an ErrorsChanged event finds HasErrors false, and it stays pending
 * while errors remain.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace TELTATRA.BusinessCore.Extensions
{
    public static class NotifyDataErrorInfoExtensions
    {
        /// <summary>
        /// Completes once the object reports no errors (at once when it has none or is null).
        /// </summary>
        public static Task WaitForNoErrors(this INotifyDataErrorInfo source)
        {
            if (source == null || !source.HasErrors)
            {
                return Task.CompletedTask;
            }

            var completion = new TaskCompletionSource<bool>();
            void OnErrorsChanged(object sender, DataErrorsChangedEventArgs e)
            {
                if (!source.HasErrors)
                {
                    // The handler detaches itself before completing the task.
                    source.ErrorsChanged -= OnErrorsChanged;
                    completion.TrySetResult(true);
                }
            }

            source.ErrorsChanged += OnErrorsChanged;
            // HasErrors is read again after subscribing, so errors cleared between the first check
            // and the subscription still yield a completed task.
            return source.HasErrors ? completion.Task : Task.CompletedTask;
        }
    }
}
