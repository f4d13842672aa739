/*
 * Converts enum values to display text and lists an enum's values. GetDescription uses the value's
 * DescriptionAttribute text when one exists and falls back to ToString. A combined flags value has
 * no single name, so it also gets ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TELTATRA.BusinessCore.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            var type = value.GetType();
            var name = Enum.GetName(type, value);
            if (!string.IsNullOrWhiteSpace(name))
            {
                var field = type.GetField(name);
                if (field != null)
                {
                    if (Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute)) is System.ComponentModel.DescriptionAttribute attribute)
                    {
                        return attribute.Description;
                    }
                }
            }

            return value.ToString();
        }

        /// <summary>
        /// Enum.GetValues throws ArgumentException when T is not an enum type, so a non-enum T
        /// fails here rather than in Cast.
        /// </summary>
        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
