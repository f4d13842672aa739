/*
 * Binds a FilterOperatorType to a check state. OrOperator chooses which operator counts as
 * checked: Or when it is set, And when it is not.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TELTATRA.BusinessCore.Enumerations;

namespace TELTATRA.PresentationCore.Converters
{
    public class OperatorIsCheckedConverter : IValueConverter
    {
        public bool OrOperator { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing the value's text accepts the enum itself, its name or its number as a
            // string. Any other operator value or unparsable input gives false.
            if (Enum.TryParse(value?.ToString(), out FilterOperatorType result))
            {
                if (result == FilterOperatorType.And)
                    return !OrOperator;

                if (result == FilterOperatorType.Or)
                    return OrOperator;
            }

            return false;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return FilterOperatorType.Uninitialized;
            // Unchecked stands for the other operator; for example, with OrOperator false, an
            // unchecked box maps back to Or. A non-bool value throws at this cast.
            var isChecked = (bool)value;

            if ((OrOperator && isChecked) || (!OrOperator && !isChecked))
                return FilterOperatorType.Or;

            if ((OrOperator && !isChecked) || (!OrOperator && isChecked))
                return FilterOperatorType.And;

            return FilterOperatorType.Uninitialized;
        }
    }
}
