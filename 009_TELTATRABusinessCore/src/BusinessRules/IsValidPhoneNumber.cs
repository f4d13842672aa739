using System.Collections.Generic;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.StringResourceCore.Resources;
using Csla;
using Csla.Core;
using Csla.Rules;

namespace TELTATRA.BusinessCore.BusinessRules
{
    /// <summary>
    /// Rule that ensures that a property's value is a valid phone number.
    /// </summary>
    public class IsValidPhoneNumber : BusinessRule
    {
        private const uint MinPhoneDigits = 3;

        private const uint MaxPhoneDigits = 12;

        public string PrimaryPropertyName { get; set; }

        public IsValidPhoneNumber(IPropertyInfo primaryProperty, string primaryPropertyName)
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

            var phoneNumber = context.InputPropertyValues[PrimaryProperty].ToString();

            var numbersOnly = phoneNumber.GetNumericValue();

            if (numbersOnly.Length < MinPhoneDigits || numbersOnly.Length > MaxPhoneDigits)
            {
                context.AddErrorResult(PrimaryProperty, string.Format(StringResourceCore.Resources.StringResources.Error_PhoneNumberDigits, PrimaryPropertyName, 0));
            }
      
            if (phoneNumber.Length > 24)
            {
              context.AddErrorResult(PrimaryProperty, string.Format(StringResourceCore.Resources.StringResources.Error_PhoneNumberLength, PrimaryPropertyName, 0));
            }
          
        }
    }

}
