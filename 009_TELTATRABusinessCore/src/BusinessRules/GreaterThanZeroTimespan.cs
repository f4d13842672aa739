using System;
using System.Collections.Generic;
using TELTATRA.StringResourceCore.Resources;
using Csla;
using Csla.Core;
using Csla.Rules;

namespace TELTATRA.BusinessCore.BusinessRules
{
    /// <summary>
    /// Rule that ensures that a time span property's value is greater than zero.
    /// </summary>
    public class GreaterThanZeroTimespan : BusinessRule
    {
        public string PrimaryPropertyName { get; set; }

        public GreaterThanZeroTimespan(IPropertyInfo primaryProperty, string primaryPropertyName)
            : base(primaryProperty)
        {
            if (InputProperties == null)
            {
                InputProperties = new List<IPropertyInfo>();
            }
            InputProperties.Add(primaryProperty);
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

            var value = (TimeSpan)context.InputPropertyValues[PrimaryProperty];

            if (value <= TimeSpan.FromSeconds(0))
            {
                context.AddErrorResult(PrimaryProperty, string.Format(StringResourceCore.Resources.StringResources.Error_MustBeGreaterThan, PrimaryPropertyName, 0));
            }
        }
    }

}
