using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.OperatorWorkspace.Services;
using TELTATRA.OperatorWorkspace.Views;

namespace TELTATRA.OperatorWorkspace.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        private bool _isBusy;
        private bool _isDirty;
        private bool _hasErrors;

        protected BaseViewModel()
        {
            AppManager.Default.ClosingApp += (sender, e) => e.HasPendingChanges = IsDirty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Dialog Dialog { get; set; } = new Dialog();

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            set { SetProperty(ref _isDirty, value); }
        }

        public bool HasErrors
        {
            get { return _hasErrors; }
            set { SetProperty(ref _hasErrors, value); }
        }

        public virtual void Load()
        {
        }

        public virtual void RefreshViewModel()
        {
        }

        public async Task ExecuteAsync(Func<Task> action, string errorMessage)
        {
            IsBusy = true;
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                Dialog.ShowError(errorMessage + "\n\n" + ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref field, value, null, propertyName);
        }

        protected bool SetProperty<T>(ref T field, T value, Action onChanged, [CallerMemberName] string propertyName = null)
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

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
