/*
 * Maps [[[Data Items Start]]] to an opening xsl:if that keeps only items whose Type is 'Data'; the
 * if stays open until DataItemEnd closes it.
 */
using System.Xml;

namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class DataItemStart : XsltNodes.ValueBasedNode
    {
        public const string Key = "[[[Data Items Start]]]";
        public override string PrimaryPropertyPath { get; } = "Type='Data'";
        public DataItemStart()
            : base(Key)
        {
        }

        public override string GetXsltNode() => "<xsl:if test=\"Type=&#39;Data&#39;\">";
        /// <summary>
        /// Matches on the plain-apostrophe form, because the entity in the written test comes back
        /// as an apostrophe in the parsed node's OuterXml.
        /// </summary>
        public override bool IsXsltNodeMatch(XmlNode xmlNode) => xmlNode.OuterXml.Contains(PrimaryPropertyPath);
    }
}
