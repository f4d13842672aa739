/*
 * Lets an operator pick connections from a loaded list and turns the picks into callouts. Load
 * runs LoadConnections through ExecuteAsync, which fills Connections from ConnectionManager. The
 * UI passes its current selection to SetConnectionsSelectedCommand, which stores the matching
 * connections. CallOutSelected then combines that selection with the shared retry and delay
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Telerik.Windows.Controls;
using TELTATRA.OperatorWorkspace.NotificationSettingService;
using TELTATRA.OperatorWorkspace.Properties;
using TELTATRA.OperatorWorkspace.Resources;
using TELTATRA.OperatorWorkspace.Services;

namespace TELTATRA.OperatorWorkspace.ViewModels
{
    public class CallOutSelectionViewModel : BaseViewModel
    {
        public CallOutSelectionViewModel()
        {
        }

        public ICommand SetConnectionsSelectedCommand
        {
            get
            {
                // A command parameter that is not an IList arrives as null, and the
                // ConnectionsSelected setter turns that into an empty list.
                return new DelegateCommand(o => { SetConnectionsSelected(o as IList); });
            }
        }

        private void SetConnectionsSelected(IList selection)
        {
            // OfType drops any selected item that is not a GeneralConnection, so mixed selections
            // keep only connections.
            ConnectionsSelected = selection?.OfType<GeneralConnection>().ToList();
        }

        private ObservableCollection<GeneralConnection> _connections;
        private List<GeneralConnection> _connectionsSelected = new List<GeneralConnection>();
        private int _retries;
        private TimeSpan _delayBetweenRetries;
        private TimeSpan _delayAfter;

        public override void Load()
        {
            ExecuteAsync(LoadConnections, StringResources.Error_FetchingConnections);
        }
        public ObservableCollection<GeneralConnection> Connections
        {
            get { return _connections; }
            set { SetProperty(ref _connections, value); }
        }

        public List<GeneralConnection> ConnectionsSelected
        {
            get { return _connectionsSelected; }
            // Null is replaced with an empty list, so CallOutSelected can enumerate without a null
            // check.
            set { SetProperty(ref _connectionsSelected, value ?? new List<GeneralConnection>()); }
        }

        public int Retries
        {
            get { return _retries; }
            set { SetProperty(ref _retries, value); }
        }

        public TimeSpan DelayBetweenRetries
        {
            get { return _delayBetweenRetries; }
            set { SetProperty(ref _delayBetweenRetries, value); }
        }

        public TimeSpan DelayAfter
        {
            get { return _delayAfter; }
            set { SetProperty(ref _delayAfter, value); }
        }

        public List<Callout> CallOutSelected
        {
            // Each read builds a new list, with the same Retries and delay values on every
            // callout; for example, three selected connections with Retries 2 give three callouts,
            // each with Retries 2.
            get { return ConnectionsSelected.Select(connection => new Callout()
            {
                Name = connection.Name, 
                ConnectionId = connection.Id,
                ConnectionType = connection.Type,
                ScheduleName = connection.ScheduleName,
                DelayAfter = DelayAfter, 
                DelayBetween = DelayBetweenRetries, 
                Retries = Retries
            }).ToList(); }
        }

        /// <summary>
        /// Any replacement must be set before Load runs to be used for fetching.
        /// </summary>
        public ConnectionsManager ConnectionManager { get; set; } = ConnectionsManager.Default;

        private async Task LoadConnections()
        {
            var connections = await ConnectionManager.GetAll(false);
            // Replaces the whole collection rather than adding items to the old one.
            Connections = new ObservableCollection<GeneralConnection>(connections);
        }

        public override void RefreshViewModel()
        {
            // A refresh fetches the connection list again.
            Load();
        }
    }
}
