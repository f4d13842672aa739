/*
 * Base of the Control Center view models: change notification, the dirty flag that enables Save,
 * the list of validation errors, busy state around background work, and the dialog of the view
 * that shows the model. Each view model follows culture changes until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ControlCenter.WPF.Announcer.Interfaces;

namespace TELTATRA.ControlCenter.WPF
{
    public abstract class BaseViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Protected, so derived models can set the flag directly without raising PropertyChanged,
        /// CanSave or ModelDirty. Going through the IsDirty setter raises all three.
        /// </summary>
        protected bool _isDirty;
        private bool _isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with the new value whenever IsDirty changes.
        /// </summary>
        public event EventHandler<bool> ModelDirty;

        protected BaseViewModel()
        {
            // HasErrors and CanSave are computed from Errors, so every add, remove or clear must
            // re-raise both for bindings to refresh.
            Errors.CollectionChanged += (_, _) =>
            {
                OnPropertyChanged(nameof(HasErrors));
                OnPropertyChanged(nameof(CanSave));
            };
            // CultureUpdated is a static event, so its handler keeps this instance reachable until
            // Dispose unsubscribes it.
            CultureManager.CultureUpdated += CultureUpdated;
        }

        public virtual bool IsDirty
        {
            get => _isDirty;
            // The callback runs only on a real change, after PropertyChanged for IsDirty. For
            // example, setting true twice raises ModelDirty only once.
            set => SetProperty(ref _isDirty, value, () =>
            {
                OnPropertyChanged(nameof(CanSave));
                OnModelDirty(value);
            });
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public ObservableCollection<string> Errors { get; } = new ObservableCollection<string>();

        public bool HasErrors => Errors.Count > 0;

        /// <summary>
        /// Example: with IsDirty true and one entry in Errors this gives false, so Save stays off
        /// until the error is removed.
        /// </summary>
        public bool CanSave => IsDirty && !HasErrors;

        public IDialog Dialog { get; set; }

        /// <summary>
        /// Each read returns a new DelegateCommand. The command starts SaveAsync and does not await
        /// the returned task.
        /// </summary>
        public ICommand SaveCommand => new DelegateCommand(_ => SaveAsync());

        public ICommand CancelCommand => new DelegateCommand(_ => Cancel());

        public virtual void Load()
        {
        }

        public virtual void ValidateModel()
        {
        }

        public virtual void Save()
        {
        }

        /// <summary>
        /// The default runs the synchronous Save and returns a completed task, so a model that
        /// overrides only Save still saves through SaveCommand.
        /// </summary>
        public virtual Task SaveAsync()
        {
            Save();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Drops unsaved edits by loading the model again.
        /// </summary>
        public virtual void Cancel()
        {
            // The flag is cleared before Load, so CanSave drops and ModelDirty(false) fires even
            // when Load itself changes no property.
            IsDirty = false;
            Load();
        }

        /// <summary>
        /// Runs the work with IsBusy set; a failure is logged and shown in the view's dialog.
        /// </summary>
        public async Task ExecuteAsync(Func<Task> action)
        {
            IsBusy = true;
            try
            {
                await action();
            }
            catch (Exception e)
            {
                // The exception is not rethrown, so the caller's await completes normally. With no
                // Dialog set, the error reaches only the log.
                Logger.LogException(e);
                Dialog?.ShowError(e.Message);
            }
            finally
            {
                // Running in finally resets IsBusy on both success and failure.
                IsBusy = false;
            }
        }

        public static void InvokeOnUIThread(Action action)
        {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            // If there is no Application, or the call is already on the UI thread, the action runs
            // inline. Otherwise Invoke blocks until the UI thread has run it.
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Uses the same equality rule as PropertySetter.SetProperty, plus an optional callback
        /// that runs after the change notification.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, Action onChanged = null, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            onChanged?.Invoke();
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnModelDirty(bool isDirty) => ModelDirty?.Invoke(this, isDirty);

        protected virtual void CultureUpdated(object sender, CultureChangeEventArg e)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the culture unsubscription happens here, whatever the value of disposing. An
            // override must call the base to keep it.
            CultureManager.CultureUpdated -= CultureUpdated;
        }
    }
}
