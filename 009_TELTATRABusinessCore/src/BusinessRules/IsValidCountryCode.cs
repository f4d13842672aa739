using System.Collections.Generic;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.StringResourceCore.Resources;
using Csla;
using Csla.Core;
using Csla.Rules;

namespace TELTATRA.BusinessCore.BusinessRules
{
    /// <summary>
    /// Rule that ensures that a property's value is a valid country code.
    /// </summary>
    public class IsValidCountryCode : BusinessRule
    {
        public string PrimaryPropertyName { get; set; }

        public IsValidCountryCode(IPropertyInfo primaryProperty, string primaryPropertyName)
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

            var countryCode = context.InputPropertyValues[PrimaryProperty].ToString();
      var numbersOnly = countryCode.GetNumericValue();

            if (numbersOnly.Length < 1 || numbersOnly.Length > 4)
            {
                context.AddErrorResult(PrimaryProperty, string.Format(StringResourceCore.Resources.StringResources.Error_MustBeOneToFourDigits, PrimaryPropertyName, 0));
            }
      
            if (countryCode.Length > 8)
            {
              context.AddErrorResult(PrimaryProperty, string.Format(StringResourceCore.Resources.StringResources.Error_CountryCodeLength, PrimaryPropertyName, 0));
            }
          
        }
    }

}
