/*
 * Points to a file or resource attached to an alarm, with a description and MIME type.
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

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string MimeType { get; set; }

        /// <summary>
        /// Lets XmlSerializer store the Uri as a string attribute: a null Location reads back as
        /// null, and a null or empty value clears Location, while other text must be an absolute
        /// URI or new Uri throws.
        /// </summary>
        [XmlAttribute("Location")]
        [IgnoreDataMember]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string LocationString
        {
            get => Location?.ToString();
            set => Location = string.IsNullOrEmpty(value) ? null : new Uri(value);
        }
    }
}
