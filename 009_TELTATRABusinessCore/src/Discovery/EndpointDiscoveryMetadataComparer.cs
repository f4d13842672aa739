/*
 * Orders discovered endpoints by the text of their address URI, ignoring letter case.
 */
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel.Discovery;

namespace TELTATRA.BusinessCore.Discovery
{
    /// <summary>
    /// Comparer for <see cref="EndpointDiscoveryMetadata"/>
    /// </summary>
    public class EndpointDiscoveryMetadataComparer : IComparer<EndpointDiscoveryMetadata>
    {
        /// <inheritdoc />
        public int Compare(EndpointDiscoveryMetadata x, EndpointDiscoveryMetadata y)
        {
            // Each argument and its Address must be non-null, because both are dereferenced here.
            return new CaseInsensitiveComparer().Compare(x.Address.Uri.ToString(), y.Address.Uri.ToString());
        }
    }
}
