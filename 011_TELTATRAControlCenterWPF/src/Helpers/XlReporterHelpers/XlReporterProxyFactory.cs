/*
 * Keeps one proxy per base URI, so repeated Create calls share an instance, and can log out every
 * cached proxy. Each proxy it builds gets the factory's logger and lock factory.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.Extensions;

namespace TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers;

public class XlReporterProxyFactory : IXlReporterProxyFactory
{
    /// <summary>
    /// Keyed by the exact baseUri string with the default ordinal comparer, so URIs that differ
    /// only in case or a trailing slash get separate proxies.
    /// </summary>
    private readonly ConcurrentDictionary<string, IXlReporterProxy> _proxies = new();
    private readonly ILogger _logger;
    private readonly IAsyncLockFactory _asyncLockFactory;

    public XlReporterProxyFactory(ILogger logger, IAsyncLockFactory asyncLockFactory)
    {
        _logger = logger;
        _asyncLockFactory = asyncLockFactory;
    }
    
    public IXlReporterProxy Create(string baseUri)
    {
        if (!_proxies.TryGetValue(baseUri, out var proxy))
        {
            proxy = new XlReporterProxy(baseUri, _logger, _asyncLockFactory);
            // Two threads missing the cache together may each build a proxy; the first stored one
            // is returned to every caller.
            proxy = _proxies.GetOrAdd(baseUri, proxy);
        }
        return proxy;
    }

    /// <summary>
    /// Logouts run one after another; a Logout that throws ends the loop before the remaining
    /// proxies are reached, and logged-out proxies stay cached.
    /// </summary>
    public async Task LogoutProxies()
    {
        foreach (var proxy in _proxies.Values)
        {
            await proxy.Logout();
        }
    }
}
