using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class LabelInfo
    {
        // EmitDefaultValue = false, because we don't want the deserializer to overwrite what the defaults
        // will be for a Label() that gets created, if only (Name, Description) is returned by the DAL method.
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public Guid Id { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string BackgroundColor { get; set; }

        [DataMember(Order = 5, EmitDefaultValue = false)]
        public string ForegroundColor { get; set; }
    }
}
