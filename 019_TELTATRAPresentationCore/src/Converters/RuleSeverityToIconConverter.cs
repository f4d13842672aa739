/*
 * Maps a CSLA rule severity to a new icon control, one for each of Error, Information, Success and
 * Warning. The conversion is one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Csla.Rules;
using TELTATRA.PresentationCore.Icons;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Converters
{
    public class RuleSeverityToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a RuleSeverity, or a severity outside these four cases, leaves
            // the switch and reaches the ArgumentException below.
            if (value is RuleSeverity ruleSeveriy)
            {
                switch (ruleSeveriy)
                {
                    case RuleSeverity.Error:
                        return new Abort();
                    case RuleSeverity.Information:
                        return new Info();
                    case RuleSeverity.Success:
                        return new Success();
                    case RuleSeverity.Warning:
                        return new Warning();
                }
            }

            throw new ArgumentException(StringResources.Error_ValueMustBeRuleSeverity, nameof(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
