using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TELTATRA.OperatorWorkspace.Models
{
    public abstract class NotificationSettingBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, Func<Error>> _validators = new Dictionary<string, Func<Error>>();
        private readonly Dictionary<string, Error> _errors = new Dictionary<string, Error>();
        private string _name;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public IEnumerable<Error> Errors => _errors.Values;

        public void RaisePropertyChanged(string propertyName)
        {
            HandleChange(propertyName);
            Validate(propertyName);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RegisterValidator(string propertyName, Func<Error> validator)
        {
            _validators[propertyName] = validator;
        }

        protected virtual void HandleChange(string propertyName)
        {
        }

        public virtual void UpdateDependantProperties()
        {
        }

        public void Validate(string propertyName)
        {
            if (!_validators.TryGetValue(propertyName, out var validator))
            {
                return;
            }

            var error = validator();
            if (error == null)
            {
                _errors.Remove(propertyName);
            }
            else
            {
                _errors[propertyName] = error;
            }
        }
    }
}
