/*
 * Lists a type's properties minus those whose names match properties of another type or of a given
 * array. Every overload ends in the array overload, which subtracts with LINQ Except. Its comparer
 * matches PropertyInfo by Name alone, so declaring type and property type play no part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TELTATRA.BusinessCore.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Equality by ordinal Name only; the hash is 0 for null, but Equals dereferences both
        /// arguments.
        /// </summary>
        private class PropertyComparer : EqualityComparer<PropertyInfo>
        {
            public override int GetHashCode(PropertyInfo obj)
            {
                return obj == null ? 0 : obj.Name.GetHashCode();
            }

            public override bool Equals(PropertyInfo x, PropertyInfo y)
            {
                return x.Name.Equals(y.Name, StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// With the default BindingFlags.Default, GetProperties returns no properties. Callers must
        /// pass Instance or Static together with Public or NonPublic, and the same flags apply to
        /// both types.
        /// </summary>
        public static PropertyInfo[] GetFilteredProperties(this Type me, Type excluded, BindingFlags flags = BindingFlags.Default)
        {
            return me.GetFilteredProperties(excluded, flags, flags);
        }

        public static PropertyInfo[] GetFilteredProperties(this Type me, Type excluded, BindingFlags flags, BindingFlags excludedFlags)
        {
            var exclude = excluded.GetProperties(excludedFlags);

            return me.GetFilteredProperties(exclude, flags);
        }

        public static PropertyInfo[] GetFilteredProperties(this Type me, PropertyInfo[] exclude, BindingFlags flags = BindingFlags.Default)
        {
            PropertyInfo[] selected = me.GetProperties(flags);
            // Except also yields each name once, so properties in selected that share a name
            // collapse to the first.
            var properties = selected.Except(exclude, new PropertyComparer()).ToArray();
            return properties;
        }
    }
}
