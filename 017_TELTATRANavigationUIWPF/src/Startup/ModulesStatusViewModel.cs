/*
 * Gates application startup on the state of modules reported by a duplex modules-state service. A
 * background loop retries GetModuleStatesAsync every second until it succeeds, then pings every 10
 * seconds. A failed ping empties the module list and starts connecting again. Each module snapshot
 * replaces ModulesStatus and reruns an ordered chain of steps from the start: navigation
 * connected, navigation ready, other modules ready, then load modules. A run that arrives while
 * another is executing is coalesced into a single re-verification. When every step passes, the
 * session is stopped and StartupCompleted is raised on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Navigation.Business.Helpers;
using TELTATRA.Navigation.Business.Info;
using TELTATRA.Navigation.UI.WPF.MainPage;
using TELTATRA.Navigation.UI.WPF.ModulesStateServiceReference;
using TELTATRA.Navigation.UI.WPF.Resources;
using TELTATRA.PresentationCore.Helpers;
using Command = Telerik.Windows.Controls.DelegateCommand;

namespace TELTATRA.Navigation.UI.WPF.Startup
{
	// ReSharper disable once ClassNeverInstantiated.Global
	public class ModulesStatusViewModel : ViewModelBase, IModulesStateServiceCallback
    {
        /// <summary>
        /// Type value that marks the navigation runtime entry in ModulesStatus. The navigation
        /// steps look for it, and VerifyModulesReady excludes it from the other modules.
        /// </summary>
        public const string NavigationModuleType = "Navigation";

        public event EventHandler StartupCompleted;
        public ObservableCollection<ModuleStatus> ModulesStatus { get; } = new ObservableCollection<ModuleStatus>();

        public ModuleStatus NavigationStatus => this.ModulesStatus.FirstOrDefault(m => m.Type == NavigationModuleType);
        public bool IsConnectedToNavigationRuntime => this.NavigationStatus != null;
        /// <summary>
        /// True only when a navigation entry exists and its Status is InitializationComplete or a
        /// later enum value. The connection check comes first, so NavigationStatus is never
        /// dereferenced when the entry is missing.
        /// </summary>
        public bool IsNavigationRuntimeUiReady => this.IsConnectedToNavigationRuntime && this.NavigationStatus.Status >= StartupStatus.InitializationComplete;

        public string Message
        {
            get => _message;
            set
            {
                if (_message == value)
                    return;

                _message = value;
                this.RaisePropertyChanged(nameof(this.Message));
            }
        }

        public bool IsErrorMessage
        {
            get => _isErrorMessage;
            set
            {
                if (_isErrorMessage == value)
                    return;

                _isErrorMessage = value;
                this.RaisePropertyChanged(nameof(this.IsErrorMessage));
            }
        }

        public bool CanUserRetryStep
        {
            get => this._canUserRetryStep;
            set
            {
                if (this._canUserRetryStep == value)
                    return;

                this._canUserRetryStep = value;
                this.RaisePropertyChanged(nameof(this.CanUserRetryStep));
            }
        }

        /// <summary>
        /// Every read that finds a non-blank serial number starts another background
        /// FetchCustomerCareCode. A blank serial number yields an empty label and no fetch.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                var serialNumber = Cache.GetSerialNumber();
                if (!String.IsNullOrWhiteSpace(serialNumber))
                {
                    Task.Run(() => this.FetchCustomerCareCode());
                    return NavigationStringResources.Label_SerialNumber + ": " + serialNumber;
                }

                return String.Empty;
            }
        }

        public string CustomerCareCode
        {
            get;
            set;
        }

        /// <summary>
        /// Searches for the entry whose Id is Guid.Empty and, if it has a non-blank
        /// CustomerCareCode, publishes it prefixed with the support-code label. An unsuccessful
        /// search leaves the property unchanged. Exceptions are only logged, because an async void
        /// method has no caller to receive them.
        /// </summary>
        private async void FetchCustomerCareCode()
        {
            try
            {
                var result = await InfoEditCollection.SearchAsync(new[] {System.Guid.Empty});
                if (result.Succeeded)
                {
                    var first = result.Result?.FirstOrDefault(i => i.Id == System.Guid.Empty);
                    if (first != null && !String.IsNullOrWhiteSpace(first.CustomerCareCode))
                    {
                        this.CustomerCareCode = NavigationStringResources.Label_SupportCode + ": " + first.CustomerCareCode;
                        this.OnPropertyChanged(nameof(this.CustomerCareCode));
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Each read builds a new command object that calls RetryStep.
        /// </summary>
        public ICommand RetryCommand => new Command(o =>
        {
            this.RetryStep();
        });

        /// <summary>
        /// Identifies this client to the service in GetModuleStatesAsync and StopSessionAsync, and
        /// stays fixed for the view model's lifetime.
        /// </summary>
        private readonly Guid _clientId = Guid.NewGuid();
        /// <summary>
        /// Start and Stop return early when TryUpdate returns false on this flag. The connect and
        /// ping loops poll its Value and end once it is false.
        /// </summary>
        private readonly Concurrent<bool> _isStarted = new Concurrent<bool>(false);
        private string _message = NavigationStringResources.Message_WaitingNavigationService;
        /// <summary>
        /// Guards every read, replacement and disposal of _serviceClient, which the background
        /// connect and ping loops use alongside Stop.
        /// </summary>
        private readonly object _serviceClientLock = new object();

        private ModulesStateServiceClient _serviceClient;
        /// <summary>
        /// Non-null while the delayed waiting-for-navigation messages are pending.
        /// VerifyNavigationConnected creates it only when none exists and cancels it once
        /// navigation connects.
        /// </summary>
        private CancellationTokenSource _navigationMessageCancelSource;
        private readonly List<StartupStep> _startupSteps;
        /// <summary>
        /// Together with _isReVerificationRequired this coalesces runs. A StartInitialization call
        /// with force set, arriving mid-run, only sets the flag. The flag triggers a fresh run from
        /// step 0 after the current run fails.
        /// </summary>
        private bool _isStepsExecutionInProgress;
        private bool _isReVerificationRequired;
        private bool _isErrorMessage;
        private bool _canUserRetryStep;
        /// <summary>
        /// Index of the step running or last run, so RetryStep resumes at the failed step rather
        /// than at step 0.
        /// </summary>
        private int _currentStepIndex;
		
        /// <summary>
        /// Each step relies on the ones before it passing. Only LoadModules is retryable, so a
        /// failure there enables RetryCommand. Any other failure waits for the next status update.
        /// </summary>
        public ModulesStatusViewModel()
        {
            _startupSteps = new List<StartupStep>
            {
                new StartupStep { Step = this.VerifyNavigationConnected },
                new StartupStep { Step = this.VerifyNavigationReady },
                new StartupStep { Step = this.VerifyModulesReady },
                new StartupStep { Step = this.LoadModules, CanRetry = true },
            };

            // Construction already starts connecting.
            this.Start();
        }

        public void Start()
        {
            if (!_isStarted.TryUpdate(b => true))
                return;

            // Runs the first step once up front, so the waiting message and its timed refresh
            // begin before any module list arrives.
            this.VerifyNavigationConnected();
            Run.Background(this.ConnectToNavigationModule);
        }

        public void Stop()
        {
            if (!_isStarted.TryUpdate(b => false))
                return;

            this.Disconnect();
        }

        /// <summary>
        /// Clears CanUserRetryStep first so retry is disabled at once, then reruns from
        /// _currentStepIndex. If a run is in progress, this only flags re-verification.
        /// </summary>
        public void RetryStep()
        {
            this.CanUserRetryStep = false;
            Dispatcher.CurrentDispatcher.InvokeAsync(() => this.StartInitialization(_currentStepIndex, true));
        }

        /// <summary>
        /// Replaces the collection with the service snapshot and restarts from step 0. The empty
        /// list that Ping passes on connection loss makes the first step report not connected.
        /// </summary>
        private void HandleModulesCollectionChanged(List<ModuleStatus> modulesStatus)
        {
            this.ModulesStatus.Clear();
            if (modulesStatus.Any())
                this.ModulesStatus.AddRange(modulesStatus);

            this.StartInitialization(0, true);
        }


        /// <summary>
        /// Returns at once if a run is executing, optionally flagging re-verification. On failure,
        /// a flagged re-verification schedules a new run from 0 with force off; otherwise nothing
        /// runs until the next update or retry. On success it stops the session before raising
        /// StartupCompleted.
        /// </summary>
        private async void StartInitialization(int startStep, bool forceReVerification)
        {
            if (_isStepsExecutionInProgress)
            {
                if (forceReVerification)
                    _isReVerificationRequired = true;

                return;
            }

            _isStepsExecutionInProgress = true;
            _isReVerificationRequired = false;
            var executionSuccess = await this.ExecuteSteps(startStep);
            _isStepsExecutionInProgress = false;

            if (!executionSuccess)
            {
                if (_isReVerificationRequired)
                {
                    Dispatcher.CurrentDispatcher.InvokeAsync(() => this.StartInitialization(0,false));
                }
                return;
            }

            this.Stop();
            Dispatcher.CurrentDispatcher.InvokeAsync(this.OnStartupCompleted);
        }

        /// <summary>
        /// Runs steps in order from startStep and stops at the first one that returns false or
        /// throws. A false result exposes that step's CanRetry. An exception is logged, shown as an
        /// error and made non-retryable. For example, starting at 3 runs only LoadModules.
        /// </summary>
        private async Task<bool> ExecuteSteps(int startStep)
        {
            int stepIndex = startStep;
            while (stepIndex < _startupSteps.Count)
            {
                _currentStepIndex = stepIndex;
                var step = _startupSteps[stepIndex];
                try
                {
                    // Each step begins with a blank, non-error message, so text from an earlier
                    // step does not linger.
                    this.ClearMessage();
                    var success = await step.Step();
                    if (!success)
                    {
                        this.CanUserRetryStep = step.CanRetry;
                        return false;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                    this.CanUserRetryStep = false;
                    this.IsErrorMessage = true;
                    this.Message = String.Format(NavigationStringResources.Message_UnableToContinue, e.Message);
                    return false;
                }
                stepIndex++;
            }

            return true;
        }

        private void ClearMessage()
        {
            this.CanUserRetryStep = false;
            this.IsErrorMessage = false;
            this.Message = string.Empty;
        }

        /// <summary>
        /// Passes when a navigation entry exists. While it is missing, the first call shows the
        /// waiting message and starts one timed refresh; later calls find the existing source and
        /// start nothing. Once connected, the pending refresh is cancelled and the message cleared.
        /// </summary>
        private Task<bool> VerifyNavigationConnected()
        {
            var isConnectedToNavigation = this.IsConnectedToNavigationRuntime;
            Logger.Log(LogType.Debug, 0, $"Is Connected to Navigation Runtime: {isConnectedToNavigation}");
            if (isConnectedToNavigation)
            {
                try
                {
                    _navigationMessageCancelSource?.Cancel();
                    _navigationMessageCancelSource?.Dispose();
                }
                finally
                {
                    // Reset in finally so that a later loss of connection can start a new refresh
                    // even if Cancel or Dispose threw.
                    _navigationMessageCancelSource = null;
                }

                this.Message = String.Empty;
            }
            else if (_navigationMessageCancelSource == null)
            {
                this.Message = NavigationStringResources.Message_WaitingNavigationService;
                _navigationMessageCancelSource = new CancellationTokenSource();
                this.RefreshNavigationNotConnectedMessage(_navigationMessageCancelSource.Token);
            }
            return Task.FromResult(isConnectedToNavigation);
        }

        private Task<bool> VerifyNavigationReady()
        {
            var navReady = this.IsNavigationRuntimeUiReady;
            Logger.Log(LogType.Debug, 0, $"Is Navigation ready for UI: {navReady}");
            if (navReady)
            {
                this.IsErrorMessage = false;
                this.Message = String.Empty;
            }
            else
            {
                // NavigationStatus is non-null here because this step only runs after the
                // connection step has passed.
                this.IsErrorMessage = this.NavigationStatus.IsUnrecoverable;
                this.Message = GetMessage(this.NavigationStatus);
            }

            return Task.FromResult(navReady);
        }

        /// <summary>
        /// Passes when every non-navigation module has reached InitializationComplete. If any
        /// pending module is unrecoverable, only those modules are listed, under the fix-the-error
        /// heading. Otherwise every pending module is listed under the waiting heading.
        /// </summary>
        private Task<bool> VerifyModulesReady()
        {
            var modules = this.ModulesStatus.Where(m => m.Status < StartupStatus.InitializationComplete && (m.Type != NavigationModuleType)).ToList();
            var unrecoverableModules = modules.Where(m => m.IsUnrecoverable).ToList();

            this.IsErrorMessage = unrecoverableModules.Any();
            if (this.IsErrorMessage)
            {
                var builder = new StringBuilder(NavigationStringResources.Message_PleaseFixTheErrorInOrderToContinue + "\n\n");
                unrecoverableModules.ForEach(module => builder.AppendLine(GetMessage(module)));
                this.Message = builder.ToString();
            }
            else if (modules.Any())
            {
                var builder = new StringBuilder(NavigationStringResources.Message_WaitingForWIN911Modules + "\n\n");
                modules.ForEach(module => builder.AppendLine(GetMessage(module)));
                this.Message = builder.ToString();
            }
            else
            {
                this.Message = String.Empty;
            }

            return Task.FromResult(!modules.Any());
        }

        /// <summary>
        /// Awaits App.InitializeContainer and joins the Error of each unsuccessful result into one
        /// message. Only if all results succeed does it compose MainPage.Instance and build its
        /// menu. An exception during composition is logged, shown, and makes the step fail.
        /// </summary>
        private async Task<bool> LoadModules()
        {
            var tasks = new List<Task<GenericResult>>();
            tasks.Add(App.InitializeContainer());

            this.Message = NavigationStringResources.Message_LoadingWIN911Modules;
            var failures = (await Task.WhenAll(tasks)).Where(r => !r.Succeeded).ToList();
            
            var success = !failures.Any();
            if (!success)
            {
                var builder = new StringBuilder(NavigationStringResources.Message_UnableToLoadAllWIN911Modules + "\n\n");
                failures.ForEach(f => builder.AppendLine(f.Error));
                this.IsErrorMessage = true;
                this.Message = builder.ToString();
            }
            else
            {
                try
                {
                    CompositionProvider.Composer.ComposeParts(MainPage.MainPage.Instance);
                    MainPage.MainPage.Instance.BuildMenu();
                }
                catch (Exception e)
                {
                    var message = String.Format(NavigationStringResources.Message_UnableToCompleteMEFComposition, e.Message);
                    Logger.LogException(e, 0, message);
                    this.Message = message;
                    this.IsErrorMessage = true;
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Maps a status to one display line, passing FriendlyName and Details as format arguments.
        /// Statuses without a case fall back to Details, or to an empty string when Details is
        /// null.
        /// </summary>
        private static string GetMessage(ModuleStatus module)
        {
            switch (module.Status)
            {
                case StartupStatus.CheckingModuleStatus:
                    return String.Format(NavigationStringResources.Message_CheckModuleStarted, module.FriendlyName);

                case StartupStatus.UiStartupServicesNotStarted:
                    return String.Format(NavigationStringResources.Message_UiServicesNotStarted, module.FriendlyName, module.Details);

                case StartupStatus.DataAwaitingConnection:
                    return String.Format(NavigationStringResources.Message_WaitingSqlServer, module.FriendlyName, module.Details);

                case StartupStatus.InitializationComplete:
                    return String.Empty;

                default:
                    return module.Details ?? String.Empty;
            }
        }

        /// <summary>
        /// If navigation is still absent after 30 seconds, shows the taking-longer message; after
        /// 90 more seconds, shows the check-module message for the navigation type. ContinueWith
        /// absorbs the cancellation of Task.Delay, so cancellation is detected by the checks rather
        /// than by an exception.
        /// </summary>
        private async void RefreshNavigationNotConnectedMessage(CancellationToken cancelToken)
        {
            await Task.Delay(TimeSpan.FromSeconds(30), cancelToken).ContinueWith(task => { return; });
            if (cancelToken.IsCancellationRequested || this.IsConnectedToNavigationRuntime)
                return;

            this.Message = NavigationStringResources.Message_NavigationTakingLonger;
            await Task.Delay(TimeSpan.FromSeconds(90), cancelToken).ContinueWith(task => { return; });
            if (cancelToken.IsCancellationRequested || this.IsConnectedToNavigationRuntime)
                return;

            this.Message = String.Format(NavigationStringResources.Message_CheckModuleStarted, NavigationModuleType);
        }

        private void OnStartupCompleted()
        {
            this.StartupCompleted?.Invoke(this, EventArgs.Empty);
        }

        private ModulesStateServiceClient GetServiceClient()
        {
            lock (_serviceClientLock)
            {
                return _serviceClient;
            }
        }

        /// <summary>
        /// Stops the session only while the channel is Opened and logs a failed StopSessionAsync.
        /// The client is disposed in both cases.
        /// </summary>
        private async void Disconnect()
        {
            var client = this.GetServiceClient();
            if (client == null)
                return;

            if (client.State == CommunicationState.Opened)
            {
                try
                {
                    await client.StopSessionAsync(_clientId);
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }

            this.DisposeServiceClient();
        }

        /// <summary>
        /// Retries every second until GetModuleStatesAsync succeeds or Stop clears the flag,
        /// replacing the client on each attempt. After success it still waits one second before
        /// starting Ping.
        /// </summary>
        private async void ConnectToNavigationModule()
        {
            Logger.LogTrace();

            var connectionEstablished = false;
            while (!connectionEstablished)
            {
                if (!_isStarted.Value)
                    return;

                try
                {
                    var modules = await this.CreateServiceClient().GetModuleStatesAsync(_clientId);
                    Logger.Log(LogType.FriendlyInformation, 0, $"Connection established with duplex service");
                    connectionEstablished = true;
                    this.UpdateModules(modules);
                }
                catch (Exception e)
                {
                    Logger.LogException(e, 0, $"Unable to connect to duplex service");
                }

                await Task.Delay(TimeSpan.FromSeconds(1));
            }

            this.Ping();
        }

        /// <summary>
        /// A false reply or an exception empties the module list on the UI thread and starts a new
        /// connect loop, and then this loop exits.
        /// </summary>
        private async void Ping()
        {
            bool success = true;
            while (success)
            {
                await Task.Delay(TimeSpan.FromSeconds(10));
                if (!_isStarted.Value)
                    return;

                try
                {
                    success = await this.GetServiceClient().PingAsync();
                    if (!success)
                        throw new CommunicationException();
                }
                catch
                {
                    success = false;
                    ViewModelBase.InvokeOnUIThread(() => this.HandleModulesCollectionChanged(new List<ModuleStatus>()));
                    Run.Background(this.ConnectToNavigationModule);
                }
            }
        }

        /// <summary>
        /// Disposes any previous client first. The new client's InstanceContext wraps this object,
        /// so duplex callbacks reach this view model through IModulesStateServiceCallback.
        /// </summary>
        private ModulesStateServiceClient CreateServiceClient()
        {
            this.DisposeServiceClient();
            lock (_serviceClientLock)
            {
                _serviceClient = new ModulesStateServiceClient(new InstanceContext(this));
                return _serviceClient;
            }
        }

        private void DisposeServiceClient()
        {
            lock (_serviceClientLock)
            {
                _serviceClient?.Dispose();
                _serviceClient = null;
            }
        }

        /// <summary>
        /// Also called directly after GetModuleStatesAsync. Work is marshalled to the UI thread
        /// because ModulesStatus and the properties the steps set are bound to the view.
        /// </summary>
        public void UpdateModules(List<ModuleStatus> modules)
        {
            ViewModelBase.InvokeOnUIThread(() =>
            {
                foreach (var module in modules)
                    Logger.Log(LogType.Debug, 0, $"Module status received: {module}");
                this.HandleModulesCollectionChanged(modules);
            });
        }

        /// <summary>
        /// Pairs a step delegate with whether a failure of that step lets the user retry it.
        /// </summary>
        private class StartupStep
        {
            public Func<Task<bool>> Step { get; set; }
            public bool CanRetry { get; set; }
        }
    }
}
