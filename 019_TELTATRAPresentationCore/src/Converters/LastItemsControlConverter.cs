/*
 * Reports whether the item shown by a ContentPresenter is the last item of an ItemsControl. The
 * three bound values are the control, the presenter and the item count, in that order.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TELTATRA.PresentationCore.Converters
{
    public class LastItemsControlConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A count that is not an int, or a first value that is not an ItemsControl, gives
            // false.
            if (!(values[2] is int) || !(values[0] is ItemsControl))
            {
                return false;
            }
            int count = (int)values[2];

            // A count of zero, or more than three values, gives UnsetValue instead of a bool.
            // Example: a count of 4 compares Items[3] with the presenter's DataContext.
            if (values.Length == 3 & count > 0)
            {
                ItemsControl itemsControl = values[0] as ItemsControl;
                object dataContext = (values[1] as ContentPresenter)?.DataContext;
                object lastItem = itemsControl?.Items[count - 1];
                return Equals(lastItem, dataContext);
            }
            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
