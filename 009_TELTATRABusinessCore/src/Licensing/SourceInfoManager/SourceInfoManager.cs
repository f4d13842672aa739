/*
 * Sums source counts from the providers the invoker reaches for a given system, and collects
 * per-provider failures as text.
 */
using System.Text;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Licensing.SourceInfoManager;

public class SourceInfoManager : ISourceInfoManager
{
   private readonly IInvoker<ISourceInfoProvider> _sourceInfoInvoker;
   public SourceInfoManager(IInvoker<ISourceInfoProvider> sourceInfoInvoker)
   {
      _sourceInfoInvoker = sourceInfoInvoker;
   }
   
   public async Task<GenericResult<int>> GetSourceInfo(string currentSystem)
   {
      var result = await _sourceInfoInvoker.TryInvokeAllAsync(client => client.GetSourceInfo(),
         new ModuleFilter {System = currentSystem});

      if (result.Succeeded)
      {
         var sourceScanCount = 0;
         var sb = new StringBuilder();

         // Failed providers do not fail the whole call: their counts are left out and their errors
         // are joined one per line. For example, results 5 and 7 plus a failure "timeout" give
         // Result 12, Error "timeout" with a newline, and Succeeded true.
         foreach (var clientResult in result.Result)
         {
            if (clientResult.Succeeded)
         {
               sourceScanCount += clientResult.Result;
            }
            else
            {
               sb.AppendLine(clientResult.Error);
            }
         }

         return new GenericResult<int>
         {
            Result = sourceScanCount,
            Error = sb.ToString(),
            Succeeded = true
         };
      }

      // When the invocation itself failed, the result is built from that failed result and its
      // count is set to 0.
      return new GenericResult<int>(result)
      {
         Result = 0
      };
   }
}
