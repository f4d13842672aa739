/*
 * Edits the list of general connections, loading them from ConnectionsManager after passing them
 * through CopyHelper, and saving only the ones marked dirty. Each loaded item's PropertyChanged
 * feeds OnConnectionPropertyChanged, which sets both the item's and the view model's IsDirty flags
 * and rebuilds Errors. Roles are added through a RoleViewModel dialog and removed directly,
 * keeping the Roles id list and RolesCollection in step. Cache-change events from the shared
 * managers either reload the list or refresh each connection's roles, but are ignored while busy.
 * Connections must be loaded before the role and save methods run, since they use it without a
 * null check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.OperatorWorkspace.Helpers;
using TELTATRA.OperatorWorkspace.Models;
using TELTATRA.OperatorWorkspace.NotificationSettingService;
using TELTATRA.OperatorWorkspace.Resources;
using TELTATRA.OperatorWorkspace.Services;

namespace TELTATRA.OperatorWorkspace.ViewModels
{
    public class ConnectionsViewModel : BaseViewModel
    {
        #region private fields
        private ObservableCollection<GeneralConnection> _connections;
        private GeneralConnection _selectedConnection;
        private List<Error> _errors;
        #endregion

        public ObservableCollection<GeneralConnection> Connections
        {
            get
            {
                return _connections;
            }
            set
            {
                // HasConnections and IsNoConnectionsMessageVisible are computed from Connections
                // and have no fields of their own, so their notifications are raised here.
                SetProperty(ref _connections, value, () =>
                {
                    OnPropertyChanged(nameof(HasConnections));
                    OnPropertyChanged(nameof(IsNoConnectionsMessageVisible));
                });
            }
        }

        public GeneralConnection SelectedConnection
        {
            get
            {
                return _selectedConnection;
            }
            set
            {
                SetProperty(ref _selectedConnection, value);
            }
        }

        public List<Error> Errors
        {
            get
            {
                return _errors;
            }
            set
            {
                SetProperty(ref _errors, value);
            }
        }

        public bool HasConnections
        {
            get
            {
                // A null list, as before the first load, counts as having no connections.
                return Connections != null && Connections.Any();
            }
        }

        public bool IsNoConnectionsMessageVisible
        {
            get
            {
                return !HasConnections;
            }
        }

        public ICommand AddRoleCommand
        {
            get
            {
                // A new command is built on each read; it expects the GeneralConnection as its
                // parameter and ignores anything else.
                return new DelegateCommand(AddRole);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand((object o) =>
                {
                    // The command parameter is ignored; failures inside Save surface through
                    // ExecuteAsync with the saving-error text.
                    ExecuteAsync(Save, StringResources.Error_SavingConnection);
                });
            }
        }

        public void RemoveRole(Role roleDto, GeneralConnection GeneralConnection)
        {
            // A connection not found in the current list is ignored.
            var index = Connections.IndexOf(GeneralConnection);
            if (index < 0)
            {
                return;
            }

            // Both the id list and the Role objects are updated, and dirty is set by hand, because
            // RolesCollection changes are excluded from the automatic dirty tracking.
            Connections[index].Roles.Remove(roleDto.Id);
            Connections[index].RolesCollection.Remove(roleDto);

            Connections[index].IsDirty = true;
            IsDirty = true;
        }

        private void AddRole(object o)
        {
            var connection = o as GeneralConnection;
            if (connection == null)
            {
                return;
            }

            // The first callback seeds the dialog with a snapshot of the current roles; the second
            // hands its SelectedRoles to AddRolesToConnection.
            Dialog.ShowDialog<RoleViewModel>(StringResources.Label_SelectRoles, x =>
            {
                x.AssignedRoles = connection.RolesCollection.ToList();
            }, viewModel =>
            {
                AddRolesToConnection(connection, viewModel.SelectedRoles);
            });
        }

        private void AddRolesToConnection(GeneralConnection connection, List<Role> selectedRoles)
        {
            var index = Connections.IndexOf(connection);
            if (index < 0)
            {
                return;
            }

            foreach (var item in selectedRoles)
            {
                // Roles already present by Id are skipped; with existing ids {1, 2} and a
                // selection of {2, 3}, only role 3 is added, and dirty is set only if something
                // was added.
                if (Connections[index].Roles.Contains(item.Id))
                {
                    continue;
                }

                Connections[index].Roles.Add(item.Id);
                Connections[index].RolesCollection.Add(item);

                Connections[index].IsDirty = true;
                IsDirty = true;
            }
        }

        #region injected dependencies
        /// <summary>
        /// Each defaults to the shared singleton and can be replaced through its setter.
        /// </summary>
        public ConnectionsManager ConnectionManager { get; set; } = ConnectionsManager.Default;

        public SchedulesManager SchedulesManager { get; set; } = SchedulesManager.Default;

        public RolesManager RolesManager { get; set; } = RolesManager.Default;

        public CopyHelper CopyHelper { get; set; } = new CopyHelper();
        #endregion

        public ConnectionsViewModel()
            : base()
        {
            // These handlers reload or refresh the list when another part of the app changes the
            // managers' caches.
            ConnectionManager.CollectionCacheChanged += OnConnectionsCacheChanged;
            RolesManager.CollectionCacheChanged += OnRolesCacheChanged;
        }

        public override void Load()
        {
            // Explicit loads pass false for useCache, while cache-change reloads pass true.
            ExecuteAsync(() => LoadConnections(false), StringResources.Error_FetchingConnections);
        }

        public override async void RefreshViewModel()
        {
            // While IsBusy is true, both cache handlers return early, so the cache updates below
            // do not trigger reloads of their own.
            IsBusy = true;
            await Task.WhenAll(SchedulesManager.UpdateCache(),
                RolesManager.UpdateCache());

            Load();
        }

        private async Task LoadConnections(bool useCache)
        {
            if (Connections != null)
            {
                // Old items are unhooked first so they stop marking this view model dirty once
                // replaced.
                foreach (var item in Connections)
                {
                    item.PropertyChanged -= OnConnectionPropertyChanged;
                }
            }

            var connections = await ConnectionManager.GetAll(useCache);
            var viewModelConnections = await CopyHelper.CopyAsync(connections);

            Connections = new ObservableCollection<GeneralConnection>(viewModelConnections);
            foreach (var item in Connections)
            {
                // Handlers are attached only after the list is built, so setting up the items does
                // not mark anything dirty.
                item.PropertyChanged += OnConnectionPropertyChanged;
            }

            Errors = new List<Error>();
            // A freshly loaded list starts clean.
            IsDirty = false;
        }

        private async void OnConnectionsCacheChanged(object sender, EventArgs e)
        {
            // Skipping while IsDirty is set means a background cache change never discards unsaved
            // edits.
            if (IsBusy || IsDirty)
            {
                return;
            }

            await LoadConnections(true);
        }

        private void OnRolesCacheChanged(object sender, EventArgs e)
        {
            if (Connections is null || IsBusy)
            {
                return;
            }

            // Refreshing role collections does not mark connections dirty, since RolesCollection
            // changes are filtered out in OnConnectionPropertyChanged.
            foreach (var connection in Connections)
            {
                connection.UpdateRolesCollection();
            }
        }

        private void OnConnectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var connection = sender as GeneralConnection;
            if (connection == null)
            {
                return;
            }

            // Derived and display properties are ignored; any other property change counts as an
            // edit.
            if (e.PropertyName == nameof(GeneralConnection.RolesAsString) ||
                e.PropertyName == nameof(GeneralConnection.RolesCollection) ||
                e.PropertyName == nameof(GeneralConnection.Schedules) ||
                e.PropertyName == nameof(GeneralConnection.ScheduleName))
            {
                return;
            }

            connection.IsDirty = true;
            IsDirty = true;

            // VerifyErrors replaces Errors first and the uniqueness check then appends to that new
            // list, so reversing the calls would drop the uniqueness error.
            VerifyErrors();
            VerifyGlobalErrors(connection);
        }

        public async Task Save()
        {
            // Connections are saved one at a time; the first failure shows its error and stops,
            // leaving that one and any later ones dirty and IsDirty still true.
            var connectionsToSave = Connections.Where(x => x.IsDirty);
            foreach (var connection in connectionsToSave)
            {
                var result = await ConnectionManager.UpdateConnection(connection);
                if (!result.Succeeded)
                {
                    Dialog.ShowError(StringResources.Error_SavingConnection + "\n\n" + result.Error);
                    return;
                }

                connection.IsDirty = false;
            }

            IsDirty = false;
        }

        private void VerifyErrors()
        {
            // HasErrors is true when at least one connection has a non-null, non-empty Errors
            // list, and then Errors holds all of them flattened.
            HasErrors = Connections.Any(x =>
            {
                var conErrors = x.Errors;
                return conErrors != null && conErrors.Any();
            });

            if (HasErrors)
            {
                Errors = Connections.Where(x => x.Errors != null).SelectMany(x => x.Errors).ToList();
            }
            else
            {
                Errors = new List<Error>();
            }
        }

        private void VerifyGlobalErrors(GeneralConnection connection)
        {
            VerifyNameIsUniqueOnType(connection);
        }

        private void VerifyNameIsUniqueOnType(GeneralConnection connection)
        {
            // The count includes the connection itself, so 1 means unique; two connections of the
            // same type named "Main" and "MAIN" give 2 and add the error.
            if (Connections.Where(x => x.Type == connection.Type).Count(x => string.Equals(x.Name, connection.Name, StringComparison.InvariantCultureIgnoreCase)) <= 1)
            {
                return;
            }

            HasErrors = true;
            Errors.Add(new Error { Description = StringResources.Error_NameMustBeUnique });
        }
    }
}
