/*
 * Carries several connection Guids and one module type string. The collection has a public setter
 * and no default value, so it may arrive null.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.DispatcherService
{
    [DataContract]
    public class HasConnectionUtilizersRequest
    {
        [DataMember(Order = 1)]
        public Collection<Guid> ConnectionIds { get; set; }

        [DataMember(Order = 2)]
        public string ModuleType { get; set; }
    }
}
