// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// The rule engine: rules (sync and async), rule contexts and results, broken rules and the per-object rule manager.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Csla.Core;

namespace Csla.Rules
{
    public enum RuleSeverity
    {
        Error,
        Warning,
        Information,
        Success
    }

    public interface IBusinessRuleBase
    {
        IPropertyInfo PrimaryProperty { get; }
        List<IPropertyInfo> InputProperties { get; }
        List<IPropertyInfo> AffectedProperties { get; }
        int Priority { get; }
        bool IsAsync { get; }
        string RuleName { get; }
        bool CanRunAsAffectedProperty { get; }
        bool CanRunInCheckRules { get; }
        bool CanRunOnServer { get; }
    }

    public interface IBusinessRule : IBusinessRuleBase
    {
        void Execute(IRuleContext context);
    }

    public interface IBusinessRuleAsync : IBusinessRuleBase
    {
        Task ExecuteAsync(IRuleContext context);
    }

    /// <summary>What a rule is told when it runs, and where it leaves its results.</summary>
    public interface IRuleContext
    {
        object Target { get; }
        IBusinessRuleBase Rule { get; }
        Dictionary<IPropertyInfo, object> InputPropertyValues { get; }
        List<RuleResult> Results { get; }
        void AddErrorResult(string description);
        void AddErrorResult(string description, bool stopProcessing);
        void AddErrorResult(IPropertyInfo property, string description);
        void AddWarningResult(IPropertyInfo property, string description);
        void AddInformationResult(IPropertyInfo property, string description);
        void Complete();
    }

    public abstract class BusinessRuleBase : IBusinessRuleBase
    {
        protected BusinessRuleBase() : this(null) { }

        protected BusinessRuleBase(IPropertyInfo primaryProperty)
        {
            PrimaryProperty = primaryProperty;
            InputProperties = new List<IPropertyInfo>();
            AffectedProperties = new List<IPropertyInfo>();
            if (primaryProperty != null) AffectedProperties.Add(primaryProperty);
            CanRunAsAffectedProperty = true;
            CanRunInCheckRules = true;
            CanRunOnServer = true;
        }

        public virtual IPropertyInfo PrimaryProperty { get; set; }
        public List<IPropertyInfo> InputProperties { get; protected set; }
        public List<IPropertyInfo> AffectedProperties { get; }
        public int Priority { get; set; }
        public virtual bool IsAsync { get; protected set; }
        public bool CanRunAsAffectedProperty { get; set; }
        public bool CanRunInCheckRules { get; set; }
        public bool CanRunOnServer { get; set; }

        public virtual string RuleName => $"rule://{GetType().FullName}/{PrimaryProperty?.Name ?? "(object)"}";

        /// <summary>Reads a managed property of any business object.</summary>
        protected object ReadProperty(object obj, IPropertyInfo propertyInfo) => ((ManagedObjectBase)obj).ReadValue(propertyInfo);
    }

    /// <summary>A rule whose Execute gives its results at once, or (with IsAsync) later through Complete.</summary>
    public abstract class BusinessRule : BusinessRuleBase, IBusinessRule
    {
        protected BusinessRule() { }

        protected BusinessRule(IPropertyInfo primaryProperty) : base(primaryProperty) { }

        protected virtual void Execute(IRuleContext context) { }

        void IBusinessRule.Execute(IRuleContext context) => Execute(context);
    }

    /// <summary>A rule that runs as a task; the object is busy until it completes.</summary>
    public abstract class BusinessRuleAsync : BusinessRuleBase, IBusinessRuleAsync
    {
        protected BusinessRuleAsync() : this(null) { }

        protected BusinessRuleAsync(IPropertyInfo primaryProperty) : base(primaryProperty)
        {
            IsAsync = true;
        }

        protected virtual Task ExecuteAsync(IRuleContext context) => Task.CompletedTask;

        Task IBusinessRuleAsync.ExecuteAsync(IRuleContext context) => ExecuteAsync(context);
    }

    public abstract class PropertyRule : BusinessRule
    {
        protected PropertyRule() { }

        protected PropertyRule(IPropertyInfo primaryProperty) : base(primaryProperty) { }
    }

    public abstract class PropertyRuleAsync : BusinessRuleAsync
    {
        protected PropertyRuleAsync() { }

        protected PropertyRuleAsync(IPropertyInfo primaryProperty) : base(primaryProperty) { }
    }

    public class RuleResult
    {
        public RuleResult(string ruleName, IPropertyInfo property, string description)
        {
            RuleName = ruleName;
            PrimaryProperty = property;
            Description = description;
            Success = string.IsNullOrEmpty(description);
            Severity = RuleSeverity.Error;
        }

        public string RuleName { get; }
        public IPropertyInfo PrimaryProperty { get; }
        public string Description { get; }
        public bool Success { get; set; }
        public RuleSeverity Severity { get; set; }
        public bool StopProcessing { get; set; }
    }

    public class RuleContext : IRuleContext
    {
        private readonly Action<RuleContext> _completed;
        private int _isComplete;

