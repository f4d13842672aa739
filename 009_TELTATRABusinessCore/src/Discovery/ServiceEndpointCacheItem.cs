using System.Collections.Generic;
using System.Runtime.Serialization;

using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Discovery
{
    /// <summary>
    /// maintains a cached version of an endpoint
    /// </summary>
    /// <remarks>
    /// this class follows a "dumb" data structure pattern. This means it does not validate the data but
    /// reports it as is. This allows the code consuming the class to ensure data integrity and not a knock 
    /// on affect of something else being a certain way. In this case:
    /// 1) This data structure doesn't not tell the code whether it was created by reading a file or endpoint
    /// 2) The data can be consumed by the RPC Layer or from the register process</remarks>
    [DataContract]
    public class ServiceEndpointCacheItem
    {
        /// <summary>
        /// List of services hosted by the module
        /// </summary>
        [DataMember]
        public List<ServiceInformation> ServiceInfo { get; private set; }

        /// <summary>
        /// Description of the module hosting the service
        /// </summary>
        [DataMember]
        public ModuleInformation ModuleInfo { get; private set; }

        /// <summary>
        /// Constructor of cach item <see cref="ServiceEndpointCacheItem"/>
        /// </summary>
        public ServiceEndpointCacheItem(ModuleInformation moduleInfo, List<ServiceInformation> serviceInfo)
        {
            ServiceInfo = serviceInfo;
            ModuleInfo = moduleInfo;
        }
    }
}
