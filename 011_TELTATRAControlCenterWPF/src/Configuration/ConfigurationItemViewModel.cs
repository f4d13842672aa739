using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;

namespace TELTATRA.ControlCenter.WPF.Configuration
{
    /// <summary>
    /// One system of the configuration; an edit of its model marks it dirty, and saving writes it
    /// back into the stored configuration.
    /// </summary>
    public class ConfigurationItemViewModel : BaseViewModel
    {
        public ConfigurationItemViewModel(ConfigurationItemEdit model)
        {
            Model = model;
            Model.ModelChanged += HandleModelChanged;
        }

        public ConfigurationItemEdit Model { get; }

        public override async Task SaveAsync()
        {
            await FillLogConnectionString(Model);
            var repository = new ConfigurationRepository();
            var configuration = await Task.Run(() => repository.GetDefault().Result) ?? new ConfigurationEdit();
            var stored = configuration.ConfigurationItems.FirstOrDefault(i => i.Id == Model.Id);
            if (stored == null)
            {
                configuration.ConfigurationItems.Add(Model);
            }
            else
            {
                configuration.ConfigurationItems[configuration.ConfigurationItems.IndexOf(stored)] = Model;
            }

            var result = repository.Save(configuration);
            if (!result.Succeeded)
            {
                throw new Exception(result.Error);
            }

            IsDirty = false;
        }

        /// <summary>
        /// A system saved without a log connection string gets it from its Dispatcher, as the first
        /// run does; while the Dispatcher cannot be reached it stays empty.
        /// </summary>
        internal static async Task FillLogConnectionString(ConfigurationItemEdit model)
        {
            var dispatcherManager = ModuleSettings.ServiceProvider?.GetService<DispatcherManager>();
            if (dispatcherManager == null || !string.IsNullOrEmpty(model.LogConnectionString))
            {
                return;
            }

            var connectionString = await dispatcherManager.GetLogDatabaseConnectionString(model);
            if (connectionString.Succeeded)
            {
                model.LogConnectionString = connectionString.Result;
            }
        }

        private void HandleModelChanged(object sender, EventArgs e) => IsDirty = true;

        protected override void Dispose(bool disposing)
        {
            Model.ModelChanged -= HandleModelChanged;
            base.Dispose(disposing);
        }
    }
}
