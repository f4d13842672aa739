/*
 * Passes a received snapshot of module endpoints and its timestamp to the injected endpoint cache,
 * so later endpoint lookups use the refreshed map.
 */
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.ContractsCore.DTOs;

namespace TELTATRA.BusinessCore.ServiceBases;

public class ModuleMapService : IModuleMapService
{
    private readonly IServiceEndpointCache _serviceEndpointCache;

    public ModuleMapService(IServiceEndpointCache serviceEndpointCache)
    {
        _serviceEndpointCache = serviceEndpointCache;
    }

    public async Task UpdateModulesEntryPoint(ModuleInformationCache modules)
    {
        // No timestamp comparison happens here; the snapshot's cache and timestamp are passed on
        // unchanged.
        await _serviceEndpointCache.Refresh(modules.Cache, modules.Timestamp);
    }

    public Task TestModulePort()
    {
        return Task.CompletedTask;
    }
}
