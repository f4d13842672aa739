/*
 * Checks every rule of the business rule library by attaching each one to small test objects and
 * reading which rules break. GaugeEdit holds the synchronous rules, grouped by property so that
 * each theory sees only its own group. TemplateEdit holds the asynchronous rules: the XSL check
 * and rules that compare against a TemplateViewCollection, which is loaded through
 * TemplateViewCollectionDal from the static Views list. Each test passes its values to Broken.
 * Broken sets them with rules suppressed, runs all rules once, waits for the asynchronous ones,
 * and returns the ordinally sorted short names of rules broken on the named properties. Each
 * InlineData string is that sorted list. Views is never cleared, so it grows with every run of the
 * template theory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Csla;
using Microsoft.Extensions.Configuration;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.BusinessRules;
using TELTATRA.BusinessCore.DataAccess;
using TELTATRA.BusinessCore.DataAccess.Interfaces;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.SearchCriteria;
using Xunit;

namespace TELTATRA.BusinessCore.Tests
{
    /// <summary>
    /// Unspecified comes first, so it is the default value, and NotEnumUnspecified breaks on it.
    /// </summary>
    public enum GaugeLevel { Unspecified, Low }

    /// <summary>A child object carrying every synchronous rule, each family on its own properties.</summary>
    [Serializable]
    public class GaugeEdit : Win911ChildBase<GaugeEdit>
    {
        /// <summary>
        /// A and B feed the six comparison rules. Each rule is attached to A and reads B as its
        /// other value.
        /// </summary>
        public static PropertyInfo<int> AProperty { get; } = RegisterProperty<int>(c => c.A);
        public int A { get => GetProperty(AProperty); set => SetProperty(AProperty, value); }
        public static PropertyInfo<int> BProperty { get; } = RegisterProperty<int>(c => c.B);
        public int B { get => GetProperty(BProperty); set => SetProperty(BProperty, value); }

        public static PropertyInfo<string> NameProperty { get; } = RegisterProperty<string>(c => c.Name);
        public string Name { get => GetProperty(NameProperty); set => SetProperty(NameProperty, value); }
        public static PropertyInfo<TimeSpan> DelayProperty { get; } = RegisterProperty<TimeSpan>(c => c.Delay);
        public TimeSpan Delay { get => GetProperty(DelayProperty); set => SetProperty(DelayProperty, value); }
        public static PropertyInfo<Guid> OwnerIdProperty { get; } = RegisterProperty<Guid>(c => c.OwnerId);
        public Guid OwnerId { get => GetProperty(OwnerIdProperty); set => SetProperty(OwnerIdProperty, value); }
        public static PropertyInfo<GaugeLevel> LevelProperty { get; } = RegisterProperty<GaugeLevel>(c => c.Level);
        public GaugeLevel Level { get => GetProperty(LevelProperty); set => SetProperty(LevelProperty, value); }

        public static PropertyInfo<bool> EnabledProperty { get; } = RegisterProperty<bool>(c => c.Enabled);
        public bool Enabled { get => GetProperty(EnabledProperty); set => SetProperty(EnabledProperty, value); }
        public static PropertyInfo<string> ModeProperty { get; } = RegisterProperty<string>(c => c.Mode);
        public string Mode { get => GetProperty(ModeProperty); set => SetProperty(ModeProperty, value); }
        public static PropertyInfo<string> CodeProperty { get; } = RegisterProperty<string>(c => c.Code);
        public string Code { get => GetProperty(CodeProperty); set => SetProperty(CodeProperty, value); }
        public static PropertyInfo<int> MinProperty { get; } = RegisterProperty<int>(c => c.Min);
        public int Min { get => GetProperty(MinProperty); set => SetProperty(MinProperty, value); }
        public static PropertyInfo<int> MaxProperty { get; } = RegisterProperty<int>(c => c.Max);
        public int Max { get => GetProperty(MaxProperty); set => SetProperty(MaxProperty, value); }
        public static PropertyInfo<int> CountProperty { get; } = RegisterProperty<int>(c => c.Count);
        public int Count { get => GetProperty(CountProperty); set => SetProperty(CountProperty, value); }

        public static PropertyInfo<DateTimeFormatType> FormatTypeProperty { get; } = RegisterProperty<DateTimeFormatType>(c => c.FormatType);
        public DateTimeFormatType FormatType { get => GetProperty(FormatTypeProperty); set => SetProperty(FormatTypeProperty, value); }
        public static PropertyInfo<string> CustomFormatProperty { get; } = RegisterProperty<string>(c => c.CustomFormat);
        public string CustomFormat { get => GetProperty(CustomFormatProperty); set => SetProperty(CustomFormatProperty, value); }
        public static PropertyInfo<string> CountryProperty { get; } = RegisterProperty<string>(c => c.Country);
        public string Country { get => GetProperty(CountryProperty); set => SetProperty(CountryProperty, value); }
        public static PropertyInfo<string> PhoneProperty { get; } = RegisterProperty<string>(c => c.Phone);
        public string Phone { get => GetProperty(PhoneProperty); set => SetProperty(PhoneProperty, value); }
        public static PropertyInfo<string> PatternProperty { get; } = RegisterProperty<string>(c => c.Pattern);
        public string Pattern { get => GetProperty(PatternProperty); set => SetProperty(PatternProperty, value); }
        public static PropertyInfo<FilterStringType> FilterProperty { get; } = RegisterProperty<FilterStringType>(c => c.Filter);
        public FilterStringType Filter { get => GetProperty(FilterProperty); set => SetProperty(FilterProperty, value); }

        public static PropertyInfo<string> TagProperty { get; } = RegisterProperty<string>(c => c.Tag);
        public string Tag { get => GetProperty(TagProperty); set => SetProperty(TagProperty, value); }
        public static PropertyInfo<int> SlotProperty { get; } = RegisterProperty<int>(c => c.Slot);
        public int Slot { get => GetProperty(SlotProperty); set => SetProperty(SlotProperty, value); }

#pragma warning disable CS0618 // ConditionallyRequiredEx is obsolete but still a rule of the library
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // With A=3 and B=2, EqualTo, LessThan and LessThanOrEqualTo break, as the third
            // comparison row expects.
            BusinessRules.AddRule(new EqualTo(AProperty, BProperty, "A"));
            BusinessRules.AddRule(new NotEqualTo(AProperty, "A", BProperty, "B"));
            BusinessRules.AddRule(new GreaterThan(AProperty, "A", BProperty, "B"));
            BusinessRules.AddRule(new GreaterThanOrEqualTo(AProperty, "A", BProperty, "B"));
            BusinessRules.AddRule(new LessThan(AProperty, "A", BProperty, "B"));
            BusinessRules.AddRule(new LessThanOrEqualTo(AProperty, "A", BProperty, "B"));

            // The value rules break on a blank Name (" " counts), a zero Delay, an empty Guid and
            // the Unspecified level.
            BusinessRules.AddRule(new RequiredEx(NameProperty, "Name is required"));
            BusinessRules.AddRule(new GreaterThanZeroTimespan(DelayProperty, "Delay"));
            BusinessRules.AddRule(new NotEmptyGuid(OwnerIdProperty, "Owner"));
            BusinessRules.AddRule(new NotEnumUnspecified(LevelProperty, "Level"));

            // The rules from here to the regex match apply only when Enabled is true or Mode is
            // "Alarm". For example, with Enabled true, Count 0 falls outside 1 to 5 and breaks
            // ConditionalRange.
            BusinessRules.AddRule(new ConditionalRange(CountProperty, "Count", 1, 5, EnabledProperty));
            BusinessRules.AddRule(new ConditionallyLessThan(MinProperty, "Min", MaxProperty, "Max", EnabledProperty));
            // The tests expect Min 6 and Max 6 to break this rule even though each lies within 0
            // to 10, while Min 1 and Max 2 pass.
            BusinessRules.AddRule(new ConditionalAggregateRange(0, 10, EnabledProperty, MinProperty, MaxProperty));
            BusinessRules.AddRule(new ConditionallyRequired(CodeProperty, ModeProperty, "Alarm", "Code is required for alarms"));
            // invertCondition makes Code required whenever Mode is not "Alarm". Mode "Other" or
            // null with an empty Code breaks only this rule among the Code rules.
            BusinessRules.AddRule(new ConditionallyRequiredEx(CodeProperty, ModeProperty, "Alarm", "Code is required unless alarm", invertCondition: true));
            BusinessRules.AddRule(new ConditionallyConditionallyRequired(CodeProperty, EnabledProperty, ModeProperty, "Alarm", "Code is required for enabled alarms"));
            // Mode "Alarm" with Code "42" passes, and an empty Code breaks this rule too.
            BusinessRules.AddRule(new ConditionalRegExMatch(CodeProperty, @"^\d+$", ModeProperty, "Alarm", "Alarm codes are digits"));

            // A Custom format type with an empty CustomFormat breaks the rule. Under ShortTime the
            // empty text is accepted.
            BusinessRules.AddRule(new CustomFormatRule(FormatTypeProperty, CustomFormatProperty));
            BusinessRules.AddRule(new IsValidCountryCode(CountryProperty, "Country"));
            BusinessRules.AddRule(new IsValidPhoneNumber(PhoneProperty, "Phone"));
            // Pattern is checked as a regex only when Filter is RegEx, so "([a-" breaks under
            // RegEx and passes under Contains.
            BusinessRules.AddRule(new IsValidRegex(PatternProperty, FilterProperty, "Pattern"));

            // Both uniqueness rules compare against sibling items in the parent list, so an item
            // that is in no list has nothing to clash with.
            BusinessRules.AddRule(new ChildUniqueString(TagProperty, "Tag"));
            BusinessRules.AddRule(new ChildUniqueIComparable(SlotProperty, "Slot"));
        }
#pragma warning restore CS0618
    }

    [Serializable]
    public class GaugeEditCollection : Win911ChildListBase<GaugeEditCollection, GaugeEdit>
    {
    }

    /// <summary>An editable template whose rules run asynchronously: the XSL check and the root uniqueness rules.</summary>
    [Serializable]
    public class TemplateEdit : Win911BusinessBase<TemplateEdit>
    {
        public static PropertyInfo<string> XslProperty { get; } = RegisterProperty<string>(c => c.Xsl);
        public string Xsl { get => GetProperty(XslProperty); set => SetProperty(XslProperty, value); }
        public static PropertyInfo<TargetDataTypes> TargetProperty { get; } = RegisterProperty<TargetDataTypes>(c => c.Target);
        public TargetDataTypes Target { get => GetProperty(TargetProperty); set => SetProperty(TargetProperty, value); }
        public static PropertyInfo<bool> IsSimpleFormatProperty { get; } = RegisterProperty<bool>(c => c.IsSimpleFormat);
        public bool IsSimpleFormat { get => GetProperty(IsSimpleFormatProperty); set => SetProperty(IsSimpleFormatProperty, value); }
        public static PropertyInfo<string> SimpleFormatTextProperty { get; } = RegisterProperty<string>(c => c.SimpleFormatText);
        public string SimpleFormatText { get => GetProperty(SimpleFormatTextProperty); set => SetProperty(SimpleFormatTextProperty, value); }
        public static PropertyInfo<string> NameProperty { get; } = RegisterProperty<string>(c => c.Name);
        public string Name { get => GetProperty(NameProperty); set => SetProperty(NameProperty, value); }
        public static PropertyInfo<int> NumberProperty { get; } = RegisterProperty<int>(c => c.Number);
        public int Number { get => GetProperty(NumberProperty); set => SetProperty(NumberProperty, value); }
        public static PropertyInfo<Guid> OwnerIdProperty { get; } = RegisterProperty<Guid>(c => c.OwnerId);
        public Guid OwnerId { get => GetProperty(OwnerIdProperty); set => SetProperty(OwnerIdProperty, value); }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new AlwaysValid(NameProperty));
            // The XSL check is run against the Alarm target and the simple-format fields. A lone
            // "<xsl:stylesheet" breaks it, and AlarmXsl passes.
            BusinessRules.AddRule(new IsValidXslAsync(XslProperty, TargetProperty, IsSimpleFormatProperty, SimpleFormatTextProperty));
            // Uniqueness is judged against the view list from the data layer, with IdProperty
            // identifying this object. " shift REPORT " is expected to clash with the seeded
            // "Shift report".
            BusinessRules.AddRule(new RootUniqueString<TemplateViewCollection, TemplateView>(NameProperty, IdProperty, "Name"));
            // LogType.Warning makes a clash on Number a broken rule of Warning severity, which the
            // final assertion of the template test checks.
            BusinessRules.AddRule(new RootUniqueInt<TemplateViewCollection, TemplateView>(NumberProperty, IdProperty, "Number", LogType.Warning));
            // The template test expects this rule to break when Number is 7, the number of the
            // views seeded with the same OwnerId, and not when Number is 8.
            BusinessRules.AddRule(new RootForeignKey<TemplateViewCollection, TemplateView>(OwnerIdProperty, IdProperty, null, NumberProperty));
        }
    }

    [Serializable]
    public class TemplateView : Win911ReadOnlyBase<TemplateView>
    {
        public static PropertyInfo<string> NameProperty { get; } = RegisterProperty<string>(c => c.Name);
        public string Name => GetProperty(NameProperty);
        public static PropertyInfo<int> NumberProperty { get; } = RegisterProperty<int>(c => c.Number);
        public int Number => GetProperty(NumberProperty);
        public static PropertyInfo<Guid> OwnerIdProperty { get; } = RegisterProperty<Guid>(c => c.OwnerId);
        public Guid OwnerId => GetProperty(OwnerIdProperty);
    }

    [Serializable]
    public class TemplateViewCollection : Win911ReadOnlyListBase<TemplateViewCollection, TemplateView>
    {
    }

    public class BusinessRuleTests
    {
        /// <summary>
        /// A complete stylesheet that outputs text built from the alarm's Name and Area. It serves
        /// as the valid XSL case.
        /// </summary>
        public const string AlarmXsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/>" +
            "<xsl:template match=\"/\">Alarm <xsl:value-of select=\"NotificationEvent/AlarmEvent/Alarm/Name\"/> in <xsl:value-of select=\"NotificationEvent/AlarmEvent/Alarm/Area\"/></xsl:template></xsl:stylesheet>";

        static BusinessRuleTests()
        {
            DalFactoryFactory.AppSettings = new AppSettings(new ConfigurationBuilder().AddInMemoryCollection(
                new Dictionary<string, string> { [DalFactoryFactory.DalFactoryTypeKey] = typeof(DalFactory).AssemblyQualifiedName }).Build(), null);
        }

        /// <summary>Sets the values, checks the rules, waits for the async ones, and names the rules broken on the given properties.</summary>
        private static async Task<string> Broken<T>(T obj, Action<T> set, params string[] properties) where T : Win911BusinessBase<T>
        {
            // Suppressing rules while setting keeps each setter from running rules one by one.
            // CheckRules then runs them all once against the final values.
            obj.SuppressBusinessRules(true);
            set(obj);
            obj.SuppressBusinessRules(false);
            obj.CheckRules();
            // Asynchronous rules may still be running after CheckRules. Waiting here makes their
            // results part of GetBrokenRules.
            await obj.WaitUntilNotBusy();
            return string.Join(" ", obj.GetBrokenRules().Where(r => properties.Contains(r.OriginProperty))
                .Select(r => Regex.Match(r.RuleName, @"^rule://(?:\w+\.)*(\w+)").Groups[1].Value).Distinct().OrderBy(n => n, StringComparer.Ordinal));
        }

        private static async Task<GaugeEdit> NewGauge() => (await GaugeEdit.CreateAsync()).ValidResult;

        [Theory]
        [InlineData(1, 2, "EqualTo GreaterThan GreaterThanOrEqualTo")]
        [InlineData(2, 2, "GreaterThan LessThan NotEqualTo")]
        [InlineData(3, 2, "EqualTo LessThan LessThanOrEqualTo")]
        public async Task ComparisonRulesBreakOnTheWrongSideOfTheOtherValue(int a, int b, string broken)
        {
            // With A=2 and B=2, the rules that need A to differ from B or be strictly above or
            // below it break: GreaterThan, LessThan and NotEqualTo.
            Assert.Equal(broken, await Broken(await NewGauge(), g => { g.A = a; g.B = b; }, "A"));
        }

        [Theory]
        [InlineData(" ", 0, false, GaugeLevel.Unspecified, "GreaterThanZeroTimespan NotEmptyGuid NotEnumUnspecified RequiredEx")]
        [InlineData("x", 1, true, GaugeLevel.Low, "")]
        public async Task ValueRulesBreakOnMissingValues(string name, int delaySeconds, bool owner, GaugeLevel level, string broken)
        {
            // In the first row, every value is missing, so all four value rules break. In the
            // second row, every value is set, so none do.
            Assert.Equal(broken, await Broken(await NewGauge(), g =>
            {
                g.Name = name;
                g.Delay = TimeSpan.FromSeconds(delaySeconds);
                g.OwnerId = owner ? Guid.NewGuid() : Guid.Empty;
                g.Level = level;
            }, "Name", "Delay", "OwnerId", "Level"));
        }

        [Theory]
        [InlineData(true, "Alarm", "", 6, 6, 0, "ConditionalAggregateRange ConditionalRange ConditionalRegExMatch ConditionallyConditionallyRequired ConditionallyLessThan ConditionallyRequired")]
        [InlineData(true, "Alarm", "42", 1, 2, 5, "")]
        [InlineData(false, "Other", "", 6, 6, 0, "ConditionallyRequiredEx")]
        [InlineData(true, null, "", 1, 2, 5, "ConditionallyRequiredEx")]
        public async Task ConditionalRulesApplyOnlyWhenTheirConditionHolds(bool enabled, string mode, string code, int min, int max, int count, string broken)
        {
            // Only Count, Min and Code are read, so the comparison and value rules on other
            // properties are ignored here.
            Assert.Equal(broken, await Broken(await NewGauge(), g =>
            {
                g.Enabled = enabled;
                g.Mode = mode;
                g.Code = code;
                g.Min = min;
                g.Max = max;
                g.Count = count;
            }, "Count", "Min", "Code"));
        }

        [Theory]
        [InlineData(DateTimeFormatType.Custom, "", "12345", "12", "([a-", FilterStringType.RegEx, "CustomFormatRule IsValidCountryCode IsValidPhoneNumber IsValidRegex")]
        [InlineData(DateTimeFormatType.Custom, "yyyy-MM-dd HH:mm", "+1", "+1 (555) 010-4477", "^a+$", FilterStringType.RegEx, "")]
        [InlineData(DateTimeFormatType.ShortTime, "", "1", "555", "([a-", FilterStringType.Contains, "")]
        public async Task FormatRulesBreakOnMalformedText(DateTimeFormatType formatType, string customFormat, string country, string phone, string pattern, FilterStringType filter, string broken)
        {
            // The first row expects Country "12345" and Phone "12" to break. The third row expects
            // "1" and "555" to pass.
            Assert.Equal(broken, await Broken(await NewGauge(), g =>
            {
                g.FormatType = formatType;
                g.CustomFormat = customFormat;
                g.Country = country;
                g.Phone = phone;
                g.Pattern = pattern;
                g.Filter = filter;
            }, "FormatType", "Country", "Phone", "Pattern"));
        }

        [Fact]
        public async Task ChildUniqueRulesBreakOnADuplicateInTheParentList()
        {
            // The list is created through DataPortal so that both gauges share a parent, which the
            // child uniqueness rules look at.
            var list = await DataPortal.CreateAsync<GaugeEditCollection>();
            var first = await NewGauge();
            var second = await NewGauge();
            list.Add(first);
            list.Add(second);
            first.Tag = "alpha";
            first.Slot = 3;

            // " ALPHA " clashes with "alpha", so the string check ignores case and surrounding
            // spaces. Slot 3 repeats the first gauge's slot.
            Assert.Equal("ChildUniqueIComparable ChildUniqueString", await Broken(second, g => { g.Tag = " ALPHA "; g.Slot = 3; }, "Tag", "Slot"));
            // Re-setting the same object with new values clears both breaks.
            Assert.Equal("", await Broken(second, g => { g.Tag = "beta"; g.Slot = 4; }, "Tag", "Slot"));
        }

        [Theory]
        [InlineData(" shift REPORT ", 7, "<xsl:stylesheet", "IsValidXslAsync RootForeignKey RootUniqueInt RootUniqueString")]
        [InlineData("Other report", 8, AlarmXsl, "")]
        public async Task AsyncRulesReportOnceTheObjectIsNoLongerBusy(string name, int number, string xsl, string broken)
        {
            var owner = Guid.NewGuid();
            // The seeded view gets its own Id, so it counts as another template, and it shares the
            // owner set below.
            Template.TemplateViewCollectionDal.Views.Add(new Template.TemplateViewCollectionDal.Row { Id = Guid.NewGuid(), Name = "Shift report", Number = 7, OwnerId = owner });
            var template = (await TemplateEdit.CreateAsync()).ValidResult;

            Assert.Equal(broken, await Broken(template, t =>
            {
                t.Target = TargetDataTypes.Alarm;
                t.Xsl = xsl;
                t.Name = name;
                t.Number = number;
                t.OwnerId = owner;
            }, "Xsl", "Name", "Number", "OwnerId"));
            // Broken has already waited, so no rule may still be running.
            Assert.False(template.IsBusy);
            // Number's uniqueness rule was added with LogType.Warning, so every break on Number
            // must have Warning severity.
            Assert.All(template.GetBrokenRules().Where(r => r.Property == "Number"), r => Assert.Equal(Csla.Rules.RuleSeverity.Warning, r.Severity));
        }
    }
}

namespace TELTATRA.BusinessCore.Tests.Template
{
    /// <summary>
    /// Criteria are ignored, so every search returns all seeded views.
    /// </summary>
    public class TemplateViewCollectionDal : IListDal<TemplateViewCollection, TemplateView>
    {
        public class Row
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public int Number { get; set; }
            public Guid OwnerId { get; set; }
        }

        /// <summary>
        /// Static and never cleared, so views from earlier runs stay visible to later ones.
        /// </summary>
        public static readonly List<Row> Views = new List<Row>();

        public ValueTask<object> Search(SearchCriteriaBase criteria) => new ValueTask<object>(Views.Cast<object>().ToArray());

        /// <summary>
        /// Paging is ignored. Search does not read its criteria, so null is accepted.
        /// </summary>
        public ValueTask<object> Fetch(PagedCriteria criteria) => Search(null);
    }
}
