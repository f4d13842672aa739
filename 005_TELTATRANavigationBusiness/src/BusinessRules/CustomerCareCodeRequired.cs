/*
 * Checks the customer care code only when the companion boolean input says a serial number is
 * present. Without a serial number, or with a blank code, the rule adds no error. Both properties
 * are registered as inputs, so the rule engine supplies their current values through the context.
 */
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using System;
using TELTATRA.Navigation.Strings.Resources;

namespace TELTATRA.Navigation.Business.BusinessRules
{
  public class CustomerCareCodeRequired : CommonBusinessRule
  {
    public IPropertyInfo HasSerialNumber { get; set; }

    public CustomerCareCodeRequired(IPropertyInfo primaryProperty, IPropertyInfo hasSerialProperty) : base(primaryProperty)
    {
      HasSerialNumber = hasSerialProperty;
      // Listing both properties as inputs is what puts the serial flag into InputPropertyValues;
      // the lookup by HasSerialNumber in Execute depends on it.
      InputProperties = new System.Collections.Generic.List<IPropertyInfo> { primaryProperty, hasSerialProperty };
    }

    protected override void Execute(IRuleContext context)
    {
      if (context == null)
        throw new ArgumentNullException(nameof(context));

      var customerCareCode = (string)context.InputPropertyValues[PrimaryProperty];
      var hasSerialNumber = (bool)context.InputPropertyValues[HasSerialNumber];

      if (hasSerialNumber)
      {

        // Blank or whitespace-only codes pass, so the code stays optional even when a serial
        // number exists.
        if (string.IsNullOrWhiteSpace(customerCareCode))
          return;

        // The accepted length is 8 to 100 characters inclusive. A 7-character code gets the
        // minimum-length error, and a 101-character code gets the maximum-length error. Each
        // branch returns, so at most one error is added.
        if (customerCareCode.Length < 8)
        {
          context.AddErrorResult(NavigationStringResources.Error_CustomerCareCodeMinimumLength);
          return;
        }

        if (customerCareCode.Length > 100)
        {
          context.AddErrorResult(NavigationStringResources.Error_CustomerCareCodeMaximumLength);
          return;
        }
      }
    }
  }
}
