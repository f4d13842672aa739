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
    /// Rule that ensures that a property's value is less than another. If the 'IsEnabled' property comes out false, then the rule doesn't execute (an option can be supplied to invert the IsEnabled condition if necessary).
    /// </summary>
    public class ConditionallyLessThan : CommonBusinessRule
    {
        private IPropertyInfo CompareTo { get; set; }
        private IPropertyInfo IsEnabled { get; set; }
        private bool InvertEnabled { get; set; }
        public string PrimaryPropertyName { get; set; }
        public string CompareToName { get; set; }


        public ConditionallyLessThan(IPropertyInfo primaryProperty, string primaryPropertyName, IPropertyInfo compareToProperty, string compareToName,
                                     IPropertyInfo isEnabledProperty, bool invertEnabled = false)
            : base(primaryProperty)
        {
            if (primaryProperty == null ||
                compareToProperty == null ||
                isEnabledProperty == null ||
                isEnabledProperty.Type != typeof(Boolean))
            {
                throw new ArgumentException(StringResourceCore.Resources.StringResources.Error_ConditionallyLessThanNullParameters);
            }

            CompareTo = compareToProperty;
            IsEnabled = isEnabledProperty;
            InvertEnabled = invertEnabled;

            InputProperties = new List<IPropertyInfo> { primaryProperty, compareToProperty, isEnabledProperty };

            PrimaryPropertyName = primaryPropertyName;
            CompareToName = compareToName;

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
                var value = (IComparable)context.InputPropertyValues[PrimaryProperty];
                var toValue = (IComparable)context.InputPropertyValues[CompareTo];

                if (value != null && value.CompareTo(toValue) >= 0)
                {
                    context.AddErrorResult(string.Format(StringResourceCore.Resources.StringResources.Error_MustBeLessThan, PrimaryPropertyName, CompareToName));
                }
            }
        }
    }

}
