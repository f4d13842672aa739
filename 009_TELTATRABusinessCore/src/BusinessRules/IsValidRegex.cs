using System;
using System.Collections.Generic;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.StringResourceCore.Resources;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace TELTATRA.BusinessCore.BusinessRules
{
    /// <summary>
    /// Rule that ensures that a property's value is a valid regular expression when the filter type is RegEx.
    /// </summary>
    public class IsValidRegex : CommonBusinessRule
    {
        private IPropertyInfo FilterType { get; set; }
        public string PrimaryPropertyName { get; set; }

        public IsValidRegex(IPropertyInfo primaryProperty, IPropertyInfo filterTypeProperty, string primaryPropertyName)
            : base(primaryProperty)
        {
            FilterType = filterTypeProperty;
            InputProperties = new List<IPropertyInfo> { primaryProperty, filterTypeProperty };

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

            var value = context.InputPropertyValues[PrimaryProperty] as string;
            var filterType = (FilterStringType)context.InputPropertyValues[FilterType];

            if (filterType != FilterStringType.RegEx) return;

            if (string.IsNullOrEmpty(value))
            {
                context.AddErrorResult(string.Format(StringResourceCore.Resources.StringResources.Error_InvalidRegex, PrimaryPropertyName));
                return;
            }

            try
            {
                var regex = System.Text.RegularExpressions.Regex.IsMatch(string.Empty, value);
            }
            catch (ArgumentException)
            {
                context.AddErrorResult(string.Format(StringResourceCore.Resources.StringResources.Error_InvalidRegex, PrimaryPropertyName));
            }
        }
    }
}
