/*
 * Fixed XML samples that a format preview can run against: one alarm notification event and one
 * report. Each is a single constant string of nested elements filled with sample values, laid out
 * the way the formats read them.
 */
namespace TELTATRA.BusinessCore.Helpers
{
    /// <summary>
    /// Sample notification data for previewing formats: an alarm event and a report, shaped as the formats read them.
    /// </summary>
    public static class SampleXmlHelper
    {
        /// <summary>No format: the preview has nothing to transform.</summary>
        public const string NoXsl = "";

        /// <summary>
        /// A NotificationEvent with strategy info and one AlarmEvent. The AlarmEvent holds the
        /// alarm, its HI condition with limit 90 and the operator escaped as &amp;gt;, a value of
        /// 95 with Good quality, an active and unacknowledged state, and one label. Because the
        /// operator is escaped, the string stays well-formed XML.
        /// </summary>
        public const string TestAlarmXml =
            "<NotificationEvent><StrategyInfo><StrategyName>Sample Strategy</StrategyName></StrategyInfo>" +
            "<AlarmEvent><AlarmLifetimeId>1</AlarmLifetimeId><ActiveTime>2024-01-01T08:00:00</ActiveTime><Actor>Operator</Actor><Comment>Checked</Comment>" +
            "<Alarm><Name>Tank1.Level</Name><Description>Tank 1 level</Description><Area>North</Area><SourceName>Tank1</SourceName><SourceType>Tag</SourceType><NativeId>T1L</NativeId></Alarm>" +
            "<Condition><Name>HI</Name><Description>High level</Description><Category>Level</Category><Severity>500</Severity><NativeSeverity>3</NativeSeverity><Limit>90</Limit><LimitOperator>&gt;</LimitOperator><EngineeringUnits>%</EngineeringUnits></Condition>" +
            "<Vtq><Value>95</Value><EventTime>2024-01-01T08:00:00</EventTime><Quality>Good</Quality></Vtq>" +
            "<State><IsActive>true</IsActive><IsAcked>false</IsAcked><IsSuppressed>false</IsSuppressed></State>" +
            "<Labels><LabelInfo><Name>North</Name></LabelInfo></Labels></AlarmEvent></NotificationEvent>";

        /// <summary>
        /// A Report holding one Data item, with ItemInfo, Vtq and GenericResult as siblings inside
        /// the Item. The item uses the same Tank1.Level name, area and value 95 as the alarm
        /// sample.
        /// </summary>
        public const string TestReportXml =
            "<Report><Name>Sample Report</Name><Description>Shift levels</Description><Number>1</Number><Items>" +
            "<Item><Type>Data</Type><Index>1</Index><ItemInfo><Name>Tank1.Level</Name><Description>Tank 1 level</Description><Area>North</Area><SourceName>Tank1</SourceName><NativeId>T1L</NativeId></ItemInfo>" +
            "<Vtq><Value>95</Value><EventTime>2024-01-01T08:00:00</EventTime><Quality>Good</Quality></Vtq><GenericResult><Succeeded>true</Succeeded></GenericResult></Item>" +
            "</Items></Report>";
    }
}
