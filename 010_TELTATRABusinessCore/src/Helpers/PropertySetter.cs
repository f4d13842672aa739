/*
 * Bindable base: SetProperty writes the backing field and raises PropertyChanged under the
 * caller's property name, but only when the new value differs by the type's default equality. It
 * returns whether a change happened.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TELTATRA.BusinessCore.Helpers
{
    /// <summary>
    /// Base of bindable classes: sets a backing field and raises PropertyChanged when the value changes.
    /// </summary>
    public class PropertySetter : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            // The field is written before the event, so handlers that read the property see the
            // new value.
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