        internal RuleContext(object target, IBusinessRuleBase rule, Dictionary<IPropertyInfo, object> inputPropertyValues, Action<RuleContext> completed)
        {
            Target = target;
            Rule = rule;
            InputPropertyValues = inputPropertyValues;
            _completed = completed;
        }

        public object Target { get; }
        public IBusinessRuleBase Rule { get; }
        public Dictionary<IPropertyInfo, object> InputPropertyValues { get; }
        public List<RuleResult> Results { get; } = new List<RuleResult>();

        private void Add(IPropertyInfo property, string description, RuleSeverity severity, bool stopProcessing)
        {
            lock (Results)
                Results.Add(new RuleResult(Rule.RuleName, property, description) { Severity = severity, StopProcessing = stopProcessing });
        }

        public void AddErrorResult(string description) => Add(Rule.PrimaryProperty, description, RuleSeverity.Error, false);
        public void AddErrorResult(string description, bool stopProcessing) => Add(Rule.PrimaryProperty, description, RuleSeverity.Error, stopProcessing);
        public void AddErrorResult(IPropertyInfo property, string description) => Add(property, description, RuleSeverity.Error, false);
        public void AddWarningResult(IPropertyInfo property, string description) => Add(property, description, RuleSeverity.Warning, false);
        public void AddInformationResult(IPropertyInfo property, string description) => Add(property, description, RuleSeverity.Information, false);

        /// <summary>Ends the rule: its results are applied to the object. Later calls do nothing.</summary>
        public void Complete()
        {
            if (Interlocked.Exchange(ref _isComplete, 1) == 0) _completed(this);
        }
    }

    [Serializable]
    public class BrokenRule
    {
        public string RuleName { get; internal set; }
        public string Description { get; internal set; }
        public string Property { get; internal set; }
        public string OriginProperty { get; internal set; }
        public RuleSeverity Severity { get; internal set; }
        internal int RuleId { get; set; }

        public override string ToString() => Description;
    }

    /// <summary>
    /// This is a plain ObservableCollection, so callers can add and remove items directly. CSLA's
    /// BrokenRulesCollection is read-only to callers.
    /// </summary>
    [Serializable]
    public class BrokenRulesCollection : ObservableCollection<BrokenRule>
    {
        public int ErrorCount => this.Count(r => r.Severity == RuleSeverity.Error);

        public override string ToString() => string.Join(Environment.NewLine, this.Select(r => r.Description));
    }

