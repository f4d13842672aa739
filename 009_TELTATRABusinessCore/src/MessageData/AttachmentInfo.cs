/*
 * Describes a resource attached to an alarm by location, description and MIME type. LocationString
 * mirrors Location as text, so XML serialization writes it as an attribute while the data contract
 * carries the Uri.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class AttachmentInfo
    {
        [XmlIgnore]
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public Uri Location { get; set; }

        [IgnoreDataMember]
        [XmlAttribute("Location")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string LocationString
        {
            get { return Location?.ToString(); }
            // Null or empty text clears Location. Any other text must parse as an absolute URI, or
            // the Uri constructor throws.
            set { Location = string.IsNullOrEmpty(value) ? null : new Uri(value); }
        }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string Description { get; set; }
        
        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string MimeType { get; set; }
    }
}
