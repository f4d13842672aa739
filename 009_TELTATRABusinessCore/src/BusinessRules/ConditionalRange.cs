using System;
using System.Collections.Generic;
using TELTATRA.StringResourceCore.Resources;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace TELTATRA.BusinessCore.BusinessRules
{
    /// <summary>
    /// Rule that ensures that a property's value falls between specified values, inclusive. If the 'IsEnabled' property comes out false, then the rule doesn't execute (an option 
    /// can be supplied to invert the IsEnabled condition if necessary).
    /// </summary>
    public class ConditionalRange : CommonBusinessRule
    {
        private int MinValue { get; set; }
        private int MaxValue { get; set; }
        private IPropertyInfo IsEnabled { get; set; }
        private bool InvertEnabled { get; set; }
        public string PrimaryPropertyName { get; set; }

        public ConditionalRange(IPropertyInfo primaryProperty, string primaryPropertyName, int minValue, int maxValue,
                                     IPropertyInfo isEnabledProperty, bool invertEnabled = false)
            : base(primaryProperty)
        {
            if (primaryProperty == null ||
                primaryProperty.Type != typeof(Int32) ||
                isEnabledProperty == null ||
                isEnabledProperty.Type != typeof(Boolean))
            {
                throw new ArgumentException(StringResourceCore.Resources.StringResources.Error_ConditionallyLessThanNullParameters);
            }

            MinValue = Math.Min(minValue, maxValue);
            MaxValue = Math.Max(minValue, maxValue);
            IsEnabled = isEnabledProperty;
            InvertEnabled = invertEnabled;

            InputProperties = new List<IPropertyInfo> { primaryProperty, isEnabledProperty };
            PrimaryPropertyName = primaryPropertyName;
        }

        /// <summary>
        /// Execute the rule logic.
        /// </summary>
        /// <param name="context">Rule execution context.</param>
        protected override void Execute(IRuleContext context)
        {
            //sets rule output (if desired) in the context.Result
            //use a method on context to add error or warning results

            if ((bool)context.InputPropertyValues[IsEnabled] ^ InvertEnabled)
            {
                var value = (int)context.InputPropertyValues[PrimaryProperty];

                if (value < MinValue)
                {
                    context.AddErrorResult(string.Format(StringResourceCore.Resources.StringResources.Error_MustNotBeLessThan, PrimaryPropertyName, MinValue));
                    
                }
                else if (value > MaxValue)
                {
                    context.AddErrorResult(string.Format(StringResourceCore.Resources.StringResources.Error_MustNotBeGreaterThan, PrimaryPropertyName, MaxValue));
                }
            }
        }
    }

}
