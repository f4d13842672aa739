/*
 * Contract with one asynchronous Start operation whose CancellationToken lets the caller stop the
 * returned task.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;


namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IActionRetry
    {
        Task Start(CancellationToken cancellationToken);
    }
}
