/*
 * Converts between a bracketed simple format (plain text with keys such as [[[Report Name]]]) and
 * an XSLT 1.0 stylesheet that renders alarm or report XML as text. BuildXsltTemplate scans the
 * string character by character: literal runs become escaped xsl:text, CRLF becomes XsltNewLine,
 * and each key becomes its IXsltNode fragment. BuildSimpleFormat loads a stylesheet, walks the
 * children of each xsl:template, and maps every element back to a key through IsXsltNodeMatch or
 * to its literal text. Both directions share the key-to-node maps that the singleton builds once.
 * For reports, the item loop and its Data and Alarm blocks are rebuilt from their start and end
 * keys.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.SimpleFormat.AlarmElements;
using TELTATRA.PresentationCore.SimpleFormat.ReportElements;
using TELTATRA.PresentationCore.SimpleFormat.ReportElements.AlarmItems;
using TELTATRA.PresentationCore.SimpleFormat.ReportElements.Common;
using TELTATRA.PresentationCore.SimpleFormat.XsltNodes;

namespace TELTATRA.PresentationCore.SimpleFormat
{
    public class SimpleFormatBuilder
    {
        /// <summary>
        /// Header of every generated stylesheet. Output method text makes XSLT drop the
        /// whitespace-only lines between generated elements, so line breaks come only from xsl:text
        /// content such as XsltNewLine.
        /// </summary>
        public const string XsltStartTag = @"<?xml version=""1.0"" encoding=""ISO-8859-1""?>
<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">
<xsl:output method=""text"" />";

        public const string XsltEndTag = "</xsl:stylesheet>";

        public const string XsltStartBodyTag = "<xsl:template match=\"/\">";
        public const string XsltEndBodyTag = "</xsl:template>";

        /// <summary>
        /// CRLF written as character references. It is emitted for each recognized line break, and
        /// it reads back as this xsl:text's inner text.
        /// </summary>
        public const string XsltNewLine = "<xsl:text>&#xD;&#xA;</xsl:text>";

        /// <summary>
        /// Built once by XsltMapFactory. Building XSLT looks nodes up by key, while reading XSLT
        /// scans the values for the first IsXsltNodeMatch, so enumeration order decides overlaps.
        /// </summary>
        private Dictionary<string, IXsltNode> _alarmElementsToXsltMap;
        private Dictionary<string, IXsltNode> _reportElementsToXsltMap;

        private static readonly SimpleFormatBuilder Instance = new SimpleFormatBuilder();
        public static SimpleFormatBuilder Singleton => Instance;

        private SimpleFormatBuilder()
        {
            Initialize();
        }

        private void Initialize()
        {
            _alarmElementsToXsltMap = XsltMapFactory.GetMap(TargetDataTypes.Alarm);
            _reportElementsToXsltMap = XsltMapFactory.GetMap(TargetDataTypes.Report);
        }

        /// <summary>
        /// When set, its item lists replace the defaults for AlarmItems, ReportItems and
        /// GetDisplayName. Building and parsing XSLT still use the factory maps.
        /// </summary>
        public ISourceFormat SourceFormat { get; set; }

        public ReadOnlyDictionary<string, string> AlarmItems => SourceFormat?.AlarmSimpleFormatItems ?? GetDefaultItems(TargetDataTypes.Alarm);

        public ReadOnlyDictionary<string, string> ReportItems => SourceFormat?.ReportSimpleFormatItems ?? GetDefaultItems(TargetDataTypes.Report);

        /// <summary>
        /// Pairs each mapped key with its node's DisplayPropertyName, for example [[[Report Name]]]
        /// with Report Name. A fresh copy is built on every call, and other data types throw.
        /// </summary>
        public ReadOnlyDictionary<string, string> GetDefaultItems(TargetDataTypes dataType)
        {
            var result = new Dictionary<string, string>();

            switch (dataType)
            {
                case TargetDataTypes.Alarm:
                    foreach (var item in _alarmElementsToXsltMap)
                    {
                        result.Add(item.Key, item.Value.DisplayPropertyName);
                    }
                    break;

                case TargetDataTypes.Report:
                    foreach (var item in _reportElementsToXsltMap)
                    {
                        result.Add(item.Key, item.Value.DisplayPropertyName);
                    }
                    break;
                 default:
                    throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
            }
            return new ReadOnlyDictionary<string, string>(result);
        }

        /// <summary>
        /// Returns the key unchanged when neither the source format's list nor the defaults contain
        /// it, so unknown keys still display as typed.
        /// </summary>
        public string GetDisplayName(string key, TargetDataTypes dataType)
        {
            ReadOnlyDictionary<string, string> elements;
            switch (dataType)
            {
                case TargetDataTypes.Alarm:
                    elements = AlarmItems;
                    break;
                case TargetDataTypes.Report:
                    elements = ReportItems;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dataType), dataType, null);
            }

            if (!elements.ContainsKey(key))
                return key;
            return elements[key];
        }

        /// <summary>
        /// The locale is set before the body is built because fragments such as ReportItemsStart
        /// and BooleanBasedStringNode read localized strings while it is generated. Null or empty
        /// input returns an empty string.
        /// </summary>
        public string BuildXsltTemplate(string simpleFormatString, TargetDataTypes dataType, string locale = "en-US")
        {
            if (string.IsNullOrEmpty(simpleFormatString))
                return string.Empty;
            // 0 - Set locale to use one language for Xslt templates
            LocalizedStringProvider.SetCultureInfo(locale);
            
            // 1 - Add Stylesheet and Body start tags.
            var xsltStringBuilder = new StringBuilder();

            xsltStringBuilder.AppendLine(XsltStartTag);
            xsltStringBuilder.AppendLine(XsltStartBodyTag);

            // 2 - parse simple format string and mapping to xslt.
            if (!TryParseSimpleFormat(simpleFormatString, xsltStringBuilder, dataType))
                return string.Empty;

            // 3 - Add End Body and Stylesheet tags.
            xsltStringBuilder.AppendLine(XsltEndBodyTag);
            xsltStringBuilder.AppendLine(XsltEndTag);

            return xsltStringBuilder.ToString();
        }

        /// <summary>
        /// Reverses BuildXsltTemplate: ParseAlarmFormat or ParseReportFormat appends text and keys
        /// into one builder. Empty input, a missing root element, or any data type other than Alarm
        /// and Report yields an empty string.
        /// </summary>
        public string BuildSimpleFormat(string xsltTemplate, TargetDataTypes dataType)
        {
            if (string.IsNullOrEmpty(xsltTemplate))
                return string.Empty;
            var stringBuilder = new StringBuilder();

            // 1 - load xslt template.
            XmlDocument xmlDocument = new XmlDocument();
            // LoadXml throws XmlException on malformed XML, and nothing here catches it.
            xmlDocument.LoadXml(xsltTemplate);

            if (xmlDocument.DocumentElement == null)
                return string.Empty;

            // 2 - Parsing logic per Data Type - Alarm + report.
            switch (dataType)
            {
                case TargetDataTypes.Alarm:
                    ParseAlarmFormat(dataType, xmlDocument, stringBuilder);
                    break;
                case TargetDataTypes.Report:
                    ParseReportFormat(dataType, xmlDocument, stringBuilder);
                    break;
                default:
                    break;
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Makes a single pass with one buffer that holds pending text or a key in progress. For
        /// "Name: [[[Report Name]]]" plus CRLF it emits &lt;xsl:text&gt;Name: &lt;/xsl:text&gt;,
        /// the node for [[[Report Name]]], and XsltNewLine. It returns false only on empty input.
        /// </summary>
        private bool TryParseSimpleFormat(string simpleFormatString, StringBuilder xsltStringBuilder, TargetDataTypes dataType)
        {
            if (string.IsNullOrEmpty(simpleFormatString))
                return false;

            // Bracket depth. Single brackets count the same as triple ones, so [x] is also read as
            // a key and vanishes when the map lacks it.
            var keyHandlerCounter = 0;
            StringBuilder internalStringBuilder = new StringBuilder();
            var newLineTemp = string.Empty;
            
            foreach (var c in simpleFormatString.ToCharArray())
            {
                // 1 - Inner Key
                if (c == '[')
                {
                    // Only at depth zero is the buffer plain text; at greater depth it belongs to
                    // the key being read.
                    if (internalStringBuilder.Length > 0 && keyHandlerCounter == 0)
                    {
                        AddXsltString(xsltStringBuilder, internalStringBuilder.ToString());
                        internalStringBuilder.Clear();
                    }

                    // No continue here: the '[' is appended below, so the buffer keeps the key
                    // with its brackets.
                    keyHandlerCounter++;
                }

                // 2 - Key 
                if (c == ']')
                {
                    keyHandlerCounter--;
                    // Depth zero means the buffer plus this ']' is the whole key, for example
                    // [[[Report Name]]] after its third ']'. An unknown key maps to an empty
                    // string, which leaves only a blank line.
                    if (keyHandlerCounter == 0)
                    {
                        internalStringBuilder.Append(c);
                        xsltStringBuilder.AppendLine(GetXsltForKey(internalStringBuilder.ToString(), dataType));
                        internalStringBuilder.Clear();
                        continue;
                    }
                }

                // 3 - ignore carriage return new line and "\r\n".
                if (c == '\r')
                {
                    // Pending text is flushed first so it stays ahead of the line break; the '\r'
                    // itself is never copied.
                    if (internalStringBuilder.Length > 0)
                    {
                        xsltStringBuilder.AppendLine(GetXsltForText(internalStringBuilder.ToString()));
                        internalStringBuilder.Clear();
                    }

                    newLineTemp = c.ToString();
                    continue;
                }

                if (c == '\n')
                {
                    // A '\n' after '\r' gives "\r\n". A lone '\n' counts as a line break only when
                    // newLineTemp then equals Environment.NewLine; otherwise it falls through and
                    // is kept as text.
                    newLineTemp += c.ToString();
                    // "\r\n" or Environment.NewLine
                    if (newLineTemp == "\r\n" || newLineTemp.Equals(Environment.NewLine, StringComparison.OrdinalIgnoreCase))
                    {
                        xsltStringBuilder.AppendLine(XsltNewLine);
                        continue;
                    }
                }

                internalStringBuilder.Append(c);
            }

            // Flushes text left after the last key or line break. An unclosed key is flushed the
            // same way, as literal text.
            if (internalStringBuilder.Length > 0)
            {
                xsltStringBuilder.AppendLine(GetXsltForText(internalStringBuilder.ToString()));
            }

            return true;
        }

        private void AddXsltString(StringBuilder xsltStringBuilder, string regularString)
        {
            if (string.IsNullOrEmpty(regularString))
                return;
            xsltStringBuilder.AppendLine(GetXsltForText(regularString));
        }

        /// <summary>
        /// Returns the node's XSLT fragment, or an empty string when the key is missing from the
        /// map for that data type.
        /// </summary>
        private string GetXsltForKey(string key, TargetDataTypes dataType)
        {
            switch (dataType)
            {
                case TargetDataTypes.Alarm:
                    if (_alarmElementsToXsltMap.TryGetValue(key, out var alarmNode))
                        return alarmNode.GetXsltNode();
                    break;
                case TargetDataTypes.Report:
                    if (_reportElementsToXsltMap.TryGetValue(key, out var reportElement))
                        return reportElement.GetXsltNode();
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Looks only at direct children of the root named xsl:template and appends the text or key
        /// for each of their child nodes, in document order.
        /// </summary>
        private void ParseAlarmFormat(TargetDataTypes dataType, XmlDocument xmlDocument, StringBuilder stringBuilder)
        {
            // Parse document.
            foreach (var childNode in xmlDocument.DocumentElement.ChildNodes)
            {
                if (!(childNode is XmlNode xmlChildNode))
                    continue;

                // Sub Nodes - header, body, footer...
                if (xmlChildNode.Name.Equals("xsl:template", StringComparison.InvariantCultureIgnoreCase))
                {
                    foreach (var subNode in xmlChildNode.ChildNodes)
                    {
                        if (!(subNode is XmlNode subXmlNode))
                            continue;

                        stringBuilder.Append(GetSimpleFormatString(subXmlNode,dataType, stringBuilder));
                    }
                }
            }
        }

        private void ParseReportFormat(TargetDataTypes dataType, XmlDocument xmlDocument, StringBuilder stringBuilder)
        {
            // Parse document.
            foreach (var childNode in xmlDocument.DocumentElement.ChildNodes)
            {
                if (!(childNode is XmlNode xmlChildNode))
                    continue;

                // Sub Nodes - header, body, footer...
                if (xmlChildNode.Name.Equals("xsl:template", StringComparison.InvariantCultureIgnoreCase))
                {
                    foreach (var subNode in xmlChildNode.ChildNodes)
                    {
                        if (!(subNode is XmlNode subXmlNode))
                            continue;

                        if (ParseInnerReportElement(dataType, stringBuilder, subXmlNode, "xsl:for-each", "Report/Items/*"))
                            continue;

                        stringBuilder.Append(GetSimpleFormatString(subXmlNode, dataType, stringBuilder));
                    }
                }
            }
        }

        /// <summary>
        /// Writes ReportItemsStart.Key, then each child, then ReportItemsEnd.Key. Children
        /// containing Type='' (the error block ReportItemsStart generates) reach GetKeyForIfNode,
        /// which drops them.
        /// </summary>
        private bool ParseInnerReportElement(TargetDataTypes dataType, StringBuilder stringBuilder, XmlNode node, string nodeName, string check)
        {
            if (!node.Name.Equals(nodeName, StringComparison.OrdinalIgnoreCase) || !node.OuterXml.Contains(check))
                return false;

            stringBuilder.Append(ReportItemsStart.Key);
            foreach (var innerNode in node.ChildNodes)
            {
                if (!(innerNode is XmlNode subXmlNode))
                    continue;
                // The type tests search the child's whole markup, not only its own test attribute.
                if (dataType == TargetDataTypes.Report && subXmlNode.OuterXml.Contains(@"Type='Data'"))
                {
                    ParseInnerReportItemsTypeElement(dataType, stringBuilder, subXmlNode, @"Data");
                }
                else if (dataType == TargetDataTypes.Report && subXmlNode.OuterXml.Contains(@"Type='Alarm'"))
                {
                    ParseInnerReportItemsTypeElement(dataType, stringBuilder, subXmlNode, @"Alarm");
                }
                else
                {
                    stringBuilder.Append(GetSimpleFormatString(subXmlNode, dataType, stringBuilder));
                }
            }
            stringBuilder.Append(ReportItemsEnd.Key);
            return true;
        }

        /// <summary>
        /// Wraps one typed block in its start and end keys. Any typeAlarm other than "Data" gets
        /// the Alarm keys.
        /// </summary>
        private void ParseInnerReportItemsTypeElement(TargetDataTypes dataType, StringBuilder stringBuilder, XmlNode alarmTypeNode, string typeAlarm)
        {
            stringBuilder.Append(typeAlarm == "Data" ? DataItemStart.Key : AlarmItemStart.Key);
            foreach (var innerNode in alarmTypeNode.ChildNodes)
            {
                if (!(innerNode is XmlNode subXmlNode))
                    continue;
                stringBuilder.Append(GetSimpleFormatString(subXmlNode, dataType, stringBuilder));
            }
            stringBuilder.Append((typeAlarm == "Data" ? DataItemEnd.Key : AlarmItemEnd.Key));
        }

        /// <summary>
        /// Switches on the trimmed, lower-cased name. Anything not listed, such as xsl:otherwise or
        /// comment and text nodes, yields an empty string.
        /// </summary>
        private string GetSimpleFormatString(
            XmlNode xmlChildNode,
            TargetDataTypes dataType,
            StringBuilder stringBuilder)
        {
            switch (xmlChildNode.Name.Trim().ToLowerInvariant())
            {
                case "xsl:text":
                    // XsltNewLine's inner text is the CRLF itself; an empty xsl:text reads back as
                    // Environment.NewLine.
                    if (!string.IsNullOrEmpty(xmlChildNode.InnerText))
                        return xmlChildNode.InnerText;
                    return Environment.NewLine;
                case "xsl:when":
                case "xsl:value-of":
                case "xsl:variable":
                case "xsl:for-each":
                case "xsl:choose":
                    return GetKeyForNode(xmlChildNode, dataType);
                case "xsl:if":
                    return GetKeyForIfNode(xmlChildNode, dataType, stringBuilder);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// For alarms, an if right after a sibling that mentions Labels.AlarmLabelPath yields
        /// nothing, matching the variable-then-if shape LabelsNode emits. Because &amp;&amp; binds
        /// before ||, a Type='Alarm' test is looked up for either data type.
        /// </summary>
        private string GetKeyForIfNode(XmlNode xmlChildNode, TargetDataTypes dataType, StringBuilder stringBuilder)
        {
            // If alarm data type - check labels
            if (dataType == TargetDataTypes.Alarm && xmlChildNode.PreviousSibling != null && xmlChildNode.PreviousSibling.OuterXml.Contains(Labels.AlarmLabelPath))
                return string.Empty;

            if (dataType == TargetDataTypes.Report && xmlChildNode.OuterXml.Contains(@"Type=''"))
            {
                return string.Empty;
            }
            if (dataType == TargetDataTypes.Report && xmlChildNode.OuterXml.Contains(@"Type='Data'") || xmlChildNode.OuterXml.Contains(@"Type='Alarm'"))
            {
                return GetKeyForNode(xmlChildNode, dataType);
            }

            return string.Empty;
        }

        /// <summary>
        /// Matches are substring tests, so overlapping paths resolve by map order. If both nodes
        /// share one map, a choose printing ItemInfo/Name also satisfies ReportItemName's test.
        /// </summary>
        private string GetKeyForNode(XmlNode xmlChildNode, TargetDataTypes dataType)
        {
            IXsltNode foundNode = null;
            switch (dataType)
            {
                case TargetDataTypes.Alarm:
                    foundNode = _alarmElementsToXsltMap.Values.FirstOrDefault(xsl => xsl.IsXsltNodeMatch(xmlChildNode));
                    break;
                case TargetDataTypes.Report:
                    foundNode = _reportElementsToXsltMap.Values.FirstOrDefault(xsl => xsl.IsXsltNodeMatch(xmlChildNode));

                    break;
            }

            if (foundNode != null)
                return foundNode.Key;

            return string.Empty;
        }

        /// <summary>
        /// '&amp;' is escaped first so the '&amp;' of the later &amp;lt; and &amp;gt; is not
        /// escaped again; "a&lt;b&amp;c" becomes
        /// &lt;xsl:text&gt;a&amp;lt;b&amp;amp;c&lt;/xsl:text&gt;.
        /// </summary>
        private string GetXsltForText(string text) => $"<xsl:text>{text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")}</xsl:text>";
    }
}
