/*
 * Base for stored records: SetField stores a new value, raises PropertyChanged for bindings, then
 * raises ModelChanged unless the caller opts out. CollectionChanged links each child's
 * ModelChanged to the parent's, so an edit in any child record shows up as a change on the parent.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;


#pragma warning disable SYSLIB1045
namespace TELTATRA.ControlCenter.WPF.DataRepository.Models
{
    
    public abstract class BaseModel : INotifyPropertyChanged
    {
        public event EventHandler? ModelChanged;

        protected virtual void OnModelChanged() => ModelChanged?.Invoke(this, EventArgs.Empty);

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected bool SetField<T>(ref T field, T value, bool isModelChanged = true, [CallerMemberName] string propertyName = "")
        {
            // Equal values return false and raise no events, so setting the same value again never
            // marks the record as changed.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.OnPropertyChanged(propertyName);
            if (isModelChanged)
                this.OnModelChanged();
            return true;
        }


        protected void ConditionOnModelChanged(object? sender, EventArgs e) => OnModelChanged();

        /// <summary>
        /// Removed items are unsubscribed before new ones subscribe, so an item that is in both
        /// lists ends up subscribed once. Every item must be a BaseModel, or the cast throws.
        /// </summary>
        protected void CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (BaseModel item in e.OldItems)
                    item.ModelChanged -= new EventHandler(this.ConditionOnModelChanged);
            if (e.NewItems != null)
                foreach (BaseModel item in e.NewItems)
                    item.ModelChanged += new EventHandler(this.ConditionOnModelChanged);
            OnModelChanged();
        }

        [BsonId]
        public Guid Id { get; set; } = Guid.NewGuid();
    }
}
