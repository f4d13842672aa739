using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla;
using Csla.Core;
using Csla.Rules;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.BusinessRules
{
    /// <summary>
    /// Defines range conditions which determine validity of object
    /// The range is enforced only if the validity conditional property equals to true
    /// The range is determined by sum total value of all supplied summation properties
    /// </summary>
    public class ConditionalAggregateRange : BusinessRule
    {
        protected string _underMinValueMessage;
        protected string _overMaxValueMessage;
        protected LogType _logType;
        protected IComparable _minValue;
        protected IComparable _maxValue;
        protected IPropertyInfo _conditionalProperty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionalAggregateRange"/> class,
        /// used to ensure the total of multiple values is in a range.
        /// </summary>
        /// <param name="minValue">The minimum value allowed.</param>
        /// <param name="maxValue">The maximum value allowed.</param>
        /// <param name="conditionalProperty">Property describing whether the range is to be enforced or not.</param>
        /// <param name="primaryProperty">The primary property.</param>
        /// <param name="otherProperties">The other properties.</param>
        public ConditionalAggregateRange(LogType logType, IComparable minValue, IComparable maxValue, IPropertyInfo conditionalProperty, IPropertyInfo primaryProperty, params IPropertyInfo[] otherProperties)
            : base(primaryProperty)
        {
            Initialize(logType, minValue, string.Empty, maxValue, string.Empty, conditionalProperty, primaryProperty, otherProperties);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionalAggregateRange"/> class.
        /// </summary>
        /// <param name="minValue">The minimum value allowed.</param>
        /// <param name="underMinValueMessage">The under minimum value message.</param>
        /// <param name="maxValue">The maximum value allowed.</param>
        /// <param name="overMaxValueMessage">The over maximum value message.</param>
        /// <param name="conditionalProperty">Property describing whether the range is to be enforced or not.</param>
        /// <param name="primaryProperty">The primary property.</param>
        /// <param name="otherProperties">The other properties.</param>
        public ConditionalAggregateRange(LogType logType, IComparable minValue, string underMinValueMessage, IComparable maxValue, string overMaxValueMessage, IPropertyInfo conditionalProperty, IPropertyInfo primaryProperty, params IPropertyInfo[] otherProperties)
            : base(primaryProperty)
        {
            Initialize(logType, minValue, underMinValueMessage, maxValue, overMaxValueMessage, conditionalProperty, primaryProperty, otherProperties);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionalAggregateRange"/> class,
        /// used to ensure the total of multiple values is in a range.
        /// </summary>
        /// <param name="minValue">The minimum value allowed.</param>
        /// <param name="maxValue">The maximum value allowed.</param>
        /// <param name="conditionalProperty">Property describing whether the range is to be enforced or not.</param>
        /// <param name="primaryProperty">The primary property.</param>
        /// <param name="otherProperties">The other properties.</param>
        public ConditionalAggregateRange(IComparable minValue, IComparable maxValue, IPropertyInfo conditionalProperty, IPropertyInfo primaryProperty, params IPropertyInfo[] otherProperties)
            : base(primaryProperty)
        {
            Initialize(LogType.Error, minValue, string.Empty, maxValue, string.Empty, conditionalProperty, primaryProperty, otherProperties);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionalAggregateRange"/> class.
        /// </summary>
        /// <param name="minValue">The minimum value allowed.</param>
        /// <param name="underMinValueMessage">The under minimum value message.</param>
        /// <param name="maxValue">The maximum value allowed.</param>
        /// <param name="overMaxValueMessage">The over maximum value message.</param>
        /// <param name="conditionalProperty">Property describing whether the range is to be enforced or not.</param>
        /// <param name="primaryProperty">The primary property.</param>
        /// <param name="otherProperties">The other properties.</param>
        public ConditionalAggregateRange(IComparable minValue, string underMinValueMessage, IComparable maxValue, string overMaxValueMessage, IPropertyInfo conditionalProperty, IPropertyInfo primaryProperty, params IPropertyInfo[] otherProperties)
            : base(primaryProperty)
        {
            Initialize(LogType.Error, minValue, underMinValueMessage, maxValue, overMaxValueMessage, conditionalProperty, primaryProperty, otherProperties);
        }

        /// <summary>
        /// Initializes the specified instance.
        /// </summary>
        /// <param name="minValue">The minimum value allowed.</param>
        /// <param name="underMinValueMessage">The under minimum value message.</param>
        /// <param name="maxValue">The maximum value allowed.</param>
        /// <param name="overMaxValueMessage">The over maximum value message.</param>
        /// <param name="conditionalProperty">Property describing whether the range is to be enforced or not.</param>
        /// <param name="primaryProperty">The primary property.</param>
        /// <param name="otherProperties">The other properties.</param>
        public void Initialize(LogType logType, IComparable minValue, string underMinValueMessage, IComparable maxValue, string overMaxValueMessage, IPropertyInfo conditionalProperty, IPropertyInfo primaryProperty, params IPropertyInfo[] otherProperties)
        {
            _logType = logType;
            _underMinValueMessage = string.IsNullOrEmpty(underMinValueMessage) ? BuildUnderMinMessage(minValue, primaryProperty, otherProperties) : underMinValueMessage;
            _overMaxValueMessage = string.IsNullOrEmpty(overMaxValueMessage) ? BuildOverMaxMessage(maxValue, primaryProperty, otherProperties) : overMaxValueMessage;
            _conditionalProperty = conditionalProperty;

            if (this.InputProperties == null)
                this.InputProperties = new List<IPropertyInfo>();

            _minValue = minValue;
            _maxValue = maxValue;

            InputProperties.Add(conditionalProperty);
            InputProperties.Add(primaryProperty);
            InputProperties.AddRange(otherProperties);
        }

        /// <summary>
        /// Builds the default over max message.
        /// </summary>
        /// <param name="maxValue">The maximum value allowed.</param>
        /// <param name="primaryProperty">The primary property.</param>
        /// <param name="otherProperties">The other properties.</param>
        /// <returns>Generated over max message</returns>
        private static string BuildOverMaxMessage(IComparable maxValue, IPropertyInfo primaryProperty, IEnumerable<IPropertyInfo> otherProperties)
        {
            string propertyNames = GetAllConcernedPropertyNames(primaryProperty, otherProperties);

            return string.Format(StringResources.Error_UnderAggregateRange, propertyNames, maxValue);
        }

        /// <summary>
        /// Builds the default under min message.
        /// </summary>
        /// <param name="minValue">The minimum value allowed.</param>
        /// <param name="primaryProperty">The primary property.</param>
        /// <param name="otherProperties">The other properties.</param>
        /// <returns>Generated under min message</returns>
        private static string BuildUnderMinMessage(IComparable minValue, IPropertyInfo primaryProperty, IEnumerable<IPropertyInfo> otherProperties)
        {
            string propertyNames = GetAllConcernedPropertyNames(primaryProperty, otherProperties);

            return string.Format(StringResources.Error_OverAggregateRange, propertyNames, minValue);
        }

        /// <summary>
        /// Gets all concerned property names.
        /// </summary>
        /// <param name="primaryProperty">The primary property.</param>
        /// <param name="otherProperties">The other properties.</param>
        /// <returns>Concerned property names.</returns>
        private static string GetAllConcernedPropertyNames(IPropertyInfo primaryProperty, IEnumerable<IPropertyInfo> otherProperties)
        {
            StringBuilder str = new StringBuilder(string.IsNullOrEmpty(primaryProperty.FriendlyName) ? primaryProperty.Name : primaryProperty.FriendlyName);
            foreach (var p in otherProperties)
            {
                // adds a space after the comma to create valid english sentences out of the error messages. such as,
                // Min + Tax exceeds the aggregate range of 0-99999
                str.Append(StringResources.Message_ListSeperator);
                str.Append(string.IsNullOrEmpty(p.FriendlyName) ? p.Name : p.FriendlyName);
            }

            return str.ToString();
        }

        /// <summary>
        /// Executes the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        protected override void Execute(IRuleContext context)
        {
            if (!CanExecute(context))
                return;

            BaseExecute(context);

            if (!(bool)context.InputPropertyValues[_conditionalProperty]) return;

            dynamic total = GetTotal(context);
            string txtMessage = string.Empty;

            if (total.CompareTo(_minValue) < 0)
                txtMessage = _underMinValueMessage;
            else if (total.CompareTo(_maxValue) > 0)
                txtMessage = _overMaxValueMessage;

            if (!string.IsNullOrEmpty(txtMessage))
            {
                switch (_logType)
                {
                    case LogType.Error:
                        context.AddErrorResult(PrimaryProperty, txtMessage);
                        break;
                    case LogType.Warning:
                        context.AddWarningResult(PrimaryProperty, txtMessage);
                        break;
                    default:
                        context.AddInformationResult(PrimaryProperty, txtMessage);
                        break;
                }
            }
        }

        protected void BaseExecute(IRuleContext context)
        {
            base.Execute(context);
        }

        protected object GetTotal(IRuleContext context)
        {
            List<dynamic> valuesToSum = new List<dynamic>();
            foreach (var p in InputProperties.Where(p => p != _conditionalProperty))
                valuesToSum.Add(context.InputPropertyValues[p]);

            return valuesToSum.Aggregate((object)0, (current, val) => (dynamic)current + val);
        }

        protected bool CanExecute(IRuleContext context)
        {
            var boolProperty = InputProperties.First(o => o.Type == typeof(bool));
            return (bool)context.InputPropertyValues[boolProperty];
        }
    }
}
