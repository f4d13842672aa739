using System;
using System.Linq;
using TELTATRA.Licensing.OEM;
using TELTATRA.BusinessCore.ServiceBases;
using TELTATRA.BusinessCore.Enumerations;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Defines an XSLT template helper tool
    /// from the Office Authorship Framework or OEM.
    /// </summary>
    public interface IXslTemplateView
    {
        /// <summary>
        /// The name of the XSL Property Object property
        /// to which this template can be applied.
        /// Example: "Value"
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The name of the XSL Property Object property's
        /// Id for this PropertyObject instance to which
        /// this template can be applied.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// The last date and time this instance was changed.
        /// </summary>
        DateTime LastModifiedDate { get; }

        /// <summary>
        /// The language given in a string.
        /// Example: "English"
        /// </summary>
        string Language { get; }

        /// <summary>
        /// The type of message format to which
        /// this template can be applied.
        /// Example: PlainText
        /// </summary>
        MessageFormats FormatType { get; }

        /// <summary>
        /// The target data this message part wants.
        /// What is the form of the data to be displayed
        /// within this message part?
        /// Example: StringData (in this context, null
        /// implies float and bool types, lists are ignored
        /// by this transformation's message parts)
        /// </summary>
        TargetDataTypes TargetData { get; }

        /// <summary>
        /// The message part to which this template can be applied.
        /// Example: MapSymbolMeaning
        /// </summary>
        MessageParts MessagePart { get; }

        /// <summary>
        /// The text of the XSLT template to be used by the OEM.
        /// This template must match the rest of the criteria for 
        /// the template to be used.
        /// </summary>
        string Xsl { get; }

        #region CSLA Requirements

        /// <summary>
        /// True if changes are allowed to instance properties
        /// and methods.
        /// </summary>
        bool IsEditable { get; }

        /// <summary>
        /// Indicates whether all the required data is present.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// True if the current user has read-only access to the instance.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// True if all validation rules for this instance have been completed successfully.
        /// </summary>
        bool IsValid { get; }
        #endregion
    }
}
