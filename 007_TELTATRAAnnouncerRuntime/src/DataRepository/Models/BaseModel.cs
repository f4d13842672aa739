/*
 * Gives persisted models two kinds of change notice: PropertyChanged for each changed property,
 * and a coarser ModelChanged event that child models can pass up to their parent. Property setters
 * go through SetField, which skips equal values, then raises PropertyChanged and, unless told not
 * to, ModelChanged. CollectionChanged is attached to a child collection's change event so that
 * each added child's ModelChanged is forwarded as this model's own.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LiteDB;

namespace TELTATRA.Announcer.Runtime.DataRepository.Models
{
    public abstract class BaseModel : INotifyPropertyChanged
    {
        /// <summary>
        /// LiteDB uses this as the document key.
        /// </summary>
        [BsonId]
        public Guid Id { get; set; }

        public event EventHandler ModelChanged;
        protected virtual void OnModelChanged()
        {
            ModelChanged?.Invoke(this, EventArgs.Empty);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises nothing when the value equals the field under the type's
        /// default equality; pass isModelChanged false for state that should update bindings
        /// without counting as a model edit.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, bool isModelChanged = true, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);

            if (isModelChanged)
            {
                OnModelChanged();
            }
            
            return true;
        }

        protected void ConditionOnModelChanged(object sender, EventArgs e)
        {
            OnModelChanged();
        }

        private readonly Dictionary<object, List<BaseModel>> _subscribedChildren = new Dictionary<object, List<BaseModel>>();

        /// <summary>
        /// Every item in both lists must be a BaseModel, or the foreach cast throws; ModelChanged
        /// is raised once per collection change, after the handlers are rewired.
        /// </summary>
        protected void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            object key = sender ?? this;
            if (!_subscribedChildren.TryGetValue(key, out List<BaseModel> children))
            {
                children = new List<BaseModel>();
                _subscribedChildren[key] = children;
            }

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (BaseModel child in children)
                {
                    child.ModelChanged -= ConditionOnModelChanged;
                }
                children.Clear();

                if (sender is System.Collections.IEnumerable items)
                {
                    foreach (object item in items)
                    {
                        if (item is BaseModel current)
                        {
                            current.ModelChanged += ConditionOnModelChanged;
                            children.Add(current);
                        }
                    }
                }
            }

            if (e.OldItems is not null)
            {
                foreach (BaseModel baseModel in e.OldItems)
                {
                    baseModel.ModelChanged -= ConditionOnModelChanged;
                    children.Remove(baseModel);
                }
            }

            if (e.NewItems is not null)
            {
                foreach (BaseModel newItem in e.NewItems)
                {
                    newItem.ModelChanged += ConditionOnModelChanged;
                    children.Add(newItem);
                }
            }
            OnModelChanged();
        }
    }
}
