/*
 * Backs the configuration screen. Load reads the stored configuration, or an empty one when none
 * is stored, selects its first system and clears IsDirty. Any change the model reports sets
 * IsDirty. SaveAsync first fills missing log connection strings from each system's Dispatcher,
 * then Save writes the whole configuration. A failed write shows its error and leaves IsDirty set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Telerik.Windows.Controls;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.ControlCenter.WPF.DTOs;
using TELTATRA.ControlCenter.WPF.Helpers;

namespace TELTATRA.ControlCenter.WPF.Configuration
{
    /// <summary>
    /// The configuration screen: the systems the Control Center connects to. The last one created
    /// is Instance, which the widgets and the paired-system helper read the systems from.
    /// </summary>
    public class ConfigurationViewModel : BaseViewModel
    {
        private ConfigurationEdit _model;
        private ConfigurationItemEdit _selectedItem;

        public ConfigurationViewModel()
        {
            // The most recently constructed instance is the one Instance returns.
            Instance = this;
        }

        public static ConfigurationViewModel Instance { get; private set; }

        public ConfigurationRepository Repository { get; set; } = new ConfigurationRepository();

        public ITestConnection TestConnection { get; set; } = new TestConnectionHelper();

        public ConfigurationEdit Model
        {
            get => _model;
            set
            {
                // Unhooks the old model first, so a replaced configuration no longer sets IsDirty.
                if (_model != null)
                {
                    _model.ModelChanged -= HandleModelChanged;
                }

                if (SetProperty(ref _model, value) && _model != null)
                {
                    _model.ModelChanged += HandleModelChanged;
                }
            }
        }

        public ConfigurationItemEdit SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        /// <summary>
        /// Each read builds a new command. A new system defaults to localhost:4020 with live and
        /// history enabled.
        /// </summary>
        public ICommand AddCommand => new DelegateCommand(_ => Model?.ConfigurationItems.Add(new ConfigurationItemEdit { Name = "localhost", NavigationHost = "localhost", NavigationPort = 4020, LiveEnabled = true, HistoryEnabled = true }));

        public ICommand DeleteCommand => new DelegateCommand(_ => Model?.ConfigurationItems.Remove(SelectedItem));

        /// <summary>
        /// Tests only the selected system's Navigation address. With nothing selected, the host is
        /// null and the port is 0.
        /// </summary>
        public ICommand TestCommand => new DelegateCommand(_ => ExecuteAsync(() => TestConnection.TestConfiguration(new TestConnectionDto
        {
            NavigationHost = SelectedItem?.NavigationHost,
            NavigationPort = SelectedItem?.NavigationPort ?? 0
        })));

        public override void Load()
        {
            // Result blocks the caller until the repository's task completes.
            Model = Repository.GetDefault().Result ?? new ConfigurationEdit();
            SelectedItem = Model.ConfigurationItems.FirstOrDefault();
            IsDirty = false;
        }

        public override Task SaveAsync() => ExecuteAsync(async () =>
        {
            // ToList takes a snapshot, so items added or removed while the Dispatcher calls are
            // awaited do not disturb the loop.
            foreach (var item in Model?.ConfigurationItems.ToList() ?? new List<ConfigurationItemEdit>())
            {
                await ConfigurationItemViewModel.FillLogConnectionString(item);
            }

            Save();
        });

        public override void Save()
        {
            var result = Repository.Save(Model);
            if (!result.Succeeded)
            {
                Dialog?.ShowError(result.Error);
                return;
            }

            IsDirty = false;
        }

        private void HandleModelChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }
    }
}
