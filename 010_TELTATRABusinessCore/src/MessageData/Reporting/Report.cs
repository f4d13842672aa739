/*
 * A named, numbered report holding a result, a description, its entries and its attachments. Items
 * is typed as the base Item, so the KnownType and XmlInclude attributes name AlarmItem and
 * DataItem to let the data-contract and XML serializers accept those subclasses in the collection.
 * Clone makes a deep copy by writing the whole graph to a stream and reading it back.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ProtoBuf;

namespace TELTATRA.BusinessCore.MessageData.Reporting
{
    [Serializable]
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData.Reporting")]
    [KnownType(typeof (GenericResult))]
    [KnownType(typeof (AttachmentInfo))]
    [KnownType(typeof (Item))]
    [KnownType(typeof (DataItem))]
    [KnownType(typeof (AlarmItem))]
    [ProtoContract]
    [XmlInclude(typeof (AlarmItem))]
    [XmlInclude(typeof(DataItem))]
    public class Report : ICloneable
    {
        [DataMember(Order = 1)]
        public GenericResult GenericResult { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }

        [DataMember(Order = 3)]
        public int Number { get; set; }

        [DataMember(Order = 4)]
        public string Description { get; set; }

        [DataMember(Order = 5, EmitDefaultValue = false)]
        [DefaultValue(null)]
        public Collection<Item> Items { get; private set; }

        [DataMember(Order = 6, EmitDefaultValue = false)]
        [DefaultValue(null)]
        public Collection<AttachmentInfo> Attachments { get; private set; }

        public Report()
        {
            GenericResult = new GenericResult();
            Attachments = new Collection<AttachmentInfo>();
            Items = new Collection<Item>();
        }

        #region Implementation of ICloneable

        /// <summary>
        ///     Erzeugt eine Kopie der Instanz von Serializable über die der Aufruf erfolgt.
        /// </summary>
        /// <returns>
        ///     Als eine Kopie der Serializable-Instanz.
        /// </returns>
        public object Clone()
        {
            using (var ms = new MemoryStream())
            {
                // Only DataMember properties survive the round trip, so a new property without
                // that attribute would be missing from the copy.
                var ser = new DataContractSerializer(typeof(Report));
                ser.WriteObject(ms, this);
                // The stream is rewound after writing; otherwise ReadObject would start at the end
                // and find nothing to read.
                ms.Position = 0;
                // The new instance shares no objects with this one, down to the Items, Attachments
                // and their nested entries.
                return (Report) ser.ReadObject(ms);
            }
        }

        #endregion
    }
}
