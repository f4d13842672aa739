/*
 * Reads and records the current module's start-up status through the injected module state, and
 * reads its health through the health manager. Every method is virtual so that derived services
 * can change the behaviour, and the dependencies are protected so those services can use them.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.ServiceBases;

public class RequestStatusService : IRequestStatus
{
    protected readonly ILogger Logger;

    protected readonly IHealthManager HealthManager;

    protected readonly IModuleState ModuleState;

    public RequestStatusService(IHealthManager healthManager, IModuleState moduleState, ILogger logger)
    {
        HealthManager = healthManager;
        ModuleState = moduleState;
        Logger = logger;
    }

    public virtual Task<ModuleStatus> GetModuleStatus()
    {
        // If the module state has no entry yet, a new status for the current module marked
        // Initialized is the value that gets stored and returned.
        var status = ModuleState.GetOrAdd(new ModuleStatus(ModuleState.CurrentModule, StartupStatus.Initialized, null, false));
        return Task.FromResult(status);
    }

    public virtual Task UpdateModuleStatus(ModuleStatus status)
    {
        // The whole status object is handed over, so any field the caller leaves unset is stored
        // that way.
        ModuleState.AddOrUpdate(status);
        return Task.CompletedTask;
    }

    public virtual async Task<ModuleStatus> GetModuleHealthStatus()
    {
        // Awaits the health manager and returns its status unchanged.
        return await HealthManager.GetHealthStatus();
    }
}
