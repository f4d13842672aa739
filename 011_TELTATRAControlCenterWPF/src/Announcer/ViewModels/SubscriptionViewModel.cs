/*
 * Edits one stored announcement subscription, whose announcement conditions each tie a dispatcher
 * configuration item to a strategy and a message prefix. Load first rebuilds ConfigurationItems
 * from the configuration repository's default and merges each dispatcher's fetched strategies into
 * its item. It then loads the default subscription and reconciles its conditions against those
 * items. Changes to the subscription, to an item or to the stored configuration either mark the
 * view model dirty or reload it, and these paths re-run ValidateModel, which rebuilds Errors.
 * SaveAsync validates, saves the dirty configuration items and then the subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using Subscription = TELTATRA.ControlCenter.WPF.DataRepository.Models.Subscription;
using TELTATRA.ControlCenter.WPF.Configuration;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.ControlCenter.WPF.Helpers;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Announcer.ViewModels
{
    public class SubscriptionViewModel : BaseViewModel
    {
        private Subscription _model;

        public override bool IsDirty
        {
            // Dirty when the own flag is set or any configuration item is dirty, so setting this
            // to false does not clear the items' own dirty state.
            get => _isDirty || ConfigurationItems.Any(i => i.IsDirty);
            set =>
                SetProperty(ref _isDirty, value, () =>
                {
                    OnPropertyChanged(nameof(CanSave));
                    OnModelDirty(value);
                });
        }

        public SubscriptionRepository Repository { get; set; } = new SubscriptionRepository();

        public ConfigurationRepository ConfigurationRepository { get; set; } = new ConfigurationRepository();

        public Subscription Model
        {
            get => _model;
            set
            {
                // The previous subscription is kept so its ModelChanged handler can be detached
                // and its edits stop marking this view model dirty.
                var lastModel = _model;
                // When SetProperty reports no change, handlers and validation are left as they
                // are.
                if (!SetProperty(ref _model, value))
                {
                    return;
                }

                if (lastModel != null)
                {
                    lastModel.ModelChanged -= HandleModelChanged;
                }

                if (_model != null)
                {
                    _model.ModelChanged += HandleModelChanged;
                }

                ValidateModel();
            }
        }

        public ObservableCollection<ConfigurationItemViewModel> ConfigurationItems { get; } = new();

        public ICommand AddCommand => new DelegateCommand(o => Add());

        /// <summary>
        /// The command parameter must be a boxed Guid, since it is unboxed directly.
        /// </summary>
        public ICommand DeleteCommand => new DelegateCommand(o => Delete((Guid)o));

        public ICommand BrowseWavFileCommand => new DelegateCommand(o => BrowseWavFile(o as AnnouncementCondition));

        public SubscriptionViewModel()
        {
            ConfigurationRepository.ModelChanged += HandleConfigurationModelChanged;
        }

        public void Add()
        {
            if (Model == null)
            {
                return;
            }

            if (Model.AnnouncementConditions == null)
            {
                Model.AnnouncementConditions = new ObservableCollection<AnnouncementCondition>();
            }

            // A new condition points at the first configuration item, or at Guid.Empty when no
            // items are loaded.
            var firstConfigItem = ConfigurationItems.FirstOrDefault();
            Model.AnnouncementConditions.Add(new AnnouncementCondition
            {
                DispatcherId = firstConfigItem?.Model.Id ?? Guid.Empty,
            });
        }

        public void Delete(Guid id)
        {
            // Only the first condition with a matching Id is removed, and nothing happens when the
            // model, its list or a match is missing.
            var announcementCondition = Model?.AnnouncementConditions?.FirstOrDefault(a => a.Id == id);
            if (announcementCondition == null)
            {
                return;
            }

            Model.AnnouncementConditions.Remove(announcementCondition);
        }

        public void BrowseWavFile(AnnouncementCondition announcementCondition)
        {
            if (announcementCondition is null)
            {
                return;
            }

            var openFileDialog = new OpenFileDialog
            {
                DefaultExt = "*.wav",
                Filter = "Waveform Audio|*.wav",
            };
            var result = openFileDialog.ShowDialog();
            // A cancelled or closed dialog returns false or null, which leaves the condition
            // unchanged.
            if (result != true)
            {
                return;
            }

            // The full chosen path is stored as MessagePrefix, so it falls under ValidateModel's
            // 400-character limit.
            announcementCondition.MessagePrefix = openFileDialog.FileName;
        }

        private void HandleModelChanged(object sender, EventArgs e)
        {
            IsDirty = true;

            ValidateModel();
        }

        /// <summary>
        /// Any change to the stored configuration reloads everything, which replaces the current
        /// subscription with the stored one and discards unsaved edits.
        /// </summary>
        private void HandleConfigurationModelChanged(object sender, EventArgs e) => InvokeOnUIThread(Load);

        private void HandleConfigurationItemModelChanged(object sender, EventArgs e) => DispatcherPropertiesChanged();

        public override void Load()
        {
            // The load task is discarded here and left to ExecuteAsync.
            _ = ExecuteAsync(ExecuteLoad);
        }

        private async Task ExecuteLoad()
        {
            // Configuration must load first, because ConfigureSubscriptions does nothing while
            // ConfigurationItems is empty.
            await LoadConfiguration();

            await ExecuteLoadModel();
        }

        private async Task ExecuteLoadModel()
        {
            IsDirty = false;

            Errors.Clear();

            // The repository task is waited on inside a thread-pool task, so the calling thread is
            // not the one blocked.
            var model = await Task.Run(() => Repository.GetDefault().Result);
            if (model == null)
            {
                // With no stored subscription, a new one with a single blank condition is marked
                // dirty, so leaving it without saving triggers a reload on Cancel.
                model = new Subscription();
                model.AnnouncementConditions.Add(new AnnouncementCondition());
                IsDirty = true;
            }

            // The Model setter hooks ModelChanged and runs validation.
            Model = model;

            ConfigureSubscriptions();
        }

        private async Task LoadConfiguration()
        {
            // Old items' handlers are detached before the list is rebuilt, so replaced items no
            // longer mark this view model dirty.
            EmptyConfiguration();

            var configuration = ConfigurationRepository.GetDefault().Result;
            // A missing configuration yields no items, and ValidateModel then reports that a
            // dispatcher is required.
            var configurationItems = configuration?.ConfigurationItems.ToList() ?? new List<ConfigurationItemEdit>();
            foreach (var dispatcherConfiguration in configurationItems)
            {
                dispatcherConfiguration.ModelChanged += HandleConfigurationItemModelChanged;
                ConfigurationItems.Add(new ConfigurationItemViewModel(dispatcherConfiguration));
            }

            await LoadStrategies();
        }

        private void ConfigureSubscriptions()
        {
            if (!ConfigurationItems.Any() || Model == null)
            {
                return;
            }

            InvokeOnUIThread(() =>
            {
                // Example: items A and B with conditions for A and C give one removal (C) here and
                // one added condition (B) below; the lists are copied with ToList because the
                // collection is changed while they are looped over.
                foreach (var announcement in Model.AnnouncementConditions.Where(a => !ConfigurationItems.Select(d => d.Model.Id).Contains(a.DispatcherId)).ToList())
                {
                    Model.AnnouncementConditions.Remove(announcement);
                }

                foreach (var dispatcherConfig in ConfigurationItems.Where(d => !Model.AnnouncementConditions.Select(a => a.DispatcherId).Contains(d.Model.Id)).ToList())
                {
                    Model.AnnouncementConditions.Add(new AnnouncementCondition { DispatcherId = dispatcherConfig.Model.Id });
                }
            });
        }

        private async Task LoadDispatcherStrategies(ConfigurationItemEdit dispatcherItem)
        {
            var strategies = new List<StrategyDto>();
            try
            {
                var dispatcherEndpoint = (await App.ServiceHost.Services.GetService<DispatcherManager>().GetDispatcherEndpoint(dispatcherItem, true)).ValidResult;

                // The strategy fetch goes through an EndpointInvoker for the dispatcher service
                // against the endpoint resolved above.
                var dispatcher = new EndpointInvoker<IDispatcherService>(new DispatcherPortMismatch(dispatcherItem.NavigationGrpcHost), App.ServiceHost.Services.GetService<ILogger>());
                var strategiesResult = await dispatcher.TryInvokeAsync(
                    s => s.FetchAllStrategies(),
                    dispatcherEndpoint,
                    true);

                // On failure the method returns, but the finally block still runs with an empty
                // list, so the item keeps only the all-strategies entry.
                if (!strategiesResult.Succeeded)
                {
                    Logger.Log(LogType.ERROR, 0, $"Exception occur while communicating with TELTATRA Dispatcher. \n" + strategiesResult.Error);
                    return;
                }

                strategies = strategiesResult.Result.ToList();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, 0, "Exception occur while communicating with TELTATRA Dispatcher.");
            }
            finally
            {
                // The merge in this block runs after success, failure or an exception alike.
                strategies ??= new List<StrategyDto>();
                strategies = strategies.OrderBy(s => s.Name).ToList();
                // The all-strategies entry always sits first, ahead of the fetched strategies
                // sorted by name.
                strategies.Insert(0, new StrategyDto { Name = ControlCenterStringResources.Label_AllStrategies });

                // Strategies are matched by Name only. Example: existing [All, B, A] and fetched
                // [C, A] become [All, A, C]: B is removed, then C is inserted at its index, 2.
                foreach (var strategy in dispatcherItem.Strategies.Where(x => strategies.All(y => x.Name != y.Name)).ToList())
                {
                    dispatcherItem.Strategies.Remove(strategy);
                }

                foreach (var strategy in strategies.Where(x => dispatcherItem.Strategies.All(y => x.Name != y.Name)))
                {
                    var index = strategies.IndexOf(strategy);
                    dispatcherItem.Strategies.Insert(index, strategy);
                }
            }
        }

        public async Task LoadStrategies()
        {
            // A copy is looped over and each item is checked again before use, so items removed
            // during an await are skipped.
            var configItems = ConfigurationItems.ToList();
            foreach (var item in configItems)
            {
                if (ConfigurationItems.Contains(item))
                {
                    await LoadDispatcherStrategies(item.Model);
                }
            }

            // Validation runs after strategies are known, so strategy lookups in ValidateModel see
            // the fetched lists.
            ValidateModel();
        }

        private void DispatcherPropertiesChanged()
        {
            IsDirty = true;
            // IsDirty also depends on the items' flags, so its change and CanSave are announced
            // here directly rather than only through the setter.
            OnPropertyChanged(nameof(IsDirty));
            OnPropertyChanged(nameof(CanSave));

            ValidateModel();
        }

        private void EmptyConfiguration()
        {
            if (!ConfigurationItems.Any())
            {
                return;
            }

            foreach (var item in ConfigurationItems)
            {
                item.Model.ModelChanged -= HandleConfigurationItemModelChanged;
            }

            ConfigurationItems.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            // Every handler this view model attached is detached before the base dispose,
            // including those on each configuration item.
            CultureManager.CultureUpdated -= CultureUpdated;

            ConfigurationRepository.ModelChanged -= HandleConfigurationModelChanged;

            EmptyConfiguration();

            base.Dispose(disposing);
        }

        public override void ValidateModel()
        {
            // Errors is rebuilt from scratch on each call.
            Errors.Clear();

            if (!ConfigurationItems.Any())
            {
                Errors.Add(ControlCenterStringResources.Error_DispatcherRequred);
            }

            if (Model == null || Model.IsAnnouncementConditionsEmpty)
            {
                Errors.Add(ControlCenterStringResources.Error_AtLeastOneSubscription);
            }

            if (Model != null)
            {
                if (!Model.IsAnnouncementConditionsEmpty)
                {
                    foreach (var condition in Model.AnnouncementConditions)
                    {
                        // The duplicate flag is reset on each condition before the grouping below
                        // sets it again.
                        condition.IsStrategyDuplicated = false;

                        if (condition.MessagePrefix.Length > 400)
                        {
                            // The strategy name in this message is null when the dispatcher or
                            // strategy cannot be found.
                            Errors.Add(
                                string.Format(ControlCenterStringResources.Error_StrategyMessagePrefixLength,
                                    ConfigurationItems.FirstOrDefault(d => d.Model.Id == condition.DispatcherId)?.Model.Strategies.FirstOrDefault(s => s.Id == condition.StrategyId)?.Name));
                        }

                        // True only when the condition's dispatcher item exists and none of its
                        // strategies has the condition's StrategyId; a condition whose dispatcher
                        // is unknown gets false.
                        condition.IsStrategyIdNotFound = ConfigurationItems.FirstOrDefault(d => d.Model.Id == condition.DispatcherId)?.Model.Strategies.All(s => s.Id != condition.StrategyId) ?? false;
                    }

                    if (Model.AnnouncementConditions.Any(c => c.IsStrategyIdNotFound))
                    {
                        Errors.Add(string.Format(ControlCenterStringResources.Message_CouldNotBeFound, ControlCenterStringResources.Label_NotificationPolicy));
                    }

                    // Conditions sharing both StrategyId and DispatcherId are flagged. Example:
                    // three conditions on dispatcher A, two of them with strategy S, flag those
                    // two and add one error naming S.
                    foreach (var group in Model.AnnouncementConditions.GroupBy(a => new { a.StrategyId, a.DispatcherId }))
                    {
                        if (group.Count() <= 1)
                        {
                            continue;
                        }

                        foreach (var mailConfig in group)
                        {
                            mailConfig.IsStrategyDuplicated = true;
                        }

                        var strategyName = ConfigurationItems.FirstOrDefault(d => d.Model.Id == group.Key.DispatcherId)?.Model.Strategies.FirstOrDefault(s => s?.Id == group.Key.StrategyId)?.Name;
                        Errors.Add(string.Format(ControlCenterStringResources.Error_StrategyDuplicated, strategyName));
                    }

                    // Each configuration item without any condition adds its own error naming that
                    // item.
                    foreach (var configurationItemViewModel in ConfigurationItems.Where(d => Model.AnnouncementConditions.All(a => a.DispatcherId != d.Model.Id)))
                    {
                        Errors.Add(
                            string.Format(ControlCenterStringResources.Error_AtLeastOneSubscriptionForDispatcher, configurationItemViewModel.Model.Name));
                    }
                }

                // Each item must announce in at least one of the four acknowledged/active alarm
                // states, and one shared error is added however many items fail.
                if (ConfigurationItems.Any(d =>
                        !d.Model.IsAnnouncedInActiveAcked &&
                        !d.Model.IsAnnouncedInActiveUnack &&
                        !d.Model.IsAnnouncedInInactiveAcked &&
                        !d.Model.IsAnnouncedInInactiveUnack))
                {
                    Errors.Add(ControlCenterStringResources.Error_AlarmStateToAnnounce);
                }
            }
        }

        public override async Task SaveAsync()
        {
            ValidateModel();
            // Nothing is saved while validation errors remain.
            if (HasErrors)
            {
                return;
            }

            foreach (var itemViewModel in ConfigurationItems.Where(i => i.IsDirty))
            {
                try
                {
                    // A failing item save is logged and the loop goes on, so the subscription
                    // below is still saved.
                    await itemViewModel.SaveAsync();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, 0, $"Exception occur while saving {itemViewModel.Model.Name}.");
                }
            }

            Repository.Save(Model);

            // Only the own flag is cleared, so IsDirty stays true while any configuration item
            // still reports dirty.
            IsDirty = false;

            await base.SaveAsync();
        }

        public override void Cancel()
        {
            // Unsaved edits are discarded by reloading from the repositories; otherwise the base
            // cancel runs.
            if (IsDirty)
            {
                Load(); // Reload
            }
            else
            {
                base.Cancel();
            }
        }
    }
}
