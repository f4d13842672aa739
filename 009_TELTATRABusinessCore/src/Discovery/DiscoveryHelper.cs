using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel.Discovery;
using System.Text.RegularExpressions;

using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.BusinessCore.Discovery
{
    /// <summary>
    /// Helper functions for WCF Discovery
    /// </summary>
    public static class DiscoveryHelper
    {
        private const string HostRegExFormat = @"^\s*https?\://{0}[\:|/]";

        /// <summary>
        /// Find endpoints matching contract type
        /// </summary>
        /// <param name="contractType">type of contract (typically the intervace)</param>
        /// <returns>list of endpoints </returns>
        public static Collection<EndpointDiscoveryMetadata> DiscoverEndpoints(Type contractType)
        {
            return DiscoverEndpoints(contractType, new TimeSpan(0, 0, 3));
        }

        /// <summary>
        /// Checks whether the address points at any of the targeted hosts
        /// </summary>
        /// <param name="target">targeted ips or hostnames</param>
        /// <param name="address">endpoint address to try to match</param>
        /// <returns>True if  any matches</returns>
        public static bool MatchesHost(string address, params string[] target)
        {
            return target.Any(s => Regex.IsMatch(address, string.Format(HostRegExFormat, s), 
                                                        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant));
        }

        /// <summary>
        /// Find endpoints matching contract type
        /// </summary>
        /// <param name="contractType">type of contract (typically the interface)</param>
        /// <param name="timeout">how long to wait for discover</param>
        /// <returns>list of endpoints </returns>
        public static Collection<EndpointDiscoveryMetadata> DiscoverEndpoints(Type contractType, TimeSpan timeout)
        {
            using (var client = new DiscoveryClient(new UdpDiscoveryEndpoint()))
            {
                FindResponse discoveryResponse = null;
                try
                {
                    discoveryResponse = client.Find(new FindCriteria(contractType) { Duration = timeout });
                }
                catch (System.Exception ex)
                {
                    Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);//really broad catch to avoid aborting failures
                }
                return discoveryResponse != null ? discoveryResponse.Endpoints : new Collection<EndpointDiscoveryMetadata>();
            }
        }
    }
}
