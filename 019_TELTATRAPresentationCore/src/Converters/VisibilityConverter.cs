/*
 * Converts bools, strings, ints and other values to Visibility, returning TrueValue on a match and
 * a separate false value otherwise. ConvertBack maps a Visibility back to whether it equals
 * TrueValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Converters
{
    public class VisibilityConverter : IValueConverter
    {
        /// <summary>
        /// This field has no setter of its own; it changes only when TrueValue is set.
        /// </summary>
        private Visibility _falseValue = Visibility.Collapsed;
        private Visibility _trueValue = Visibility.Visible;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility r;

            if (value is bool)
            {
                var b = (bool)value;
                r = (b) ? TrueValue : _falseValue;
            }
            else if (value is Visibility)
            {
                var v = (Visibility)value;
                // A Visibility input is inverted whatever TrueValue is: Collapsed becomes Visible,
                // and Visible or Hidden become Collapsed.
                r = (v == Visibility.Collapsed) ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (value is string)
            {
                var v = (string)value;

                // Without a parameter, any non-blank string counts as true. A string parameter
                // must match ignoring case, and any other parameter uses object.Equals, which is
                // false against a string.
                if (parameter == null)
                {
                    r = (string.IsNullOrWhiteSpace(v)) ? _falseValue : TrueValue;
                }
                else
                {
                    string p = parameter as string;
                    if (p != null)
                    {
                        r = (v.Equals(p, StringComparison.InvariantCultureIgnoreCase)) ? TrueValue : _falseValue;
                    }
                    else
                    {
                        r = (object.Equals(value, parameter)) ? TrueValue : _falseValue;
                    }
                }
            }
            else if (value is int)
            {
                var i = (int)value;

                if (parameter == null)
                {
                    r = i == 0 ? _falseValue : TrueValue;
                }
                else
                {
                    string p = parameter as string;
                    if (p != null)
                    {
                        // Example: value 3 with parameter "3" compares "3" to "3" and gives
                        // TrueValue.
                        r = value.ToString() == p ? TrueValue : _falseValue;
                    }
                    else
                    {
                        r = (object.Equals(value, parameter)) ? TrueValue : _falseValue;
                    }
                }
            }
            else
            {
                // This covers null as well; null with no parameter gives TrueValue, because
                // object.Equals(null, null) is true.
                r = (object.Equals(value, parameter)) ? TrueValue : _falseValue;
            }

            return r;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.GetType() == typeof(Visibility))
            {
                return ((Visibility)value == TrueValue);
            }

            throw new ArgumentException(StringResources.Error_ObjectMustBeVisibilityEnum, nameof(value));
        }

        public Visibility TrueValue
        {
            get => _trueValue;
            // The old true value becomes the false value. Example: setting Collapsed from the
            // defaults swaps the pair, so false then maps to Visible. Setting the current value
            // again changes nothing.
            set
            {
                if (value != _trueValue)
                {
                    _falseValue = _trueValue;
                    _trueValue = value;
                }
            }
        }
    }
}
