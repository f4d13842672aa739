// Stand-in for CSLA .NET 5's Csla.Xaml (not served by NuGet here): own code written from its callers.
// A view model over one business object (Model): it mirrors the model's status (dirty, valid, busy) into
// Can... properties for the view, and saves, refreshes and cancels it.
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Csla.Core;

namespace Csla.Xaml
{
    public interface IViewModel
    {
        object Model { get; set; }
    }

    /// <summary>
    /// This stub's event arguments are empty. CSLA's carry the trigger source and the method
    /// parameter.
    /// </summary>
    public class ExecuteEventArgs : EventArgs
    {
    }

    public class ViewModel<T> : DependencyObject, INotifyPropertyChanged, IViewModel
    {
        private T _model;
        private bool _isBusy;
        private bool _isDirty;
        private bool _isValid;
        private bool _canSave;
        private bool _canEditObject;
        private bool _canDelete;
        private bool _canCancel;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ManageObjectLifetime { get; set; } = true;

        public T Model
        {
            get => _model;
            set
            {
                var oldValue = _model;
                if (ReferenceEquals(oldValue, value)) return;
                _model = value;
                OnModelChanged(oldValue, value);
                OnPropertyChanged(nameof(Model));
            }
        }

        object IViewModel.Model
        {
            get => Model;
            set => Model = (T)value;
        }

        public bool IsBusy
        {
            get => _isBusy;
            protected set => Set(ref _isBusy, value, nameof(IsBusy));
        }

        public bool IsDirty
        {
            get => _isDirty;
            protected set => Set(ref _isDirty, value, nameof(IsDirty));
        }

        public virtual bool IsValid
        {
            get => _isValid;
            protected set => Set(ref _isValid, value, nameof(IsValid));
        }

        public virtual bool CanSave
        {
            get => _canSave;
            protected set => Set(ref _canSave, value, nameof(CanSave));
        }

        public virtual bool CanEditObject
        {
            get => _canEditObject;
            protected set => Set(ref _canEditObject, value, nameof(CanEditObject));
        }

        public bool CanDelete
        {
            get => _canDelete;
            protected set => Set(ref _canDelete, value, nameof(CanDelete));
        }

        public bool CanCancel
        {
            get => _canCancel;
            protected set => Set(ref _canCancel, value, nameof(CanCancel));
        }

        protected virtual void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private void Set(ref bool field, bool value, string propertyName)
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged(propertyName);
        }

        /// <summary>Follows the new model's changes and starts its edit when the view model manages its lifetime.</summary>
        protected virtual void OnModelChanged(T oldValue, T newValue)
        {
            if (oldValue is INotifyPropertyChanged oldBindable) oldBindable.PropertyChanged -= Model_Changed;
            if (oldValue is INotifyChildChanged oldParent) oldParent.ChildChanged -= Model_Changed;
            if (oldValue is INotifyBusy oldBusy) oldBusy.BusyChanged -= Model_Changed;
            if (newValue is INotifyPropertyChanged bindable) bindable.PropertyChanged += Model_Changed;
            if (newValue is INotifyChildChanged parent) parent.ChildChanged += Model_Changed;
            if (newValue is INotifyBusy busy) busy.BusyChanged += Model_Changed;
            if (ManageObjectLifetime && newValue is ISupportUndo undo) undo.BeginEdit();
            SetProperties();
        }

        private void Model_Changed(object sender, EventArgs e) => SetProperties();

        /// <summary>Sets the status and Can... properties from the model.</summary>
        protected virtual void SetProperties()
        {
            var status = Model as ITrackStatus;
            var modelBusy = (Model as INotifyBusy)?.IsBusy ?? false;
            IsDirty = status?.IsDirty ?? false;
            IsValid = status?.IsValid ?? Model != null;
            CanEditObject = Model != null && !modelBusy;
            CanSave = status != null && status.IsSavable && !IsBusy;
            CanCancel = status != null && status.IsDirty && !IsBusy;
            CanDelete = status != null && !status.IsNew && !status.IsDeleted && !modelBusy;
        }

        /// <summary>Saves the model and takes the saved object as the new model.</summary>
        public virtual async Task<T> SaveAsync()
        {
            IsBusy = true;
            try
            {
                // The stub applies the edit on the model itself and lets a failed save throw.
                // CSLA's view model instead saves a clone of the model when it manages the
                // lifetime, and records a failed save in its Error property.
                if (ManageObjectLifetime && Model is ISupportUndo undo) undo.ApplyEdit();
                var saved = (T)await ((ISavable)Model).SaveAsync();
                Model = saved;
                return saved;
            }
            finally
            {
                IsBusy = false;
                SetProperties();
            }
        }

        public virtual async void SaveAsync(object sender, ExecuteEventArgs e) => await SaveAsync();

        /// <summary>Loads a new model from the factory (for example a data portal fetch).</summary>
        protected virtual async Task<T> RefreshAsync<F>(Func<Task<T>> factory)
        {
            IsBusy = true;
            try
            {
                // A failing factory throws out of this stub. CSLA's view model catches the
                // exception into its Error property.
                Model = await factory();
                return Model;
            }
            finally
            {
                IsBusy = false;
                SetProperties();
            }
        }

        /// <summary>Throws away the model's changes when the view model manages its lifetime.</summary>
        protected virtual void DoCancel()
        {
            if (ManageObjectLifetime && Model is ISupportUndo undo)
            {
                undo.CancelEdit();
                undo.BeginEdit();
            }
            SetProperties();
        }
    }
}