    /// <summary>Thrown when an invalid object is saved.</summary>
    [Serializable]
    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }

        protected ValidationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// The rules of one object: the rule list is built once per type by AddBusinessRules; checking runs the rules of a
    /// property (and then those of the properties it affects) in priority order, and keeps the broken ones.
    /// </summary>
    [Serializable]
    public class BusinessRules
    {
        private static readonly Dictionary<Type, List<IBusinessRuleBase>> TypeRules = new Dictionary<Type, List<IBusinessRuleBase>>();
        [ThreadStatic] private static List<IBusinessRuleBase> _adding;

        private BrokenRulesCollection _brokenRules;
        [NonSerialized] private IRuleHost _target;
        [NonSerialized] private int _asyncRunning;

        public bool SuppressRuleChecking { get; set; }

        public bool RunningAsyncRules => _asyncRunning > 0;

        internal void SetTarget(object target) => _target = (IRuleHost)target;

        private List<IBusinessRuleBase> Rules
        {
            get
            {
                var type = _target.GetType();
                lock (TypeRules)
                {
                    if (TypeRules.TryGetValue(type, out var rules)) return rules;
                    if (_adding != null) return _adding;
                    _adding = new List<IBusinessRuleBase>();
                    try
                    {
                        _target.InvokeAddBusinessRules();
                        rules = _adding;
                    }
                    finally
                    {
                        _adding = null;
                    }
                    TypeRules[type] = rules;
                    return rules;
                }
            }
        }

        public void AddRule(IBusinessRuleBase rule)
        {
            if (_adding != null) _adding.Add(rule);
            else lock (TypeRules) Rules.Add(rule);
        }

        public BrokenRulesCollection GetBrokenRules() => _brokenRules ?? (_brokenRules = new BrokenRulesCollection());

        /// <summary>Runs every rule that may run in CheckRules; returns the names of the properties to refresh.</summary>
        public List<string> CheckRules()
        {
            var changed = new HashSet<string>();
            if (SuppressRuleChecking) return changed.ToList();

            var rules = Rules.Where(r => r.CanRunInCheckRules).ToList();
            RunRules(rules.Where(r => r.PrimaryProperty == null), changed);
            foreach (var group in rules.Where(r => r.PrimaryProperty != null).GroupBy(r => r.PrimaryProperty.Name))
                RunRules(group, changed);
            return changed.ToList();
        }

        /// <summary>Runs the rules of a property, then those of the properties they affect.</summary>
        public List<string> CheckRules(IPropertyInfo property)
        {
            var changed = new HashSet<string> { property.Name };
            if (SuppressRuleChecking) return changed.ToList();

            var rules = Rules;
            var executed = RunRules(rules.Where(r => r.PrimaryProperty?.Name == property.Name), changed);
            var affected = executed.SelectMany(r => r.AffectedProperties).Where(p => p != null && p.Name != property.Name)
                .Select(p => p.Name).Distinct().ToList();
            foreach (var name in affected)
                RunRules(rules.Where(r => r.PrimaryProperty?.Name == name && r.CanRunAsAffectedProperty), changed);
            return changed.ToList();
        }

        internal void CopyBrokenRules(BusinessRules source)
        {
            lock (this)
            {
                GetBrokenRules().Clear();
                foreach (var rule in source.GetBrokenRules()) _brokenRules.Add(rule);
            }
        }

        private List<IBusinessRuleBase> RunRules(IEnumerable<IBusinessRuleBase> rules, HashSet<string> changed)
        {
            var executed = new List<IBusinessRuleBase>();
            var broken = false;
            // The cut-off priority is fixed at 0 in this stub. CSLA reads it from
            // BusinessRules.ProcessThroughPriority, whose default is 0.
            foreach (var rule in rules.OrderBy(r => r.Priority).ToList())
            {
                // once an error is found only the rules of priority 0 or less still run
                if (broken && rule.Priority > 0) break;
                // ApplicationContext.ExecutionLocation is always Client in this stub, so this
                // check never skips a rule. In CSLA, a rule with CanRunOnServer false is skipped
                // when rules run on the server side of the data portal.
                if (ApplicationContext.ExecutionLocation == ApplicationContext.ExecutionLocations.Server && !rule.CanRunOnServer) continue;

                executed.Add(rule);
                var context = RunRule(rule, changed);
                if (context == null) continue;
                if (context.Results.Any(r => r.StopProcessing)) break;
                broken |= context.Results.Any(r => !r.Success && r.Severity == RuleSeverity.Error);
            }
            return executed;
        }

        /// <summary>Runs one rule; returns its context when it finished at once, null while it still runs.</summary>
        private RuleContext RunRule(IBusinessRuleBase rule, HashSet<string> changed)
        {
            var ruleId = Rules.IndexOf(rule);
            var inputs = new Dictionary<IPropertyInfo, object>();
            if (rule.PrimaryProperty != null) inputs[rule.PrimaryProperty] = _target.ReadValue(rule.PrimaryProperty);
            foreach (var input in rule.InputProperties ?? new List<IPropertyInfo>())
                if (input != null) inputs[input] = _target.ReadValue(input);

            var target = _target;
            var isAsync = rule is IBusinessRuleAsync || rule.IsAsync;
            var finished = false;
            var context = new RuleContext(target, rule, inputs, ctx =>
            {
                var names = Apply(ruleId, ctx);
                finished = true;
                if (!isAsync)
                {
                    changed.UnionWith(names);
                    return;
                }
                Interlocked.Decrement(ref _asyncRunning);
                target.RulesCompleted(names);
                target.RuleBusyChanged(rule.PrimaryProperty?.Name ?? "", false);
            });

            if (isAsync)
            {
                Interlocked.Increment(ref _asyncRunning);
                target.RuleBusyChanged(rule.PrimaryProperty?.Name ?? "", true);
            }

            if (rule is IBusinessRuleAsync asyncRule)
            {
                RunAsync(asyncRule, context);
            }
            else
            {
                try
                {
                    ((IBusinessRule)rule).Execute(context);
                }
                catch (Exception ex)
                {
                    context.AddErrorResult(ex.Message);
                    context.Complete();
                }
                if (!isAsync) context.Complete();
            }
            return finished && !isAsync ? context : null;
        }

        private static async void RunAsync(IBusinessRuleAsync rule, RuleContext context)
        {
            try
            {
                await rule.ExecuteAsync(context);
            }
            catch (Exception ex)
            {
                context.AddErrorResult(ex.Message);
            }
            context.Complete();
        }

        /// <summary>Replaces the rule's broken rules by its new results.</summary>
        private List<string> Apply(int ruleId, RuleContext context)
        {
            var rule = context.Rule;
            var names = new List<string>();
            if (rule.PrimaryProperty != null) names.Add(rule.PrimaryProperty.Name);
            names.AddRange(rule.AffectedProperties.Where(p => p != null).Select(p => p.Name));

            List<RuleResult> results;
            lock (context.Results) results = context.Results.ToList();
            lock (this)
            {
                var brokenRules = GetBrokenRules();
                foreach (var old in brokenRules.Where(b => b.RuleId == ruleId).ToList()) brokenRules.Remove(old);
                foreach (var result in results.Where(r => !r.Success))
                {
                    var property = result.PrimaryProperty ?? rule.PrimaryProperty;
                    brokenRules.Add(new BrokenRule
                    {
                        RuleName = result.RuleName ?? rule.RuleName,
                        Description = result.Description,
                        Property = property?.Name,
                        OriginProperty = rule.PrimaryProperty?.Name,
                        Severity = result.Severity,
                        RuleId = ruleId
                    });
                    if (property != null) names.Add(property.Name);
                }
            }
            return names.Distinct().ToList();
        }
    }
}
