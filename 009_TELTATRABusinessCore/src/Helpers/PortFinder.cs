/*
 * Lists the ports a module may use. The navigation module gets a single configured port. Every
 * other module gets each port in a configured range that no local TCP connection, TCP listener or
 * UDP listener holds at the moment of the scan. Results come back as a GenericResult holding
 * either the port list or the exception that stopped the scan.
 */
using System.Net.NetworkInformation;

namespace TELTATRA.BusinessCore.Helpers;

public class PortFinder : IPortFinder
{
    private readonly ILogger _logger;
    private readonly IAppSettings _appSettings;
    private readonly ModuleInformation _moduleInformation;

    public PortFinder(ILogger logger, IAppSettings appSettings, ModuleInformation moduleInformation)
    {
        _logger = logger;
        _appSettings = appSettings;
        _moduleInformation = moduleInformation;
    }

    public GenericResult<List<int>> GetModulePorts()
    {
        // The comparison with "Navigation" is exact and case-sensitive.
        var isNavServer = _moduleInformation.Type == "Navigation";
        // For backward compatibility, we return the navigation port from startup up.
        if (isNavServer)
        {
            // The port is returned without checking whether it is free; 4020 is the fallback
            // passed to TryGetValue.
            var navPort = _appSettings.TryGetValue("NavigationPort", 4020);
            return new GenericResult<List<int>>(new List<int> { navPort });
        }
        // Port range
        var minPort = _appSettings.TryGetValue("MinPort", (ushort)4021);
        var maxPort = _appSettings.TryGetValue("MaxPort", (ushort)4100);
        var result = GetAvailablePort(minPort, maxPort);
        return result;
    }

    /// <summary>
    /// The list is a snapshot, so a port reported free may be taken before the module binds it. If
    /// the lower bound is above the upper bound, the list is empty.
    /// </summary>
    private GenericResult<List<int>> GetAvailablePort(ushort lowerPort, ushort upperPort)
    {
        try
        {
            var ports = new List<int>();
            var ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            // Ignore active connections.
            var tcpConnectionPorts = from n in ipProperties.GetActiveTcpConnections()
                             select n.LocalEndPoint.Port;

            // Ignore active TCP listners.
            var tcpListenerPorts = from n in ipProperties.GetActiveTcpListeners() select n.Port;

            // Ignore UDP listeners.
            var udpListenerPorts = from n in ipProperties.GetActiveUdpListeners() select n.Port;

            // Combine the three lists.
            var usedPorts = tcpConnectionPorts.Concat(tcpListenerPorts).Concat(udpListenerPorts).Concat(Array.Empty<int>()).ToHashSet();
            // Both bounds are inclusive, so the fallbacks check 80 ports. The counter is an int,
            // so an upper bound of 65535 still ends the loop.
            for (int port = lowerPort; port <= upperPort; port++)
            {
                if (!usedPorts.Contains(port))
                {
                    ports.Add(port);
                }
            }
            return new GenericResult<List<int>>(ports);
        }
        catch (Exception e)
        {
            // Errors are logged and returned inside the result, not thrown.
            _logger.LogException(e);
            return new GenericResult<List<int>>(e);
        }
    }
}
