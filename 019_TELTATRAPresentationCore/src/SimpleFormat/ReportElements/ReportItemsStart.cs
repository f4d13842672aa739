/*
 * Maps [[[Report Items Start]]] to an xsl:for-each over every child of Report/Items; the loop
 * stays open until ReportItemsEnd closes it.
 */
using System;

namespace TELTATRA.PresentationCore.SimpleFormat.ReportElements
{
    public class ReportItemsStart : XsltNodes.ValueBasedNode
    {
        public const string Key = "[[[Report Items Start]]]";
        public override string PrimaryPropertyPath { get; } = @"Report/Items/*";
        public string Label_IndexKey { get; set; } = @"Label_Index";
        public ReportItemsStart()
            : base(Key)
        {
        }
        /// <summary>
        /// Inside the loop, for items with an empty Type, it first writes the localized Label_Index
        /// text, then Index and GenericResult/Error, each followed by CRLF.
        /// </summary>
        public override string GetXsltNode()
        {
            var labelIndex = LocalizedStringProvider.GetLocalizedString(Label_IndexKey);

            var result = @"<xsl:for-each select=""" + PrimaryPropertyPath + @""">
		<xsl:if test=""Type=''"">
			<xsl:text>"+ labelIndex + @"</xsl:text><xsl:value-of select=""Index""/><xsl:text>&#xD;&#xA;</xsl:text>
			<xsl:value-of select=""GenericResult/Error""/><xsl:text>&#xD;&#xA;</xsl:text>
		</xsl:if>";
            return result;
        }
    }
}
