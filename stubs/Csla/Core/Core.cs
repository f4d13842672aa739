// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// The Csla.Core interfaces and small types the business objects, lists and view models implement or use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using Csla.Rules;
using Csla.Serialization.Mobile;

namespace Csla.Core
{
    public interface IBusinessObject
    {
        int Identity { get; }
    }

    public interface INotifyUnhandledAsyncException
    {
        event EventHandler<ErrorEventArgs> UnhandledAsyncException;
    }

    public interface INotifyBusy : INotifyUnhandledAsyncException
    {
        event BusyChangedEventHandler BusyChanged;
        bool IsBusy { get; }
        bool IsSelfBusy { get; }
    }

    public interface ITrackStatus : INotifyBusy
    {
        bool IsValid { get; }
        bool IsSelfValid { get; }
        bool IsDirty { get; }
        bool IsSelfDirty { get; }
        bool IsDeleted { get; }
        bool IsNew { get; }
        bool IsSavable { get; }
        bool IsChild { get; }
    }

    public interface ICheckRules
    {
        void CheckRules();
        Task CheckRulesAsync();
        void SuppressRuleChecking();
        void ResumeRuleChecking();
        BrokenRulesCollection GetBrokenRules();
    }

    public interface ISavable
    {
        Task<object> SaveAsync();
        Task<object> SaveAsync(bool forceUpdate);
        event EventHandler<SavedEventArgs> Saved;
    }

    public interface ISupportUndo
    {
        void BeginEdit();
        void CancelEdit();
        void ApplyEdit();
    }

    /// <summary>An object that holds child objects.</summary>
    public interface IParent
    {
        IParent Parent { get; }
    }

    /// <summary>An editable object that can be the child of a parent.</summary>
    public interface IEditableBusinessObject : IBusinessObject, ITrackStatus
    {
        void SetParent(IParent parent);
        void DeleteChild();
    }

    /// <summary>An editable list that can be the child of a parent.</summary>
    public interface IEditableCollection : IBusinessObject, ITrackStatus
    {
        void SetParent(IParent parent);
    }

    public interface INotifyChildChanged
    {
        event EventHandler<ChildChangedEventArgs> ChildChanged;
    }

    /// <summary>What the rule engine needs from the object it checks.</summary>
    internal interface IRuleHost
    {
        object ReadValue(IPropertyInfo propertyInfo);
        void RulesCompleted(IEnumerable<string> propertyNames);
        void RuleBusyChanged(string propertyName, bool busy);
        void InvokeAddBusinessRules();
    }

    /// <summary>What the data portal needs from the objects it creates, fetches and saves.</summary>
    internal interface IDataPortalTarget
    {
        void MarkNew();
        void MarkOld();
        void MarkAsChild();
    }

    public delegate void BusyChangedEventHandler(object sender, BusyChangedEventArgs e);

    public class BusyChangedEventArgs : EventArgs
    {
        public BusyChangedEventArgs(string propertyName, bool busy)
        {
            PropertyName = propertyName;
            Busy = busy;
        }

        public string PropertyName { get; }
        public bool Busy { get; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(object originalSender, Exception error)
        {
            OriginalSender = originalSender;
            Error = error;
        }

        public object OriginalSender { get; }
        public Exception Error { get; }
    }

    public class SavedEventArgs : EventArgs
    {
        public SavedEventArgs(object newObject) : this(newObject, null, null) { }

        public SavedEventArgs(object newObject, Exception error, object userState)
        {
            NewObject = newObject;
            Error = error;
            UserState = userState;
        }

        public object NewObject { get; }
        public Exception Error { get; }
        public object UserState { get; }
    }

    public class ChildChangedEventArgs : EventArgs
    {
        public ChildChangedEventArgs(object childObject, PropertyChangedEventArgs propertyArgs)
        {
            ChildObject = childObject;
            PropertyChangedArgs = propertyArgs;
        }

        public object ChildObject { get; }
        public PropertyChangedEventArgs PropertyChangedArgs { get; }
    }

    /// <summary>Context values carried with data portal calls.</summary>
    [Serializable]
    public class ContextDictionary : Dictionary<object, object>
    {
        public ContextDictionary() { }

        protected ContextDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>A list that travels with its owner when it is serialized.</summary>
    [Serializable]
    public class MobileList<T> : List<T>, IMobileObject
    {
        public MobileList() { }

        public MobileList(IEnumerable<T> collection) : base(collection) { }

        void IMobileObject.GetState(SerializationInfo info) => info.AddValue("items", ToArray());
        void IMobileObject.GetChildren(SerializationInfo info, MobileFormatter formatter) { }

        void IMobileObject.SetState(SerializationInfo info)
        {
            Clear();
            AddRange((T[])info.GetValue("items"));
        }

        void IMobileObject.SetChildren(SerializationInfo info, MobileFormatter formatter) { }
    }

    /// <summary>Base of the objects that raise PropertyChanged.</summary>
    [Serializable]
    public abstract class BindableBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(IPropertyInfo propertyInfo)
        {
            OnPropertyChanged(propertyInfo.Name);
        }
    }

    /// <summary>An object or list that copies its state (managed fields, status, items) from another of its type.</summary>
    internal interface ICopyState
    {
        void CopyStateFrom(object source, Func<object, object> copy);
    }

    /// <summary>
    /// Deep copy of a business object graph the way the mobile serializer sees it: managed property values, status,
    /// broken rules and list items are copied (business objects and lists recursively, other serializable values by a
    /// serializer round trip); plain fields of subclasses start fresh.
    /// </summary>
    public static class ObjectCloner
    {
        public static object Clone(object obj)
        {
            var copies = new Dictionary<object, object>(new ReferenceComparer());
            object Copy(object source)
            {
                if (source == null || source is string || source.GetType().IsValueType) return source;
                if (copies.TryGetValue(source, out var done)) return done;

                var type = source.GetType();
                if (source is ICopyState)
                {
                    var target = Activator.CreateInstance(type, true);
                    copies[source] = target;
                    ((ICopyState)target).CopyStateFrom(source, Copy);
                    return target;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(MobileList<>))
                {
                    var target = (System.Collections.IList)Activator.CreateInstance(type);
                    copies[source] = target;
                    foreach (var item in (System.Collections.IList)source) target.Add(Copy(item));
                    return target;
                }
                if (!type.IsSerializable) return source;
                using (var buffer = new MemoryStream())
                {
                    var formatter = Csla.Serialization.SerializationFormatterFactory.GetFormatter();
                    formatter.Serialize(buffer, source);
                    buffer.Position = 0;
                    return copies[source] = formatter.Deserialize(buffer);
                }
            }
            return Copy(obj);
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object x, object y) => ReferenceEquals(x, y);
            int IEqualityComparer<object>.GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}

namespace Csla.Serialization
{
    /// <summary>The formatter used to clone objects and to fill MobileFormatter's byte arrays.</summary>
    public static class SerializationFormatterFactory
    {
        public static System.Runtime.Serialization.IFormatter GetFormatter() => new BinaryFormatter();
    }
}
