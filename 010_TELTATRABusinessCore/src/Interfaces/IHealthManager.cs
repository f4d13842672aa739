/*
 * Records health as an ErrorCode with optional message and value text, both defaulting to empty
 * strings, and reports the current status as a ModuleStatus.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Health;
using TELTATRA.BusinessCore.MessageData;
using Csla;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IHealthManager
    {
        void UpdateHealth(bool isHealthy, ErrorCode errorCode, string message = "", string value = "");
        ValueTask<ModuleStatus> GetHealthStatus();
    }
}
