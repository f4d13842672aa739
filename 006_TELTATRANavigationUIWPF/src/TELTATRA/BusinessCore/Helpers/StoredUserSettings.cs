/*
 * Builds on ApplicationSettingsBase so a derived settings class gets one shared, synchronized
 * Default instance holding a UserSettingsBase-derived object. Every PropertyChanged raised by that
 * object calls Save, and the derived class handles SettingsLoaded in CheckForUpgrade. TSelf must
 * be the derived class itself, because Default creates it through new().
 */
using System.ComponentModel;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace TELTATRA.BusinessCore.Helpers
{
    /// <summary>
    /// A program's user settings object, kept in the user's settings file and saved whenever one of its values changes
    /// </summary>
    public abstract class StoredUserSettings<TSelf, TSettings> : ApplicationSettingsBase
        where TSelf : StoredUserSettings<TSelf, TSettings>, new()
        where TSettings : UserSettingsBase
    {
        /// <summary>
        /// Created once per closed generic type, when the type is first used; Synchronized wraps it
        /// for thread-safe access.
        /// </summary>
        public static TSelf Default { get; } = (TSelf)Synchronized(new TSelf());

        protected StoredUserSettings()
        {
            SettingsLoaded += CheckForUpgrade;
        }

        public abstract void CheckForUpgrade(object sender, SettingsLoadedEventArgs e);

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Updgraded
        {
            get => (bool)this[nameof(Updgraded)];
            set => this[nameof(Updgraded)] = value;
        }

        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        public TSettings UserSettings
        {
            // The getter and the setter both attach the save handler, so an object loaded from the
            // file and one assigned later both save on change.
            get => SaveOnChange((TSettings)this[nameof(UserSettings)]);
            set => this[nameof(UserSettings)] = SaveOnChange(value);
        }

        private TSettings SaveOnChange(TSettings settings)
        {
            if (settings != null)
            {
                // Removing the handler before adding it keeps exactly one subscription, although
                // the getter runs this on every read.
                settings.PropertyChanged -= HandleUserSettingChanged;
                settings.PropertyChanged += HandleUserSettingChanged;
            }

            return settings;
        }

        private void HandleUserSettingChanged(object sender, PropertyChangedEventArgs e)
        {
            Save();
        }
    }

    /// <summary>
    /// Base of the values a StoredUserSettings object keeps
    /// </summary>
    public abstract class UserSettingsBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // An unchanged value raises no event, so it causes no Save.
            if (Equals(field, value))
            {
                return false;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
