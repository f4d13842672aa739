using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LiteDB;
using Telerik.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Infastructure
{
    /// <summary>
    /// The stored settings every widget has: the system it reads and how often it refreshes.
    /// </summary>
    public abstract class WidgetConfigurationBase : ViewModelBase
    {
        private string _systemName;
        private int _autoRefreshInterval = 60;

        /// <summary>
        /// The view that edits these settings.
        /// </summary>
        [BsonIgnore]
        public abstract Type UserControlType { get; }

        public string SystemName
        {
            get => _systemName;
            set => RaiseAndSetIfChanged(ref _systemName, value);
        }

        /// <summary>
        /// Seconds between refreshes; 0 or less never refreshes.
        /// </summary>
        public int AutoRefreshInterval
        {
            get => _autoRefreshInterval;
            set => RaiseAndSetIfChanged(ref _autoRefreshInterval, value);
        }

        protected bool RaiseAndSetIfChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}
