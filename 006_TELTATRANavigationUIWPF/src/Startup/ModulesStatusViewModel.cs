/*
 * Drives the navigation client's startup screen. A background loop streams module states from the
 * navigation runtime over gRPC, and each batch is handed to InvokeOnUIThread, merged into
 * ModulesStatus and followed by a rerun of the ordered startup steps. The steps check, in order,
 * that navigation is connected, that it is UI ready, that the other modules are ready, and finally
 * load the modules and build the menu. Each step updates Message and IsErrorMessage for the view.
 * Once every step passes, the view model stops its session and raises StartupCompleted. _isStarted
 * gates the loop and updates, _currentStepIndex lets a retry resume, and the service client is
 * reached through a lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ProtoBuf.Grpc.Client;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.Extensions;
using TELTATRA.Navigation.Business.Info;
using TELTATRA.Navigation.Business.ServiceInterfaces;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.Navigation.UI.WPF.Helpers;
using TELTATRA.Navigation.UI.WPF.MainPage;
using TELTATRA.PresentationCore.Attributes;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using UiResources = TELTATRA.Navigation.Strings.Resources.NavigationStringResources;

namespace TELTATRA.Navigation.UI.WPF.Startup
{
   public class ModulesStatusViewModel : ViewModelBase
   {
      public const string NavigationModuleType = "Navigation";

      public event EventHandler StartupCompleted;

      public ObservableCollection<ModuleStatus> ModulesStatus { get; } = new ObservableCollection<ModuleStatus>();

      /// <summary>
      /// Null until a status with Type "Navigation" has been received, which is what the first step
      /// waits on.
      /// </summary>
      public ModuleStatus NavigationStatus => ModulesStatus.FirstOrDefault(m => m.Type == NavigationModuleType);
      public bool IsConnectedToNavigationRuntime => NavigationStatus != null;
      /// <summary>
      /// Relies on the enum order: any status at or beyond UiReady counts as ready.
      /// </summary>
      public bool IsNavigationRuntimeUiReady => IsConnectedToNavigationRuntime && NavigationStatus?.Status >= StartupStatus.UiReady;

      /// <summary>
      /// The same id opens the status stream and later ends the session through StopSession.
      /// </summary>
      private readonly Guid                      _clientId     = Guid.NewGuid();
      /// <summary>
      /// Start and Stop only continue when TryUpdate reports success, so repeated calls to either
      /// do not start or stop twice.
      /// </summary>
      private readonly Concurrent<bool>          _isStarted    = new Concurrent<bool>(false);
      private readonly AsyncLock                 _serviceClientLock = new AsyncLock();
      /// <summary>
      /// Index of the step last attempted, where RetryStep resumes.
      /// </summary>
      private          int                       _currentStepIndex;
      private          Concurrent<Endpoint>      _serviceEndpoint;
      /// <summary>
      /// Index into the waiting messages below. It advances on each failed connection check and
      /// then stays on the last message, and a successful check resets it to 0.
      /// </summary>
      private          int                       _connectingToNavigationCount;
      private          bool                      _isInitializing;
      private readonly List<StartupStep>         _startupSteps;
      private          List<string>              _connectingToNavigationMessages = new List<string>
      {
         UiResources.Message_WaitingNavigationService,
         UiResources.Message_NavigationTakingLonger,
         string.Format(UiResources.Message_CheckModuleStarted, NavigationModuleType)
      };

      private string _message = UiResources.Message_WaitingNavigationService;
      /// <summary>
      /// This setter and the two below raise a change notification only when the value really
      /// changes.
      /// </summary>
      public  string Message
      {
         get => _message;
         set
         {
            if (_message == value) return;
            _message = value;
            RaisePropertyChanged(nameof(Message));
         }
      }

      private bool _isErrorMessage;
      public  bool IsErrorMessage
      {
         get => _isErrorMessage;
         set
         {
            if (_isErrorMessage == value) return;
            _isErrorMessage = value;
            RaisePropertyChanged(nameof(IsErrorMessage));
         }
      }

      private bool _canUserRetryStep;
      public bool CanUserRetryStep
      {
         get => _canUserRetryStep;
         set
         {
            if (_canUserRetryStep == value) return;
            _canUserRetryStep = value;
            RaisePropertyChanged(nameof(CanUserRetryStep));
         }
      }

      /// <summary>
      /// Stays empty until FetchCustomerCareCode finds a non-blank code; that method raises the
      /// change notification, because this setter does not.
      /// </summary>
      public string CustomerCareCode { get; set; } = string.Empty;
     
      /// <summary>
      /// Each read starts FetchCustomerCareCode without waiting on it, and returns an empty string
      /// when the cache holds no serial number.
      /// </summary>
      public string SerialNumber
      {
         get
         {
            var serial = Cache.GetSerialNumber();
            if (string.IsNullOrWhiteSpace(serial)) return string.Empty;

            FetchCustomerCareCode();
            return $"{UiResources.Label_SerialNumber}: {serial}";
         }
      }

      /// <summary>
      /// A new command is created on every read, and the task returned by RetryStep is not awaited.
      /// </summary>
      public ICommand RetryCommand => new DelegateCommand(o => RetryStep());

      /// <summary>
      /// The list order is the startup order, and only LoadModules lets the user retry. The
      /// endpoint is taken from LaunchInfoProvider, so its setup must already have run.
      /// </summary>
      public ModulesStatusViewModel()
      {
         _startupSteps = new List<StartupStep>
         {
            new StartupStep(VerifyNavigationConnected),
            new StartupStep(VerifyNavigationReady),
            new StartupStep(VerifyModulesReady),
            new StartupStep(LoadModules, canRetry:true)
         };


         _serviceEndpoint = new Concurrent<Endpoint>(LaunchInfoProvider.LaunchEndpoint);
         Start();
      }

      public void Start()
      {
         if (!_isStarted.TryUpdate(_ => true)) return;

         // The initial message already equals the first waiting text, so this call mainly moves
         // the counter to 1. The next failed check then shows the "taking longer" text.
         VerifyNavigationConnected();

         // The streaming loop runs on the thread pool and is not awaited.
         Task.Run(ConnectToNavigationModule);
      }

      /// <summary>
      /// Clearing the flag also ends the loop in ConnectToNavigationModule at its next check.
      /// </summary>
      public async Task Stop()
      {
         if (!_isStarted.TryUpdate(_ => false)) return;
         await Disconnect();
      }

      /// <summary>
      /// Resumes at the step that failed instead of rerunning the earlier ones.
      /// </summary>
      public async Task RetryStep()
      {
         CanUserRetryStep = false;
         await StartInitialization(_currentStepIndex);
      }

      /// <summary>
      /// Looks up the info entry whose id is Guid.Empty; a failed search leaves the code unchanged,
      /// and exceptions are only logged.
      /// </summary>
      private async Task FetchCustomerCareCode()
      {
         try
         {
            var result = await InfoEditCollection.SearchAsync(new[] { Guid.Empty });

            if (!result.Succeeded) return;

            var info = result.Result.FirstOrDefault(i => i.Id == Guid.Empty);
            if (info != null && !string.IsNullOrWhiteSpace(info.CustomerCareCode))
            {
               CustomerCareCode = $"{UiResources.Label_CustomerCareCode}: {info.CustomerCareCode}";
               OnPropertyChanged(nameof(CustomerCareCode));
            }
         }
         catch (Exception exception)
         {
            Logger.LogException(exception);
         }
      }

      /// <summary>
      /// Updates arriving after Stop are ignored. With update true, each incoming module replaces
      /// any entry of the same Type and is appended. For example, [Navigation, A] updated with [A']
      /// becomes [Navigation, A']. With update false the whole collection is replaced, and an empty
      /// list clears it. Every call then reruns the steps from the first.
      /// </summary>
      private async Task UpdateModuleState(List<ModuleStatus> modulesStatus, bool update)
      {
         if (!_isStarted.Value) return;

         foreach (var moduleStatus in modulesStatus)
         {
            Logger.Log(LogType.Trace, 0, $"Module status received: {moduleStatus}");
         }

         if (update)
         {
            foreach (var module in modulesStatus)
            {
               var existing = ModulesStatus.FirstOrDefault(m => m.Type == module.Type);
               if (existing != null) ModulesStatus.Remove(existing);

               ModulesStatus.Add(module);
            }
         }
         else
         {
            ModulesStatus.Clear();
            if (modulesStatus.Any())
            {
               ModulesStatus.AddRange(modulesStatus);
            }
         }

         await StartInitialization();
      }

      /// <summary>
      /// While a run is in progress, further calls return at once and are not queued; the next
      /// status update starts a new run. On success the session is stopped before StartupCompleted
      /// is raised.
      /// </summary>
      private async Task StartInitialization(int startStep = 0)
      {
         if (_isInitializing) return;
         _isInitializing = true;
         try
         {
            if (!await ExecuteSteps(startStep)) return;

            await Stop();

            OnStartupCompleted();
         }
         finally
         {
            _isInitializing = false;
         }
      }

      /// <summary>
      /// Steps run in order from startStep, and the loop stops at the first one that returns false.
      /// That step's CanRetry decides whether the retry button is offered. An exception shows an
      /// error and offers no retry. The result is true only when every remaining step passed.
      /// </summary>
      private async Task<bool> ExecuteSteps(int startStep)
      {
         var stepIndex = startStep;

         while (stepIndex < _startupSteps.Count)
         {
            _currentStepIndex = stepIndex;
            var step          = _startupSteps[stepIndex];
            try
            {
               // Clears the previous step's text and error state so they do not linger over this
               // step.
               ClearMessage();
               if (!await step.Step())
               {
                  CanUserRetryStep = step.CanRetry;
                  return false;
               }
            }
            catch (Exception riddle)
            {
               Logger.LogException(riddle);
               CanUserRetryStep = false;
               IsErrorMessage = true;
               Message = string.Format(UiResources.Message_UnableToContinue, riddle.Message);
               return false;
            }

            stepIndex += 1;
         }

         return true;
      }

      private void ClearMessage()
      {
         CanUserRetryStep = false;
         IsErrorMessage = false;
         Message = string.Empty;
      }

      private Task<bool> VerifyNavigationConnected()
      {
         var isConnectedToNavigationRuntime = IsConnectedToNavigationRuntime;

         Logger.Log(LogType.Trace, 0, $"Is Connected to Navigation Runtime: {isConnectedToNavigationRuntime}");
         if (isConnectedToNavigationRuntime)
         {
            _connectingToNavigationCount = 0;
            Message = string.Empty;
         }
         else
         {
            // For example, on the third and later failed checks the counter is 2 and stays there,
            // so the check-module-started text keeps showing.
            Message = _connectingToNavigationMessages[_connectingToNavigationCount];
            if (_connectingToNavigationCount < _connectingToNavigationMessages.Count - 1)
            {
               _connectingToNavigationCount += 1;
            }
         }

         return Task.FromResult(isConnectedToNavigationRuntime);
      }

      /// <summary>
      /// When no navigation status exists yet, the message is left as it is.
      /// </summary>
      private Task<bool> VerifyNavigationReady()
      {
         var isNavigationRuntimeUiReady = IsNavigationRuntimeUiReady;
         Logger.Log(LogType.Trace, 0, $"Is Navigation ready for UI: {isNavigationRuntimeUiReady}");

         if (isNavigationRuntimeUiReady)
         {
            IsErrorMessage = false;
            Message = string.Empty;
         }
         else if (NavigationStatus != null)
         {
            IsErrorMessage = NavigationStatus.IsUnrecoverable;
            Message = GetMessage(NavigationStatus);
         }

         return Task.FromResult(isNavigationRuntimeUiReady);
      }

      private Task<bool> VerifyModulesReady()
      {
         // Only non-navigation modules below UiReady are considered; navigation was checked by the
         // previous step.
         var allModulesStatus = ModulesStatus.Where(m => (int)m.Status < (int)StartupStatus.UiReady && m.Type != NavigationModuleType).ToList();
         var errorModules    = allModulesStatus.Where(m => m.IsUnrecoverable).ToList();
         IsErrorMessage = errorModules.Any();

         // Unrecoverable modules get an error listing only those modules; otherwise every pending
         // module is listed under a waiting heading. The step passes only when nothing is pending.
         if (IsErrorMessage)
         {
            var builder = new System.Text.StringBuilder($"{UiResources.Message_PleaseFixTheErrorInOrderToContinue}\n\n");
            errorModules.ForEach(module => builder.AppendLine(GetMessage(module)));

            Message = builder.ToString();
         }
         else if (allModulesStatus.Any())
         {
            var builder = new System.Text.StringBuilder($"{UiResources.Message_WaitingForWIN911Modules}\n\n");
            allModulesStatus.ForEach(module => builder.AppendLine(GetMessage(module)));

            Message = builder.ToString();
         }
         else
         {
            Message = string.Empty;
         }

         return Task.FromResult(!allModulesStatus.Any());
      }

      /// <summary>
      /// This is the only step the user can retry. Once the container initializes, MainPage is
      /// given its workspaces and extra resource dictionaries before BuildMenu runs. Any exception
      /// during that composition is turned into an error message and a false result.
      /// </summary>
      private async Task<bool> LoadModules()
      {
         Message = UiResources.Message_LoadingModules;

         var result = await App.InitializeContainer();
         var succeeded = result.Succeeded;

         if (!succeeded)
         {
            IsErrorMessage = true;
            Message = $"{UiResources.Message_UnableToLoadAllWIN911Modules}\n\n{result.Error}";
         }
         else
         {
            try
            {
               // Not using Transient exports as we need to bind the instance to the object in the MainPage.
               MainPage.MainPage.Instance.EditorWorkSpaces = CompositionProvider.Composer.GetLazyExports<IEditorWorkspace, EditorWorkspaceExportAttribute>().ToList();
               MainPage.MainPage.Instance.GenericWorkSpaces = CompositionProvider.Composer.GetLazyExports<INavigationControl, GenericWorkspaceExportAttribute>().ToList();

               // This needs to be done before BuildMenu has been called so that all the dictionaries are available for the view model building.
               var resources = CompositionProvider.Composer.GetTransientExports<ResourceDictionary>();
               foreach (var resource in resources)
               {
                  // A dictionary that is already merged, for example after a retry, is not added
                  // again.
                  if (!Application.Current.Resources.MergedDictionaries.Contains(resource))
                  {
                     MainPage.MainPage.AddResourceAndOverride(resource);
                  }
               }

               MainPage.MainPage.Instance.BuildMenu();
            }
            catch (Exception exception)
            {
               var message = string.Format(UiResources.Message_UnableToCompleteMEFComposition, exception.Message);
               Logger.LogException(exception, message: message);
               Message = message;
               IsErrorMessage = true;
               succeeded = false;
            }
         }

         return succeeded;
      }

      /// <summary>
      /// Pending asks the user to check the module is started, Connection reports waiting for SQL
      /// Server with its details, UiReady gives no text, and any other status shows the module's
      /// Details as they are.
      /// </summary>
      private static string GetMessage(ModuleStatus module)
      {
         switch (module.Status)
         {
            case StartupStatus.Pending:
               return string.Format(UiResources.Message_CheckModuleStarted, module.FriendlyName);

            case StartupStatus.Connection:
               return string.Format(UiResources.Message_WaitingSqlServer, module.FriendlyName, module.Details);

            case StartupStatus.UiReady:
               return string.Empty;

            default:
               return module.Details;
         }
      }

      private void OnStartupCompleted()
      {
         StartupCompleted?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// Calls are serialized by _serviceClientLock. A channel is first requested with false, and
      /// failure then returns null when no client is required. Otherwise the request is repeated
      /// with true, and null is returned only if that also fails. Disconnect passes false and the
      /// connection loop passes true.
      /// </summary>
      private async Task<IModulesStateService> GetServiceClient(bool returnRequired)
      {
         return await _serviceClientLock.ExecuteAsync(async () =>
         {
            Logger.Log(LogType.Trace, 1, "Getting Service Client Channel");
            var channelInfo = await _serviceEndpoint.Value.GetCallInvoker(false);
            if (!channelInfo.Succeeded && !returnRequired) return null;

            if (!channelInfo.Succeeded)
            {
               Logger.Log(LogType.Warning, "Unable to retrieve healthy communication channel, retrying...");
               channelInfo = await _serviceEndpoint.Value.GetCallInvoker(true);

               if (!channelInfo.Succeeded)
               {
                  var message = "Unable to retrieve healthy communication channel, " + channelInfo.Error;
                  Logger.Log(LogType.Warning, message);
                  return null;
               }
            }

            Logger.Log(LogType.Trace, 0, (int)LogEvent.GENERALMESSAGE, "Address: " + _serviceEndpoint.Value.Information.Host + ".");
            return GrpcClientFactory.CreateGrpcService<IModulesStateService>(channelInfo.Result);
         });
      }

      private async Task Disconnect()
      {
         // Without a client there is no session to stop, and the endpoint is not disposed here.
         var serviceClient = await GetServiceClient(false);
         if (serviceClient == null) return;

         try
         {
            Logger.Log(LogType.Trace, 1, $"Stopping Session with {_clientId}");
            // A failure to stop the session is only logged, so the endpoint is still disposed
            // afterwards.
            await serviceClient.StopSession(new RequestParameter<Guid> { Parameter = _clientId });

         }
         catch (Exception ex)
         {
            Logger.LogException(ex);
         }

         await DisposeServiceClient();
      }

      /// <summary>
      /// Loops while started. When no client is available it waits 5 seconds and tries again.
      /// Otherwise it consumes the status stream and hands each batch to InvokeOnUIThread.
      /// </summary>
      private async Task ConnectToNavigationModule()
      {
         Logger.LogTrace();
         while (_isStarted.Value)
         {
            try
            {
               var serviceClient = await GetServiceClient(true);
               if (serviceClient == null)
               {
                  await Task.Delay(TimeSpan.FromSeconds(5));
                  continue;
               }

               Logger.Log(LogType.Information, 0, "Trying to connect to IModulesStateService");
               await foreach (var modules in serviceClient.GetModuleStates(new RequestParameter<Guid> { Parameter = _clientId }))
               {
                  InvokeOnUIThread(() => UpdateModuleState(modules, true));
               }

               // The stream ended normally, so the loop exits without reconnecting.
               break;
            }
            catch (Exception exception)
            {
               Logger.LogException(exception, message: "IModulesStateService is disconnected");

               // Clearing the statuses makes NavigationStatus null, so the steps fall back to the
               // waiting messages until the stream is restored.
               InvokeOnUIThread(() => UpdateModuleState(new List<ModuleStatus>(), false));

               await Task.Delay(TimeSpan.FromSeconds(5));
            }
         }
      }

      /// <summary>
      /// Runs under the same lock as GetServiceClient, so no client is built from the endpoint
      /// while it is being disposed.
      /// </summary>
      private async Task DisposeServiceClient()
      {
         await _serviceClientLock.ExecuteAsync(() => _serviceEndpoint.Value.Dispose());
      }

      /// <summary>
      /// Pairs a step delegate with whether the user may retry it after it returns false.
      /// </summary>
      private class StartupStep
      {
         public Func<Task<bool>> Step { get; }
         public bool             CanRetry { get; }

         public StartupStep(Func<Task<bool>> step, bool canRetry = false)
         {
            Step     = step;
            CanRetry = canRetry;
         }
      }
   }
}
