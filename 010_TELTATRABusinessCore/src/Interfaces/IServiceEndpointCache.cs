/*
 * Declares the cache of module endpoints. Refresh loads it from a module list stamped with a
 * timestamp, and the getters read back modules and endpoints. The contract-typed getters pick
 * addresses for TContract, optionally narrowed by a ModuleFilter. The full-list and preferred
 * lookups can also leave out one given endpoint.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// The endpoints of the modules the Navigation service reported (ServiceEndpointCache implements it).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public interface IServiceEndpointCache
    {
        Task Refresh(List<ModuleInformation> modules, DateTime newCacheTimestamp);
        List<ModuleInformation> GetAllModulesInformation();
        List<IEndpoint> GetAllEndpoints();
        List<IEndpoint> GetAddresses<TContract>(ModuleFilter filter = null, IEndpoint excludeAddress = null);
        List<IEndpoint> GetPeerAddresses<TContract>(ModuleFilter filter = null);
        IEndpoint GetRoundRobinAddress<TContract>(ModuleFilter filter = null);
        IEndpoint GetPreferredAddress<TContract>(ModuleFilter filter = null, IEndpoint excludeAddress = null);
    }
}
