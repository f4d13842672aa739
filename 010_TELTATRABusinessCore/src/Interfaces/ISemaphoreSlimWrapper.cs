using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface ISemaphoreSlimWrapper
    {
        /// <summary>
        /// Runs a function and returns the result while taking exclusive access.
        /// </summary>
        /// <typeparam name="T">Type the function returns.</typeparam>
        /// <param name="function">Function to Run.</param>
        /// <returns>Returns the result from the function.</returns>
        Task<GenericResult<T>> Run<T>(Func<Task<T>> function);

        /// <summary>
        /// Runs a function and returns the result while taking exclusive access.
        /// </summary>
        /// <param name="function">Function to Run.</param>
        Task<GenericResult> Run(Func<Task> function);

        /// <summary>
        /// Runs a function and returns the result while taking exclusive access.
        /// </summary>
        /// <param name="action">Action to Run.</param>
        Task Run(Action action);
    }
}
