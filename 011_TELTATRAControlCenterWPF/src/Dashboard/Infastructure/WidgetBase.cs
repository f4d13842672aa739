/*
 * Base of the dashboard widgets. Widgets are stored in LiteDB as part of a dashboard, so only
 * their placement and configuration are kept; names, sizes, view types and results are not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using LiteDB;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Infastructure
{
    public abstract class WidgetBase : ViewModelBase
    {
        private static readonly ConfigurationRepository ConfigurationRepository = new ConfigurationRepository();

        [BsonIgnore]
        public abstract string Name { get; }

        [BsonIgnore]
        public abstract string Description { get; }

        [BsonIgnore]
        public abstract WidgetSize Size { get; }

        /// <summary>
        /// The view that shows this widget.
        /// </summary>
        [BsonIgnore]
        public abstract Type UserControlType { get; }

        [BsonIgnore]
        public abstract string SystemName { get; }

        /// <summary>
        /// The widget's stored settings, which its configuration view edits.
        /// </summary>
        [BsonIgnore]
        public abstract WidgetConfigurationBase WidgetConfiguration { get; set; }

        public bool IsRefreshable { get; set; } = true;

        public int RowIndex { get; set; }

        public int ColumnIndex { get; set; }

        [BsonIgnore]
        public DateTime LastRefresh { get; private set; }

        /// <summary>
        /// Computes the widget's value again; a failure is logged and the old value stays.
        /// </summary>
        public async Task Refresh()
        {
            try
            {
                await OnRefresh();
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            finally
            {
                LastRefresh = DateTime.Now;
            }
        }

        public virtual Task OnRefresh() => Task.CompletedTask;

        /// <summary>
        /// The stored system with this name, or null.
        /// </summary>
        public ConfigurationItemEdit GetConfiguration(string systemName) =>
            ConfigurationRepository.GetDefault().Result?.ConfigurationItems.FirstOrDefault(c => c.Name == systemName);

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

    /// <summary>
    /// A widget with its stored configuration.
    /// </summary>
    public abstract class ConfiguredWidgetBase<T> : WidgetBase where T : WidgetConfigurationBase, new()
    {
        public T Configuration { get; set; } = new T();

        public override string SystemName => Configuration.SystemName;

        [BsonIgnore]
        public override WidgetConfigurationBase WidgetConfiguration
        {
            get => Configuration;
            set
            {
                Configuration = (T)value;
                RaisePropertyChanged(nameof(Configuration));
            }
        }
    }
}
