/*
 * Keeps the known module endpoints, keyed by module UniqueKey, and answers lookups for endpoints
 * that offer a given contract. Refresh replaces the whole cache under an async lock and drops
 * snapshots that are not newer than the current one. GetAddresses does all the filtering, and the
 * round-robin, preferred and peer lookups build on its output. Round-robin positions are kept per
 * filter in a separate dictionary guarded by a plain lock. Endpoints are subscribed to PortChanged
 * while cached and are unsubscribed and disposed when they are replaced.
 */
namespace TELTATRA.BusinessCore.Discovery
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using TELTATRA.Extensions;
    using TELTATRA.ContractsCore.EventArguments;
    using TELTATRA.BusinessCore.Interfaces;
    using TELTATRA.BusinessCore.MessageData;

    public class ServiceEndpointCache : IServiceEndpointCache
    {
        /// <summary>
        /// Guards _roundRobinIndexCache, which is a plain Dictionary that must not be read and
        /// written by concurrent callers.
        /// </summary>
        protected readonly object RoundRobinLock = new();
        protected readonly ConcurrentDictionary<string, IEndpoint> _cache = new();
        /// <summary>
        /// Stores the next round-robin index for each filter. The key holds only the filter, so
        /// different contracts requested with equal filters share one counter.
        /// </summary>
        protected readonly Dictionary<RequestParameter, int> _roundRobinIndexCache = new();
        /// <summary>
        /// Serializes Refresh calls, so timestamp checks and rebuilds do not interleave.
        /// </summary>
        protected readonly IAsyncLock CacheLock;
        protected readonly IEndpointFactory _endpointFactory;
        protected readonly IAppSettings _appSettings;
        protected readonly ILogger _logger;
        /// <summary>
        /// Starts at MinValue, so the first refresh with any later timestamp is accepted.
        /// </summary>
        protected DateTime CacheTimestamp = DateTime.MinValue;

        public ServiceEndpointCache(IAsyncLockFactory asyncLockFactory, IEndpointFactory endpointFactory,
                                    IAppSettings appSettings, ILogger logger)
        {
            CacheLock = asyncLockFactory.Create();
            _endpointFactory = endpointFactory;
            _appSettings = appSettings;
            _logger = logger;
        }

        public virtual async Task Refresh(List<ModuleInformation> modules, DateTime newCacheTimestamp)
        {
            await CacheLock.ExecuteAsync(() =>
            {
                // Equal timestamps are ignored as well as older ones, so delivering the same
                // snapshot twice does not rebuild the cache.
                if (newCacheTimestamp <= CacheTimestamp)
                {
                    _logger.Log(LogType.Diagnostic, $"Ignoring new Module Information Cache received with timestamp {newCacheTimestamp:O}, current timestamp is {CacheTimestamp:O}");
                    return;
                }

                CacheTimestamp = newCacheTimestamp;
                var moduleNames = string.Join(",", modules.Select(m => m.Type).OrderBy(name => name));
                _logger.Log(LogType.Engineering, $"Module is updating the service endpoint cache with timestamp {CacheTimestamp:O}. Modules: {moduleNames}");
                // Old endpoints are captured before clearing so they can be disposed once the new
                // set is in place.
                var currentCache = _cache.Values.ToList();
                _cache.Clear();

                foreach (var module in modules)
                {
                    UpdateEndpoint(module);
                }

                // Old endpoints are unsubscribed before they are disposed, so a late PortChanged
                // event from them does not reach this cache.
                foreach (var endpoint in currentCache)
                {
                    endpoint.Information.PortChanged -= HandleModulePortChanged;
                    endpoint.Dispose();
                }
            });
        }

        public virtual List<ModuleInformation> GetAllModulesInformation()
        {
            // Returns a snapshot list, and later refreshes do not change it.
            var moduleList = _cache.Select(cacheItem => cacheItem.Value.Information)
                                   .ToList();

            return moduleList;
        }

        public virtual List<IEndpoint> GetAllEndpoints()
        {
            var endpointList = _cache.Select(cacheItem => cacheItem.Value)
                                   .ToList();

            return endpointList;
        }

        public virtual List<IEndpoint> GetAddresses<TContract>(ModuleFilter filter = null, IEndpoint excludeAddress = null)
        {
            var addresses = new List<IEndpoint>();

            // The filter is applied forwards here, but each Excluded entry below is applied in the
            // reverse direction, as excluded.IsSearchMatch(info).
            foreach (var cacheItem in _cache.Where(o => o.Value.Information.IsSearchMatch(filter)))
            {
                if (filter != null)
                {
                    if (filter.Excluded.Any(excluded => excluded.IsSearchMatch(cacheItem.Value.Information)))
                    {
                        continue;
                    }
                }

                // excludeAddress removes the same instance, and the check below also removes any
                // other endpoint with the same machine name (ignoring case) and port.
                if (cacheItem.Value == excludeAddress)
                {
                    continue;
                }

                if (IsMachineNameEqual(excludeAddress?.Information.MachineName, cacheItem.Value.Information.MachineName)
                    && IsPortEqual(excludeAddress?.Information.Port, cacheItem.Value.Information.Port))
                {
                    continue;
                }

                // Matches the contract by its full type name, falling back to the short name when
                // FullName is null.
                if (cacheItem.Value.Information.Services.Contains(typeof(TContract).FullName ?? typeof(TContract).Name))
                {
                    addresses.Add(cacheItem.Value);
                }
            }

            return addresses;
        }

        public virtual List<IEndpoint> GetPeerAddresses<TContract>(ModuleFilter filter = null)
        {
            var addresses = GetAddresses<TContract>(filter);
            return addresses;
        }

        public virtual IEndpoint GetRoundRobinAddress<TContract>(ModuleFilter filter = null)
        {
            _logger.Log(LogType.Diagnostic, (int)AppModule.None, (int)LogEvent.GENERALMESSAGE, "Fetching round robin address");
            // Sorting by Host gives a stable order, so an index refers to the same host across
            // calls while the cache is unchanged. The list is built outside the lock.
            var hostList = GetAddresses<TContract>(filter).OrderBy(endpoint => endpoint.Information.Host).ToList();
            _logger.Log(LogType.Diagnostic, (int)AppModule.None, (int)LogEvent.GENERALMESSAGE, $"Cached Address Count = {hostList.Count}");

            if (hostList.Count > 0)
            {
                var requestParameters = new RequestParameter(filter);
                // With 3 hosts, the first call stores 1 and returns index 0; the following calls
                // return 1 and then 2; the fourth call reads 3, wraps to 0 and stores 1.
                var indexForRequest = 0;
                lock (RoundRobinLock)
                {
                    if (_roundRobinIndexCache.ContainsKey(requestParameters))
                    {
                        _logger.Log(LogType.Diagnostic, (int)AppModule.None, (int)LogEvent.GENERALMESSAGE,
                            "Previous cache entry exists for request.");
                        indexForRequest = _roundRobinIndexCache[requestParameters];
                        // Also resets to 0 when the host list has shrunk below the stored index.
                        if (indexForRequest >= hostList.Count)
                        {
                            _logger.Log(LogType.Diagnostic, (int)AppModule.None, (int)LogEvent.GENERALMESSAGE,
                                "Previous cache entry requires wrapping.");
                            indexForRequest = 0;
                        }

                        _roundRobinIndexCache[requestParameters] = indexForRequest + 1;
                    }
                    else
                    {
                        _logger.Log(LogType.Diagnostic, (int)AppModule.None, (int)LogEvent.GENERALMESSAGE,
                            $"Adding round robin cache entry for latest request - Address Count = {hostList.Count}.");
                        _roundRobinIndexCache.Add(requestParameters, 1);
                    }

                    _logger.Log(LogType.Diagnostic, (int)AppModule.None, (int)LogEvent.GENERALMESSAGE, $"Returning address at index {indexForRequest}.");
                }

                return hostList[indexForRequest];
            }

            // Returns null when no endpoint offers the contract, and the counter is left
            // untouched.
            return null;
        }

        public virtual IEndpoint GetPreferredAddress<TContract>(ModuleFilter filter = null, IEndpoint excludeAddress = null)
        {
            var addresses = GetAddresses<TContract>(filter, excludeAddress);
            // The ModuleMachineName setting can override the local name, which defaults to
            // Environment.MachineName.
            var localMachineName = _appSettings.TryGetValue("ModuleMachineName", Environment.MachineName);
            var hostList = addresses.OrderBy(endpoint => endpoint.Information.Host).ToList();
            var selectedAddress = hostList.FirstOrDefault(endpoint =>
                                                              string.Equals(endpoint.Information.MachineName,
                                                                            localMachineName,
                                                                            StringComparison.OrdinalIgnoreCase));

            // Prefers the first endpoint by Host order that runs on the local machine, otherwise
            // the first by Host order, and null when none match.
            return selectedAddress ?? hostList.FirstOrDefault();
        }

        /// <summary>
        /// Compares ignoring case; two null names count as equal.
        /// </summary>
        protected virtual bool IsMachineNameEqual(string machineName1, string machineName2)
        {
            return string.Equals(machineName1, machineName2, StringComparison.OrdinalIgnoreCase);
        }

        protected virtual bool IsPortEqual(int? port1, int? port2)
        {
            // Two null ports count as equal.
            return port1 == port2;
        }

        protected virtual void UpdateEndpoint(ModuleInformation module)
        {
            // The new endpoint is created before the lookup, and if the key already exists the
            // endpoint it replaces is unsubscribed and disposed. During Refresh this happens only
            // when the module list contains the same UniqueKey twice, and the later entry wins.
            var newEndpoint = _endpointFactory.CreateEndpoint(module);
            var actualEndpoint = _cache.AddOrUpdate(module.UniqueKey, newEndpoint, (_, current) =>
            {
                current.Information.PortChanged -= HandleModulePortChanged;
                current.Dispose();
                return newEndpoint;
            });

            // Subscribes the endpoint that ended up stored, which is always newEndpoint here
            // because both the add and the update paths return it.
            actualEndpoint.Information.PortChanged += HandleModulePortChanged;
        }

        /// <summary>
        /// Does nothing here; subclasses can override it to react to port changes.
        /// </summary>
        protected virtual void HandleModulePortChanged(object sender, PortEventArgs e)
        { }

        /// <summary>
        /// Key for the round-robin dictionary; two keys are equal when their filters are equal by
        /// ModuleFilter's own Equals.
        /// </summary>
        protected class RequestParameter
        {
            private ModuleFilter Filter { get; }

            public RequestParameter(ModuleFilter filter)
            {
                Filter = filter;
            }

            private bool Equals(RequestParameter other)
            {
                // The static object.Equals treats two null filters as equal, so all unfiltered
                // requests share one counter.
                return Equals(Filter, other.Filter);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != GetType()) return false;
                return Equals((RequestParameter)obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // A null filter hashes to 0; unchecked lets the multiplication wrap instead of
                    // throwing on overflow.
                    return ((Filter != null ? Filter.GetHashCode() : 0) * 397);
                }
            }
        }
    }
}
