// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// Managed property metadata (PropertyInfo<T>), the per-type property registry and the per-object field store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Csla.Core;
using Csla.Core.FieldManager;

namespace Csla.Core
{
    public interface IMemberInfo
    {
        string Name { get; }
    }

    public interface IPropertyInfo : IMemberInfo
    {
        Type Type { get; }
        string FriendlyName { get; }
        object DefaultValue { get; }
        RelationshipTypes RelationshipType { get; }
    }
}

namespace Csla
{
    [Flags]
    public enum RelationshipTypes
    {
        None = 0,
        Child = 1,
        LazyLoad = 2,
        PrivateField = 4
    }

    /// <summary>Describes one managed property of a business type.</summary>
    public class PropertyInfo<T> : IPropertyInfo
    {
        private readonly string _friendlyName;
        private readonly bool _hasDefault;
        private readonly T _defaultValue;

        public PropertyInfo(string name) : this(name, null) { }

        public PropertyInfo(string name, string friendlyName) : this(name, friendlyName, null, RelationshipTypes.None) { }

        public PropertyInfo(string name, string friendlyName, T defaultValue)
            : this(name, friendlyName, null, defaultValue, RelationshipTypes.None) { }

        public PropertyInfo(string name, string friendlyName, Type containingType, RelationshipTypes relationship)
        {
            Name = name;
            _friendlyName = friendlyName;
            ContainingType = containingType;
            RelationshipType = relationship;
        }

        public PropertyInfo(string name, string friendlyName, Type containingType, T defaultValue, RelationshipTypes relationship)
            : this(name, friendlyName, containingType, relationship)
        {
            _hasDefault = true;
            _defaultValue = defaultValue;
        }

        public string Name { get; }

        /// <summary>
        /// Falls back to Name only; CSLA first looks for a Display or DisplayName attribute on the
        /// matching property of the containing type before using the name.
        /// </summary>
        public string FriendlyName => string.IsNullOrEmpty(_friendlyName) ? Name : _friendlyName;

        public Type Type => typeof(T);

        public Type ContainingType { get; }

        public RelationshipTypes RelationshipType { get; }

        /// <summary>The value a property has before it is set; strings start empty rather than null.</summary>
        public T DefaultValue => _hasDefault || typeof(T) != typeof(string) ? _defaultValue : (T)(object)string.Empty;

        object IPropertyInfo.DefaultValue => DefaultValue;

        public override string ToString() => Name;
    }

    /// <summary>Registered-property look-ups for code that names FieldManager.PropertyInfoManager without a field manager.</summary>
    public static class FieldManager
    {
        public static class PropertyInfoManager
        {
            public static IPropertyInfo GetRegisteredProperty(Type objectType, string propertyName) =>
                Csla.Core.FieldManager.PropertyInfoManager.GetRegisteredProperty(objectType, propertyName);

            public static List<IPropertyInfo> GetRegisteredProperties(Type objectType) =>
                Csla.Core.FieldManager.PropertyInfoManager.GetRegisteredProperties(objectType);
        }
    }
}

namespace Csla.Core.FieldManager
{
    /// <summary>Registry of the managed properties of each business type.</summary>
    public static class PropertyInfoManager
    {
        private static readonly Dictionary<Type, List<IPropertyInfo>> Registry = new Dictionary<Type, List<IPropertyInfo>>();

        public static PropertyInfo<P> RegisterProperty<P>(Type objectType, PropertyInfo<P> info)
        {
            lock (Registry)
            {
                if (!Registry.TryGetValue(objectType, out var list))
                    Registry[objectType] = list = new List<IPropertyInfo>();
                // Registering the same instance again is skipped, and another PropertyInfo with a
                // name already in the list is added as well; CSLA instead throws an
                // InvalidOperationException when a type registers a property name twice.
                if (!list.Contains(info)) list.Add(info);
            }
            return info;
        }

        /// <summary>The properties registered for the type and its base types (static initializers are run first).</summary>
        public static List<IPropertyInfo> GetRegisteredProperties(Type objectType)
        {
            for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);

            var result = new List<IPropertyInfo>();
            lock (Registry)
            {
                for (var t = objectType; t != null; t = t.BaseType)
                    if (Registry.TryGetValue(t, out var list))
                        result.AddRange(list.Where(p => result.All(r => r.Name != p.Name)));
            }
            return result;
        }

        public static IPropertyInfo GetRegisteredProperty(Type objectType, string propertyName) =>
            GetRegisteredProperties(objectType).FirstOrDefault(p => p.Name == propertyName);

        internal static string GetName<T>(Expression<Func<T, object>> propertyLambdaExpression)
        {
            var body = propertyLambdaExpression.Body;
            if (body is UnaryExpression unary) body = unary.Operand;
            return ((MemberExpression)body).Member.Name;
        }
    }

    public interface IPropertyInfoFactory
    {
        PropertyInfo<T> Create<T>(Type containingType, string name);
    }

    public static class PropertyInfoFactory
    {
        public static IPropertyInfoFactory Factory { get; set; } = new DefaultPropertyInfoFactory();

        private class DefaultPropertyInfoFactory : IPropertyInfoFactory
        {
            public PropertyInfo<T> Create<T>(Type containingType, string name) =>
                new PropertyInfo<T>(name, null, containingType, RelationshipTypes.None);
        }
    }

    /// <summary>The managed property values of one object, with a dirty flag per field.</summary>
    [Serializable]
    public class FieldDataManager
    {
        [Serializable]
        private class FieldData
        {
            public object Value;
            public bool IsDirty;
        }

        private readonly Dictionary<string, FieldData> _fields = new Dictionary<string, FieldData>();

        public bool FieldExists(IPropertyInfo propertyInfo) => _fields.ContainsKey(propertyInfo.Name);

        public bool IsDirty() => _fields.Values.Any(f => f.IsDirty) || GetChildren().OfType<ITrackStatus>().Any(c => c.IsDirty);

        public bool IsValid() => GetChildren().OfType<ITrackStatus>().All(c => c.IsValid);

        public bool IsBusy() => GetChildren().OfType<INotifyBusy>().Any(c => c.IsBusy);

        /// <summary>Inserts, updates or deletes every child object through the child data portal.</summary>
        public void UpdateChildren(params object[] parameters)
        {
            foreach (var child in GetChildren())
                DataPortal.UpdateChild(child, parameters);
        }

        internal object GetValue(IPropertyInfo propertyInfo) =>
            _fields.TryGetValue(propertyInfo.Name, out var field) ? field.Value : propertyInfo.DefaultValue;

        internal void SetValue(IPropertyInfo propertyInfo, object value, bool markDirty)
        {
            if (!_fields.TryGetValue(propertyInfo.Name, out var field))
                _fields[propertyInfo.Name] = field = new FieldData();
            field.Value = value;
            field.IsDirty = markDirty;
        }

        internal void MarkClean()
        {
            foreach (var field in _fields.Values) field.IsDirty = false;
        }

        internal IEnumerable<object> GetChildren() =>
            _fields.Values.Select(f => f.Value).Where(v => v is IEditableBusinessObject || v is IEditableCollection).ToList();

        internal void CopyFrom(FieldDataManager source, Func<object, object> copy)
        {
            _fields.Clear();
            foreach (var field in source._fields)
                _fields[field.Key] = new FieldData { Value = copy(field.Value.Value), IsDirty = field.Value.IsDirty };
        }

        internal IEnumerable<KeyValuePair<string, object>> GetValues() =>
            _fields.Select(f => new KeyValuePair<string, object>(f.Key, f.Value.Value)).ToList();
    }
}
