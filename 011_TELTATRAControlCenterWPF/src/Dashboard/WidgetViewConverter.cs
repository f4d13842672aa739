/*
 * Turns a bound widget into a new instance of its view type, with the widget as DataContext. Any
 * other value converts to null, and converting back always throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;

namespace TELTATRA.ControlCenter.WPF.Dashboard
{
    /// <summary>
    /// Shows a widget through the view its UserControlType names, with the widget as DataContext.
    /// </summary>
    public class WidgetViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is WidgetBase widget))
            {
                return null;
            }

            // Creates a new view on every conversion. UserControlType must name a FrameworkElement
            // with a parameterless constructor, or this throws.
            var view = (FrameworkElement)Activator.CreateInstance(widget.UserControlType);
            view.DataContext = widget;
            return view;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
