/*
 * Tests XslTransformCommand and SearchCriteria<T>. The transform tests run the shared alarm
 * stylesheet from BusinessRuleTests over the sample alarm XML from IsValidXslAsync. They read
 * IsValid, Error and Output from the command's ValidResult. The criteria test checks that a
 * TemplateView criteria set drops criteria naming another type's property, defaults the operator
 * and renders a fixed text form.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.BusinessRules;
using TELTATRA.BusinessCore.Commands;
using TELTATRA.BusinessCore.SearchCriteria;
using TELTATRA.StringResourceCore.Resources;
using Xunit;

namespace TELTATRA.BusinessCore.Tests
{
    public class XslTransformCommandTests
    {
        [Fact]
        public async Task TemplateTransformsTheAlarmXml()
        {
            var command = (await XslTransformCommand.ExecuteAsync(IsValidXslAsync.SampleAlarmXML, BusinessRuleTests.AlarmXsl, false, null)).ValidResult;

            Assert.True(command.IsValid);
            Assert.Null(command.Error);
            Assert.Equal("Alarm sample in sample", command.Output);
        }

        [Theory]
        [InlineData(true, "Alarm [[[Name]]] is active", true)]
        [InlineData(true, "Alarm [[[Name]]] & more", false)]
        [InlineData(false, null, false)]
        public async Task ProhibitedSimpleFormatTextOrABrokenTemplateIsInvalid(bool goodXsl, string simpleFormatText, bool isValid)
        {
            // The broken stylesheet leaves its template element unclosed, so the transform fails.
            // That row passes null text, which also turns the simple-format flag off.
            var xsl = goodXsl ? BusinessRuleTests.AlarmXsl : "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:template>";
            var command = (await XslTransformCommand.ExecuteAsync(IsValidXslAsync.SampleAlarmXML, xsl, simpleFormatText != null, simpleFormatText)).ValidResult;

            Assert.Equal(isValid, command.IsValid);
            Assert.Equal(isValid, command.Error == null);
            // Only the row with a good template but prohibited text ("&") can check the message;
            // the broken template's error text is not asserted.
            if (goodXsl && !isValid) Assert.Equal(StringResources.Message_InvalidSpecialChar, command.Error);
        }
    }

    public class SearchCriteriaTests
    {
        [Fact]
        public void CriteriaKeepOnlyPropertiesOfTheirTypeAndFlattenValueLists()
        {
            // The middle criterion names a TemplateEdit property, so it is expected to be dropped,
            // leaving two criteria in input order.
            var criteria = new SearchCriteria<TemplateView>(new[]
            {
                new SearchCriterion(TemplateView.NameProperty, new[] { "a", "b" }, "in"),
                new SearchCriterion(TemplateEdit.NameProperty, "other type"),
                new SearchCriterion(TemplateView.NumberProperty, 7)
            });

            Assert.Equal(new[] { "Name", "Number" }, criteria.Criteria.Select(c => c.PropertyName));
            Assert.Equal(new object[] { "a", "b" }, criteria.Criteria[0].Value);
            Assert.Equal("in", criteria.Criteria[0].Operator);
            // The criterion built without an operator is expected to get "=".
            Assert.Equal("=", criteria.Criteria[1].Operator);
            Assert.Empty(new SearchCriteria<TemplateView>(GaugeEdit.NameProperty, "x").Criteria);
            // ToString writes one bracketed line per criterion, with its values in parentheses
            // joined by comma and space; the operator does not appear.
            Assert.Equal("[ Name ( a, b )  ]" + Environment.NewLine + "[ Number ( 7 )  ]" + Environment.NewLine, criteria.ToString());
        }
    }
}
