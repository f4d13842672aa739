/*
 * Turns a report or notification event into message text using XSL templates. GetTemplate selects
 * the template for a data type and message part, and PerformXslt serializes the object to XML
 * through the date-formatting writer and transforms it. Compiled stylesheets are cached in a
 * static thread-safe dictionary keyed by template id and last-modified date. Whenever no valid
 * template exists or the transform fails, the object's ToString() result is returned instead.
 */
namespace TELTATRA.BusinessCore.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Xsl;

    using Enumerations;
    using Extensions;
    using Interfaces;
    using MessageData;
    using MessageData.Reporting;

    public static class NotificationHelper
    {
        #region Methods

        /// <summary>
        /// Report is tested before NotificationEvent; null and any other type give Unknown.
        /// </summary>
        public static TargetDataTypes GetTargetDataType(object dataObject)
        {
            if (dataObject != null)
            {
                if (dataObject is Report)
                {
                    return TargetDataTypes.Report;
                }

                if (dataObject is NotificationEvent)
                {
                    return TargetDataTypes.Event;
                }
            }

            return TargetDataTypes.Unknown;
        }

        public static IXslTemplateView GetTemplate(object dataObject,
            IEnumerable<IXslTemplateView> formats,
            TargetDataTypes targetDataType = TargetDataTypes.Unknown,
            MessageParts messagePart = MessageParts.Subject,
            IXslTemplateView defaultTemplate = null)
        {
            if (null == dataObject)
            {
                throw new ArgumentNullException(nameof(dataObject));
            }

            if (null == formats)
            {
                throw new ArgumentNullException(nameof(formats));
            }

            // Takes the first template matching both the data type and the message part, so with
            // duplicates the earlier one in formats wins.
            var template =
                formats.FirstOrDefault(
                    v => v.TargetData == targetDataType && v.MessagePart == messagePart);

            // The default replaces a missing or empty match; without a default the result can be
            // null or an empty template.
            if ((null == template || template.IsEmpty) && defaultTemplate != null)
            {
                return defaultTemplate;
            }

            return template;
        }

        public static string PerformXslt(object toTransform, IXslTemplateView xslTemplate,
            IXslTemplateView defaultTemplate = null)
        {
            Logger.Log(LogType.Debug, 0, (int)LogEvent.GENERALMESSAGE, "Beginning PerformXslt operation...");

            if (xslTemplate == null || !xslTemplate.IsValid)
            {
                Logger.Log(LogType.Error, 0, (int)LogEvent.GENERALMESSAGE, "Failed to load XSL Template, falling back to default.");

                if (defaultTemplate == null || !defaultTemplate.IsValid)
                {
                    Logger.Log(LogType.Error, 0, (int)LogEvent.GENERALMESSAGE, "Could not load the default XSLT Template!");

                    // With neither template valid, no XML serialization is attempted at all.
                    return toTransform.ToString();
                }

                xslTemplate = defaultTemplate;
            }

            try
            {
                
                // Dates in the serialized XML are formatted with the template's own date format.
                string xml = GetSerializedXML(toTransform, xslTemplate.GetDateTimeFormat());
                Logger.Log(LogType.Verbose, 0, (int)LogEvent.GENERALMESSAGE, $"Attempting to format the data for the {xslTemplate.MessagePart} message part:{Environment.NewLine+Environment.NewLine}Data: {xml}{Environment.NewLine+Environment.NewLine}XSL Template: {xslTemplate.Xsl}.");
                // The cache key joins Id and LastModifiedDate, so editing a template produces a
                // new key and a fresh compile.
                if (!TryPerformTransform(xml, xslTemplate.Xsl, $"{xslTemplate.Id}{xslTemplate.LastModifiedDate}", 
                    out string returnValue, out Exception transformException))
                {
                    Logger.Log(LogType.Error, 0, (int)LogEvent.GENERALMESSAGE, "Could not perform transformation!" + Environment.NewLine + transformException.ToDebugString());
                }
                else
                {
                    return returnValue;
                }
            }
            catch (Exception ex)
            {
                ex.LogException(0, (int)WIN911Exception.GeneralLogException);
            }

            return toTransform.ToString();
        }

        /// <summary>
        /// A string is treated as already serialized XML and only cleaned; any other object is
        /// serialized with XmlSerializer for its runtime type.
        /// </summary>
        private static string GetSerializedXML(object toTransform, string dateTimeFormat)
        {
            var raw = toTransform as string;

            if (null != raw)
            {
                return CorrectRawXml(raw);
            }

            if (toTransform is Report report)
            {
                // Sorting mutates the report so its items serialize in Index order.
                SortReportItems(report);
            }

            var serializer = new XmlSerializer(toTransform.GetType());

            using (var sw = new StringWriter())
            {
                using (var writer = new DateTimeFormatXmlTextWriter(dateTimeFormat, sw))
                {
                    serializer.Serialize(writer, toTransform);

                    return sw.ToString();
                }
            }
        }

        /// <summary>
        /// Rebuilds Items in place in ascending Index order; OrderBy is stable, so items with equal
        /// Index keep their relative order, for example indices 3, 1, 1 become 1, 1, 3.
        /// </summary>
        private static void SortReportItems(Report report)
        {
            if (null == report)
            {
                return;
            }

            var items = report.Items
                .OrderBy(item => item.Index).ToList();

            report.Items.Clear();

            foreach (var item in items)
            {
                report.Items.Add(item);
            }
        }

        /// <summary>
        /// Strips the listed namespace declarations and the "a:" prefix, so
        /// &lt;a:Name&gt;x&lt;/a:Name&gt; becomes &lt;Name&gt;x&lt;/Name&gt; and XSL patterns
        /// without namespace prefixes can match.
        /// </summary>
        private static string CorrectRawXml(string rawXml)
        {
            return rawXml
                .Replace("xmlns=\"TELTATRA.BusinessCore.MessageData\"", string.Empty)
                .Replace("xmlns=\"TELTATRA.BusinessCore.MessageData.Reporting\"", string.Empty)
                .Replace("xmlns:a=\"TELTATRA.BusinessCore.MessageData\"", string.Empty)
                .Replace("<a:", "<")
                .Replace("</a:", "</");
        }

        /// <summary>
        /// Returns false instead of throwing; on failure error holds the inner exception when one
        /// exists, and result stays an empty string.
        /// </summary>
        public static bool TryPerformTransform(string xml, string xsl, string templateId,
            out string result, out Exception error)
        {
            error = null;
            result = string.Empty;

            try
            {
                using (var xmlStringReader = new StringReader(xml))
                {
                    var xmlTextReader = new XmlTextReader(xmlStringReader);
                    // Clearing XmlResolver on both readers stops external DTDs or entities from
                    // being fetched while parsing.
                    xmlTextReader.XmlResolver = null;

                    using (var xsltStringReader = new StringReader(xsl))
                    {
                        var xslTextReader = new XmlTextReader(xsltStringReader);
                        xslTextReader.XmlResolver = null;
                        result = PerformTransform(xmlTextReader, xslTextReader, templateId);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException(0, (int)WIN911Exception.GeneralLogException, $"XML:{Environment.NewLine}{xml}{Environment.NewLine}{Environment.NewLine}XSL:{Environment.NewLine}{xsl}");

                error = ex.InnerException ?? ex;
            }

            return error == null;
        }

        /// <summary>
        /// Shared across threads; under contention GetOrAdd may compile the same key more than
        /// once, but only one instance is stored.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, XslCompiledTransform> XslCompiledTransforms
            = new System.Collections.Concurrent.ConcurrentDictionary<string, XslCompiledTransform>();
        private static string PerformTransform(XmlReader xmlReader, XmlReader xsltReader, string templateId)
        {
            if (null == xmlReader)
            {
                throw new ArgumentNullException(nameof(xmlReader));
            }

            if (null == xsltReader)
            {
                throw new ArgumentNullException(nameof(xsltReader));
            }

            using (var sw = new StringWriter())
            {
                var outputXml = new XmlTextWriter(sw);

                // When templateId is already cached, xsltReader is never read, so changed XSL with
                // an unchanged id and date keeps the old compiled version.
                var transformer = XslCompiledTransforms.GetOrAdd(templateId, _ => BuildTransform(xsltReader));

                transformer.Transform(xmlReader, outputXml);

                return sw.ToString();
            }
        }

        private static XslCompiledTransform BuildTransform(XmlReader xsltReader)
        {
            var result = new XslCompiledTransform();
            // XsltSettings.Default disables script and the document() function, and the null
            // resolver leaves xsl:import and xsl:include unresolved.
            result.Load(xsltReader, XsltSettings.Default, null);
            return result;
        }
        #endregion
    }
}
