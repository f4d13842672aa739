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
    /// Rule that ensures that a property's value is greater than or equal to another.
    /// </summary>
    public class GreaterThanOrEqualTo : CommonBusinessRule
    {
        private IPropertyInfo CompareTo { get; set; }
        public string PrimaryPropertyName { get; set; }
        public string CompareToName { get; set; }

        public GreaterThanOrEqualTo(IPropertyInfo primaryProperty, string primaryPropertyName, IPropertyInfo compareToProperty, string compareToName)
            : base(primaryProperty)
        {
            CompareTo = compareToProperty;
            InputProperties = new List<IPropertyInfo> { primaryProperty, compareToProperty };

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

            var value = (IComparable)context.InputPropertyValues[PrimaryProperty];
            var toValue = (IComparable)context.InputPropertyValues[CompareTo];

            if (value != null && value.CompareTo(toValue) < 0)
            {
                context.AddErrorResult(string.Format(StringResourceCore.Resources.StringResources.Error_MustBeGreaterThan, PrimaryPropertyName, CompareToName));
            }
        }
    }

}
