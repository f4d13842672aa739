/*
 * Checks the XSL text in the primary property by running it through XslTransformCommand against a
 * fixed sample document. The sample is chosen by the target type held in the secondary property.
 * ExecuteAsync reads the XSL and the target and picks SampleAlarmXML or SampleReportXML.
 * RunRuleAsync then reads the simple-format flag and text and adds an error result when the XSL is
 * empty, when the transform reports an error, or when the check throws. A target other than Alarm
 * or Report yields no sample, and the rule completes with no result. IsAsync makes the rule
 * asynchronous everywhere except the server.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using TELTATRA.BusinessCore.Commands;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.StringResourceCore;

namespace TELTATRA.BusinessCore.BusinessRules;

/// <summary>
/// Property rule with four input properties: the XSL text (primary), a TargetDataTypes value
/// (secondary), a bool flag and a string that are passed on to the transform command. Every error
/// result it adds is attached to the primary property.
/// </summary>
public class IsValidXslAsync : PropertyRuleAsync
{
    /// <summary>
    /// ExecuteAsync unboxes this property's value to TargetDataTypes, so it must hold that enum or
    /// its underlying integer type; any other value makes the cast throw.
    /// </summary>
    private IPropertyInfo SecondaryProperty { get; set; }
    /// <summary>
    /// RunRuleAsync casts this value to bool inside its try block, so a null or wrong-typed value
    /// ends up as the unable-to-check error rather than escaping the rule.
    /// </summary>
    private IPropertyInfo IsSimpleFormatProperty { get; set; }
    /// <summary>
    /// Read as a string next to the flag above; a string cast accepts null, so a null text is
    /// handed to the command as null.
    /// </summary>
    public IPropertyInfo SimpleFormatTextProperty { get; set; }

    /// <summary>
    /// Transform input used when the target is Alarm; only the XSL is under test, so the element
    /// values are placeholders.
    /// </summary>
    public static readonly string SampleAlarmXML = "<?xml version=\"1.0\"?>\r\n<NotificationEvent xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <ExtensionData />\r\n  <AlarmEvent>\r\n    <ExtensionData />\r\n    <AlarmLifetimeId>sample</AlarmLifetimeId>\r\n    <ActiveTime>2013-03-20T09:51:42-05:00</ActiveTime>\r\n    <Alarm>\r\n      <ExtensionData />\r\n      <NativeId>sample</NativeId>\r\n      <Name>sample</Name>\r\n      <Description>sample</Description>\r\n      <Area>sample</Area>\r\n      <SourceName>sample</SourceName>\r\n      <System>sample</System>\r\n      <SubSystem>sample</SubSystem>\r\n      <SourceType>sample</SourceType>\r\n    </Alarm>\r\n    <Condition>\r\n      <ExtensionData />\r\n      <Name>sample</Name>\r\n      <Category>sample</Category>\r\n      <Description>sample</Description>\r\n      <NativeSeverity>sample</NativeSeverity>\r\n      <Severity>sample</Severity>\r\n      <Limit>sample</Limit>\r\n      <LimitType>sample</LimitType>\r\n      <LimitOperator>sample</LimitOperator>\r\n      <EngineeringUnits>sample</EngineeringUnits>\r\n    </Condition>\r\n    <Vtq>\r\n      <ExtensionData />\r\n      <Value>sample</Value>\r\n      <ValueType>sample</ValueType>\r\n      <EventTime>2013-03-20T09:53:45.7059323-05:00</EventTime>\r\n      <Quality>sample</Quality>\r\n    </Vtq>\r\n    <State>\r\n      <ExtensionData />\r\n      <IsAcked>sample</IsAcked>\r\n      <IsActive>sample</IsActive>\r\n      <IsSuppressed>sample</IsSuppressed>\r\n    </State>\r\n    <Changes>\r\n      <ExtensionData />\r\n      <ChangeAcked>sample</ChangeAcked>\r\n      <ChangeActive>sample</ChangeActive>\r\n      <ChangeQuality>sample</ChangeQuality>\r\n      <ChangeValue>sample</ChangeValue>\r\n      <ChangeCondition>sample</ChangeCondition>\r\n      <ChangeSuppressed>sample</ChangeSuppressed>\r\n    </Changes>\r\n    <Labels>\r\n      <LabelInfo>\r\n        <ExtensionData />\r\n        <Id>006cc719-e5e8-4a9e-b760-f80c3b058b25</Id>\r\n        <Name>sample</Name>\r\n        <Description>sample</Description>\r\n        <BackgroundColor>#FFFF0000</BackgroundColor>\r\n        <ForegroundColor>#FF000000</ForegroundColor>\r\n      </LabelInfo>\r\n    </Labels>\r\n    <Attachments />\r\n    <Actor>sample</Actor>\r\n    <Comment>sample</Comment>\r\n  </AlarmEvent>\r\n  <StrategyInfo>\r\n    <ExtensionData />\r\n    <StrategyName>sample</StrategyName>\r\n    <TacticName>sample</TacticName>\r\n    <BlockIdentifier>&lt;&gt;|&lt;v#</BlockIdentifier>\r\n    <IsScheduleIgnored>sample</IsScheduleIgnored>\r\n  </StrategyInfo>\r\n</NotificationEvent>\r\n";
    /// <summary>
    /// Transform input used when the target is Report; it contains five Item entries, of both Data
    /// and Alarm types.
    /// </summary>
    public static readonly string SampleReportXML = "<?xml version=\"1.0\"?>\r\n<Report xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <ExtensionData />\r\n\t<GenericResult>\r\n\t\t<Succeeded>true</Succeeded>\r\n\t\t<Error></Error>\r\n\t</GenericResult>\r\n  \t<Name>sample</Name>\r\n\t<Number>sample</Number>\r\n\t<Description>sample</Description>\r\n\t<Items>\r\n\t\t<Item>\r\n            <ExtensionData />\r\n\t\t\t<GenericResult>\r\n\t\t\t\t<Succeeded>true</Succeeded>\r\n\t\t\t\t<Error></Error>\r\n\t\t\t</GenericResult>\r\n\t\t\t<Type>Data</Type>\r\n\t\t\t<Index>1</Index>\t\t\t\r\n\t\t\t<EngineeringUnits></EngineeringUnits>\r\n            <Vtq>\r\n              <ExtensionData />\r\n              <Value>1</Value>\r\n              <ValueType>int</ValueType>\r\n              <EventTime>2012-01-16T17:03:00</EventTime>\r\n              <Quality>sample</Quality>\r\n            </Vtq>\r\n            <ItemInfo>\r\n                <ExtensionData />\r\n                <NativeId>sample</NativeId>\r\n                <Name>sample</Name>\r\n                <Description>sample</Description>\r\n                <Area>sample</Area>\r\n                <SourceName>sample</SourceName>\r\n                <System>sample</System>\r\n                <SubSystem>sample</SubSystem>\r\n                <SourceType>sample</SourceType>\r\n            </ItemInfo>\r\n            <Labels>\r\n              <LabelInfo>\r\n                <ExtensionData />\r\n                <Id>006cc719-e5e8-4a9e-b760-f80c3b058b25</Id>\r\n                <Name>sample</Name>\r\n                <Description>sample</Description>\r\n                <BackgroundColor>#000000</BackgroundColor>\r\n                <ForegroundColor>#FFFFFF</ForegroundColor>\r\n              </LabelInfo>\r\n            </Labels>\r\n\t\t</Item>\r\n\t\t<Item>\r\n            <ExtensionData />\r\n\t\t\t<GenericResult>\r\n\t\t\t\t<Succeeded>true</Succeeded>\r\n\t\t\t\t<Error></Error>\r\n\t\t\t</GenericResult>\r\n\t\t\t<Type>Data</Type>\r\n\t\t\t<Index>2</Index>\t\t\t\r\n\t\t\t<EngineeringUnits></EngineeringUnits>\r\n            <Vtq>\r\n              <ExtensionData />\r\n              <Value>1</Value>\r\n              <ValueType>int</ValueType>\r\n              <EventTime>2012-01-16T17:03:00</EventTime>\r\n              <Quality>sample</Quality>\r\n            </Vtq>\r\n            <ItemInfo>\r\n                <ExtensionData />\r\n                <NativeId>sample</NativeId>\r\n                <Name>sample</Name>\r\n                <Description>sample</Description>\r\n                <Area>sample</Area>\r\n                <SourceName>sample</SourceName>\r\n                <System>sample</System>\r\n                <SubSystem>sample</SubSystem>\r\n                <SourceType>sample</SourceType>\r\n            </ItemInfo>\r\n            <Labels></Labels>\r\n\t\t</Item>\r\n\t\t<Item>\r\n\t\t\t<ExtensionData />\r\n\t\t\t<GenericResult>\r\n\t\t\t\t<Succeeded>true</Succeeded>\r\n\t\t\t\t<Error></Error>\r\n\t\t\t</GenericResult>\t\t\t\r\n\t\t\t<Type>Alarm</Type>\r\n\t\t\t<Index>3</Index>\t\t\t\r\n\t\t\t<EngineeringUnits></EngineeringUnits>\r\n            <Vtq>\r\n              <ExtensionData />\r\n              <Value>1</Value>\r\n              <ValueType>int</ValueType>\r\n              <EventTime>2012-01-16T17:03:00</EventTime>\r\n              <Quality>sample</Quality>\r\n            </Vtq>\r\n            <ItemInfo>\r\n                <ExtensionData />\r\n                <NativeId>sample</NativeId>\r\n                <Name>sample</Name>\r\n                <Description>sample</Description>\r\n                <Area>sample</Area>\r\n                <SourceName>sample</SourceName>\r\n                <System>sample</System>\r\n                <SubSystem>sample</SubSystem>\r\n                <SourceType>sample</SourceType>\r\n            </ItemInfo>\r\n            <Labels></Labels>\t\t\t\r\n\t\t\t<ConditionInfo>\r\n\t\t\t  <ExtensionData />\r\n\t\t\t  <Name>sample</Name>\r\n\t\t\t  <Category>sample</Category>\r\n\t\t\t  <Description>sample</Description>\r\n\t\t\t  <NativeSeverity>sample</NativeSeverity>\r\n\t\t\t  <Severity>sample</Severity>\r\n\t\t\t  <Limit>sample</Limit>\r\n\t\t\t  <LimitType>int</LimitType>\r\n\t\t\t  <LimitOperator>GreaterThan</LimitOperator>\r\n\t\t\t  <EngineeringUnits></EngineeringUnits>\r\n\t\t\t</ConditionInfo>\t\t\t\r\n\t\t\t<State>\r\n\t\t\t  <ExtensionData />\r\n\t\t\t  <IsAcked>true</IsAcked>\r\n\t\t\t  <IsActive>true</IsActive>\r\n\t\t\t  <IsSuppressed>false</IsSuppressed>\r\n\t\t\t</State>\t\t\t\r\n\t\t\t<Actor>sample</Actor>\r\n\t\t\t<Comment>sample</Comment>\r\n\t\t</Item>\r\n\t\t<Item>            \r\n            <ExtensionData />\r\n\t\t\t<GenericResult>\r\n\t\t\t\t<Succeeded>true</Succeeded>\r\n\t\t\t\t<Error></Error>\r\n\t\t\t</GenericResult>\r\n\t\t\t<Type>Data</Type>\r\n\t\t\t<Index>4</Index>\t\t\t\r\n\t\t\t<EngineeringUnits>sample</EngineeringUnits>\r\n            <Vtq>\r\n              <ExtensionData />\r\n              <Value>85</Value>\r\n              <ValueType>int</ValueType>\r\n              <EventTime>2012-01-16T17:02:59</EventTime>\r\n              <Quality>sample</Quality>\r\n            </Vtq>\r\n            <ItemInfo>\r\n                <ExtensionData />\r\n                <NativeId>sample</NativeId>\r\n                <Name>sample</Name>\r\n                <Description>sample</Description>\r\n                <Area>sample</Area>\r\n                <SourceName>sample</SourceName>\r\n                <System>sample</System>\r\n                <SubSystem>sample</SubSystem>\r\n                <SourceType>sample</SourceType>\r\n            </ItemInfo>\r\n            <Labels></Labels>\r\n\t\t</Item>\r\n\t\t<Item>\r\n\t\t\t<ExtensionData />\r\n\t\t\t<GenericResult>\r\n\t\t\t\t<Succeeded>true</Succeeded>\r\n\t\t\t\t<Error></Error>\r\n\t\t\t</GenericResult>\t\t\t\r\n\t\t\t<Type>Alarm</Type>\r\n\t\t\t<Index>5</Index>\t\t\t\r\n\t\t\t<EngineeringUnits>sample</EngineeringUnits>\r\n            <Vtq>\r\n              <ExtensionData />\r\n              <Value>1</Value>\r\n              <ValueType>int</ValueType>\r\n              <EventTime>2012-01-16T17:03:00</EventTime>\r\n              <Quality>sample</Quality>\r\n            </Vtq>\r\n            <ItemInfo>\r\n                <ExtensionData />\r\n                <NativeId>sample</NativeId>\r\n                <Name>sample</Name>\r\n                <Description>sample</Description>\r\n                <Area>sample</Area>\r\n                <SourceName>sample</SourceName>\r\n                <System>sample</System>\r\n                <SubSystem>sample</SubSystem>\r\n                <SourceType>sample</SourceType>\r\n            </ItemInfo>\r\n            <Labels>\r\n              <LabelInfo>\r\n                <ExtensionData />\r\n                <Id>006cc719-e5e8-4a9e-b760-f80c3b058b25</Id>\r\n                <Name>sample</Name>\r\n                <Description>sample</Description>\r\n                <BackgroundColor>#FF0000</BackgroundColor>\r\n                <ForegroundColor>#FFFFFF</ForegroundColor>\r\n              </LabelInfo>\r\n            </Labels>\t\t\t\r\n\t\t\t<ConditionInfo>\r\n\t\t\t  <ExtensionData />\r\n\t\t\t  <Name>sample</Name>\r\n\t\t\t  <Category>sample</Category>\r\n\t\t\t  <Description>sample</Description>\r\n\t\t\t  <NativeSeverity>sample</NativeSeverity>\r\n\t\t\t  <Severity>sample</Severity>\r\n\t\t\t  <Limit>sample</Limit>\r\n\t\t\t  <LimitType>int</LimitType>\r\n\t\t\t  <LimitOperator>GreaterThan</LimitOperator>\r\n\t\t\t  <EngineeringUnits>sample</EngineeringUnits>\r\n\t\t\t</ConditionInfo>\t\t\t\r\n\t\t\t<State>\r\n\t\t\t  <ExtensionData />\r\n\t\t\t  <IsAcked>false</IsAcked>\r\n\t\t\t  <IsActive>true</IsActive>\r\n\t\t\t  <IsSuppressed>false</IsSuppressed>\r\n\t\t\t</State>\t\t\t\r\n\t\t\t<Actor></Actor>\r\n\t\t\t<Comment></Comment>\t\t\t\r\n\t\t</Item>\r\n\t</Items>\r\n\t<Attachments></Attachments>\r\n</Report>";


    public IsValidXslAsync(IPropertyInfo primaryProperty, IPropertyInfo secondaryProperty, IPropertyInfo isSimpleFormatProperty, IPropertyInfo simpleFormatTextProperty) : base(primaryProperty)
	{
        SecondaryProperty = secondaryProperty;
		IsSimpleFormatProperty = isSimpleFormatProperty;
		SimpleFormatTextProperty = simpleFormatTextProperty;

        // Listing all four properties makes the rule engine put their values into
        // context.InputPropertyValues. The dictionary lookups in ExecuteAsync and RunRuleAsync
        // would throw KeyNotFoundException for any property left out.
        InputProperties = new List<IPropertyInfo> { primaryProperty, secondaryProperty, isSimpleFormatProperty, simpleFormatTextProperty };
        CanRunInCheckRules = true;
        // The IsAsync override is already in effect here, so this flag is fixed by the execution
        // location when the rule object is built: true when built on the server, where IsAsync is
        // false, and false anywhere else.
        CanRunOnServer = !IsAsync;
    }

    /// <summary>
    /// Computed from the execution location on every read rather than stored; being sealed, no
    /// subclass can change that.
    /// </summary>
    public sealed override bool IsAsync
    {
        get => ApplicationContext.ExecutionLocation != ApplicationContext.ExecutionLocations.Server;
        protected set => base.IsAsync = value;
    }

    /// <summary>
    /// The two if statements are independent checks of the target. Example: a Report target gives
    /// xml = SampleReportXML, paired with the XSL text from the primary property. Any other target
    /// leaves xml empty, and RunRuleAsync treats that as nothing to check.
    /// </summary>
    protected override async Task ExecuteAsync(IRuleContext context)
    {
        // The cast to Dictionary relies on the rule engine supplying InputPropertyValues as that
        // concrete type; the same cast recurs in every rule below.
        string xsl = ((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[PrimaryProperty].ToString();
        TargetDataTypes target = (TargetDataTypes)((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[SecondaryProperty];

        string xml = string.Empty;

        if (target == TargetDataTypes.Alarm)
        {
            xml = SampleAlarmXML;
        }

        if (target == TargetDataTypes.Report)
        {
            xml = SampleReportXML;
        }

        await RunRuleAsync(context, xml, xsl);
    }

    /// <summary>
    /// The empty-sample check comes before the empty-XSL check, so an empty XSL is reported as an
    /// error only for Alarm and Report targets.
    /// </summary>
    private async Task RunRuleAsync(IRuleContext context, string xml, string xsl)
    {
        //Unable to check validity of XSLT
		//Empty XSLT does not pass
        if (string.IsNullOrEmpty(xml))
        {
            // Completing with no result means the rule passes for targets that have no sample
            // document.
            context.Complete();
            return;
        }

		if(string.IsNullOrEmpty(xsl))
		{
			context.AddErrorResult(PrimaryProperty, StringResourceCore.Resources.StringResources.Error_XSLTEmpty);
			// Completing right after the error skips the transform, since there is no XSL to run.
			context.Complete();
            return;
		}


        // Everything that can throw, the two casts included, sits inside this block, so any
        // failure becomes an error result on the primary property instead of an unhandled
        // exception.
        try
        {
            var isSimpleFormat =  (bool) ((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[IsSimpleFormatProperty];
            var simpleFormatText = (string) ((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[SimpleFormatTextProperty];
            // Transforms the sample XML with the XSL using the flag and text read above. Failures
            // the command reports come back in result.Result.Error; anything it throws is caught
            // below.
            GenericResult<XslTransformCommand> result = await XslTransformCommand.ExecuteAsync(xml, xsl, isSimpleFormat, simpleFormatText);

            // A null Error leaves the property valid. Otherwise the error is formatted into the
            // Error_InvalidXSLT message.
            if (result.Result.Error != null)
            {
                context.AddErrorResult(PrimaryProperty, string.Format(StringResourceCore.Resources.StringResources.Error_InvalidXSLT, result.Result.Error));
            }
        }
        catch (Exception ex)
        {
            // ex.ToDebugString() puts the exception details into the message. An XSL whose check
            // cannot be carried out therefore shows as a broken rule rather than passing.
            context.AddErrorResult(PrimaryProperty, string.Format(StringResourceCore.Resources.StringResources.Error_XSLTUnableToCheckValidity, ex.ToDebugString()));
        }

        // Reached on both the success and the error paths. Every exit from this method calls
        // Complete, which the rule engine relies on to finish an async rule.
        context.Complete();

    }

}
