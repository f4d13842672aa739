/*
 * The shared base of report entries, holding a result, a type string and an index. The
 * ProtoInclude tags 100 and 200 mark AlarmItem and DataItem in protobuf-net streams, so they must
 * keep those values once data has been written.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace TELTATRA.BusinessCore.MessageData.Reporting
{
    [Serializable]
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData.Reporting")]
    [KnownType(typeof (GenericResult))]
    [ProtoContract]
    [ProtoInclude(100, typeof(AlarmItem))]
    [ProtoInclude(200, typeof(DataItem))]
    public class Item
    {
        [DataMember(Order = 1)]
        public GenericResult GenericResult { get; set; }

        [DataMember(Order = 2)]
        public string Type { get; set; }

        [DataMember(Order = 3)]
        public int Index { get; set; }

        public Item()
        {
            GenericResult = new GenericResult();
        }
    }
}
