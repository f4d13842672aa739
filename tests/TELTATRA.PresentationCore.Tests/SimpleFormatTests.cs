/*
 * These tests check that SimpleFormatBuilder turns text with [[[token]]] placeholders into XSLT.
 * When run against alarm or report XML, that XSLT writes the matching values. They also check that
 * the XSLT converts back into the same format text. The private Transform helper compiles each
 * generated stylesheet and applies it, so every assert compares real transform output rather than
 * the stylesheet's text.
 */
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.SimpleFormat;
using Xunit;

namespace TELTATRA.PresentationCore.Tests
{
    public class SimpleFormatTests
    {
        /// <summary>
        /// The Labels token writes every LabelInfo name joined by commas with no spaces, as in
        /// "North,Pumps".
        /// </summary>
        private const string AlarmFormat = "Alarm [[[Name]]] is [[[Value]]], labels: [[[TELTATRA - Labels]]]";

        private const string AlarmXml = "<NotificationEvent><AlarmEvent><Alarm><Name>Tank1</Name></Alarm><Vtq><Value>42</Value></Vtq>" +
            "<Labels><LabelInfo><Name>North</Name></LabelInfo><LabelInfo><Name>Pumps</Name></LabelInfo></Labels></AlarmEvent></NotificationEvent>";

        /// <summary>
        /// The start and end markers nest, and the inner part repeats once per Data item. Each item
        /// writes " Item Name=Value", so the two items give "Shift: Tank1=42 Tank2=7".
        /// </summary>
        private const string ReportFormat = "[[[Report Name]]]:[[[Report Items Start]]][[[Data Items Start]]] [[[Item Name]]]=[[[Value]]][[[Data Items Ends]]][[[Report Items Ends]]]";

        private const string ReportXml = "<Report><Name>Shift</Name><Items>" +
            "<Item><Type>Data</Type><Index>1</Index><ItemInfo><Name>Tank1</Name></ItemInfo><Vtq><Value>42</Value></Vtq><GenericResult><Succeeded>true</Succeeded></GenericResult></Item>" +
            "<Item><Type>Data</Type><Index>2</Index><ItemInfo><Name>Tank2</Name></ItemInfo><Vtq><Value>7</Value></Vtq><GenericResult><Succeeded>true</Succeeded></GenericResult></Item>" +
            "</Items></Report>";

        /// <summary>
        /// The transform gets no argument list and writes text to a StringWriter, so the result is
        /// the stylesheet's raw text output.
        /// </summary>
        private static string Transform(string xslt, string xml)
        {
            var transform = new XslCompiledTransform();
            transform.Load(XmlReader.Create(new StringReader(xslt)));
            var writer = new StringWriter();
            transform.Transform(XmlReader.Create(new StringReader(xml)), null, writer);
            return writer.ToString();
        }

        [Fact]
        public void SimpleFormatBecomesXsltThatWritesAlarmAndReportValues()
        {
            var builder = SimpleFormatBuilder.Singleton;

            Assert.Equal("Alarm Tank1 is 42, labels: North,Pumps", Transform(builder.BuildXsltTemplate(AlarmFormat, TargetDataTypes.Alarm), AlarmXml));
            Assert.Equal("Shift: Tank1=42 Tank2=7", Transform(builder.BuildXsltTemplate(ReportFormat, TargetDataTypes.Report), ReportXml));
        }

        [Fact]
        public void XsltTurnsBackIntoSimpleFormat()
        {
            var builder = SimpleFormatBuilder.Singleton;
            var xslt = builder.BuildXsltTemplate(AlarmFormat, TargetDataTypes.Alarm);

            // A stylesheet built from the format must convert back to the exact original string,
            // tokens and literal text alike.
            Assert.Equal(AlarmFormat, builder.BuildSimpleFormat(xslt, TargetDataTypes.Alarm));

            // text with XML's special characters is escaped in the XSLT and comes back unchanged
            xslt = builder.BuildXsltTemplate("Tank & pump < 3: [[[Name]]]", TargetDataTypes.Alarm);
            Assert.Equal("Tank & pump < 3: Tank1", Transform(xslt, AlarmXml));
            Assert.Equal("Tank & pump < 3: [[[Name]]]", builder.BuildSimpleFormat(xslt, TargetDataTypes.Alarm));
        }

        [Fact]
        public void UnknownTokenWritesNothing()
        {
            var xslt = SimpleFormatBuilder.Singleton.BuildXsltTemplate("a [[[No Such Item]]] b", TargetDataTypes.Alarm);

            // The unknown token writes nothing, while both spaces around it remain, which leaves
            // "a  b" with two spaces.
            Assert.Equal("a  b", Transform(xslt, AlarmXml));
        }
    }
}
