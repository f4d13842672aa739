/*
 * Convert passes each non-null value to GetEnumDisplayDescription, which finds the enum member's
 * field by name and reads its attributes. A DisplayAttribute that has a ResourceType is looked up
 * through a ResourceManager in the binding's culture; without one, its Name is used as literal
 * text. ConvertBack does not recover an enum and yields an empty string.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Resources;
using System.Windows.Data;

namespace TELTATRA.PresentationCore.Converters
{
    /// <summary>
    /// Usually this is used in XAML bindings to, for example, fetch the display
    /// name from an enum. This given an enum looks first at the <see cref="DisplayAttribute"/>, then at the
    /// <see cref="DescriptionAttribute"/>, and then uses the default `ToString()`.
    /// <example>
    /// {Binding  EnumClassPropertyBinding, Converter={StaticResource EnumDisplayDescriptionConverter}}
    /// </example>
    /// </summary>
    public class EnumDisplayDescriptionConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // A value that is not an enum throws InvalidCastException at this cast.
            Enum enumObj = (Enum)value;
            return GetEnumDisplayDescription(enumObj, culture);
        }

        private string GetEnumDisplayDescription(Enum enumObj, CultureInfo culture)
        {
            // A value without a single named member has no matching field, so its ToString text is
            // returned as is. Examples are a combined flags value, whose text is a comma list, and
            // an undefined number, whose text is its digits.
            var field = enumObj.GetType().GetField(enumObj.ToString());
            if (field == null)
            {
                return enumObj.ToString();
            }

            object[] attribArray = field.GetCustomAttributes(false);
            if (attribArray.Length == 0)
            {
                return enumObj.ToString();
            }

            DisplayAttribute displayAttribute = null;
            DescriptionAttribute descriptionAttribute = null;

            // Both kinds of attribute are collected before choosing, so Display wins over
            // Description whatever order they are declared in.
            foreach (var attrib in attribArray)
            {
                if (attrib is DisplayAttribute displayAttrib)
                {
                    displayAttribute = displayAttrib;
                }

                if (attrib is DescriptionAttribute descAttrib)
                {
                    descriptionAttribute = descAttrib;
                }
            }

            if (displayAttribute != null)
            {
                if (displayAttribute.ResourceType == null)
                {
                    return displayAttribute.Name;
                }

                // With a ResourceType set, Name serves as a resource key, not display text, and a
                // missing key makes GetString return null.
                return new ResourceManager(displayAttribute.ResourceType).GetString(displayAttribute.Name, culture);
            }

            if (descriptionAttribute != null)
            {
                return descriptionAttribute.Description;
            }

            return enumObj.ToString();
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }

        #endregion
    }
}
