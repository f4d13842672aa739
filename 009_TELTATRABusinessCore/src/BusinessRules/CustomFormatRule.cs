/*
 * Validates the custom date-time format string, but only when the selected format type is Custom.
 * The rule is keyed on the format-type property and reports any error against the custom format
 * property: a blank string is reported as required, and a string that fails to format the current
 * time is reported as invalid.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.StringResourceCore.Resources;
using System;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace TELTATRA.BusinessCore.BusinessRules
{
  public class CustomFormatRule : CommonBusinessRule
  {
    private readonly PropertyInfo<DateTimeFormatType> _formatTypeProperty;
    private readonly PropertyInfo<String> _customFormatProperty;

    public CustomFormatRule(PropertyInfo<DateTimeFormatType> formatTypeProperty, PropertyInfo<String> customFormatProperty) : base(formatTypeProperty)
    {
      _formatTypeProperty = formatTypeProperty;
      _customFormatProperty = customFormatProperty;

      InputProperties.Add(formatTypeProperty);
      InputProperties.Add(customFormatProperty);

      // Listing the custom format property as affected lets the errors added against it show on
      // that property.
      AffectedProperties.Add(customFormatProperty);
    }

    protected override void Execute(IRuleContext context)
    {
      var formatType = (DateTimeFormatType)context.InputPropertyValues[_formatTypeProperty];
      // Any other format type skips both checks, so a blank format is accepted then.
      if (formatType != DateTimeFormatType.Custom) return;

      var format = (String)context.InputPropertyValues[_customFormatProperty];

      if (string.IsNullOrWhiteSpace(format))
      {
        context.AddErrorResult(_customFormatProperty, string.Format(StringResourceCore.Resources.StringResources.Error_PropertyRequiredMsg, _customFormatProperty.FriendlyName));
        return;
      }

      try
      {
        // The formatted result is discarded; the call only tests whether the format string can be
        // used, and any exception becomes the invalid-format error.
        DateTime.Now.ToString(format);
      }
      catch
      {
        context.AddErrorResult(_customFormatProperty, StringResourceCore.Resources.StringResources.Error_InvalidDateTimeFormat);
      }
    }

  }
}
