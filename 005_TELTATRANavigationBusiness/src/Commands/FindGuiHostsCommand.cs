/*
 * Asks every GUI host endpoint registered for this system, in parallel, for its module UI
 * component. Successful answers are collected into Locations, and failed ones are combined into
 * Reason. DoWork creates the command through the data portal, where Create runs locally and
 * initializes Locations, then executes it. Execute resolves the endpoint cache, invoker and logger
 * from the module service provider, starts one task per address and waits for all of them. Result
 * is true only when no call failed, but any components that did download are still returned.
 */
using Csla;
using Csla.Core;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Navigation.Strings.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BusinessCoreModuleInformation = TELTATRA.BusinessCore.MessageData.ModuleInformation;

namespace TELTATRA.Navigation.Business.Commands
{
  [Serializable]
  public class FindGuiHostsCommand : CommandBase<FindGuiHostsCommand>
  {
    public static PropertyInfo<bool > ResultProperty { get; } = RegisterProperty<bool>(c => c.Result);
    public bool Result
    {
      get { return ReadProperty(ResultProperty); }
      private set { LoadProperty(ResultProperty, value); }
    }

    public static PropertyInfo<string> ReasonProperty { get; } = RegisterProperty<string>(c => c.Reason);
    public string Reason
    {
      get { return ReadProperty(ReasonProperty); }
      private set { LoadProperty(ReasonProperty, value); }
    }

    public static PropertyInfo<MobileList<ModuleUiComponentDto>> LocationsProperty { get; } = RegisterProperty<MobileList<ModuleUiComponentDto>>(c => c.Locations);
    public MobileList<ModuleUiComponentDto> Locations
    {
      get { return ReadProperty(LocationsProperty); }
      private set { LoadProperty(LocationsProperty, value); }
    }

    public static async Task<FindGuiHostsCommand> DoWork()
    {
      // The create step runs first because it gives the command the empty Locations list that
      // Execute later appends to.
      return await DataPortal.ExecuteAsync(await DataPortal.CreateAsync<FindGuiHostsCommand>());
    }

    [Create, RunLocal]
    private void Create()
    {
      Locations = new MobileList<ModuleUiComponentDto>();

    }

    [Execute]
    private async Task Execute()
    {
      var cache = ModuleSettings.ServiceProvider.GetService(typeof(IServiceEndpointCache)) as IServiceEndpointCache;
      var guiHostInvoker = ModuleSettings.ServiceProvider.GetService(typeof(IInvoker<IGuiHost>)) as IInvoker<IGuiHost>;
      var logger = ModuleSettings.ServiceProvider.GetService(typeof(ILogger)) as ILogger;
      logger.LogTrace();

      // Falls back to a fresh list when Locations is null, so the AddRange after the tasks always
      // has a target.
      Locations = Locations ?? new MobileList<ModuleUiComponentDto>();

      var componentDtos = new List<ModuleUiComponentDto>();
      var addresses = cache.GetAddresses<IGuiHost>(new BusinessCore.Discovery.ModuleFilter(ModuleInfo.System));

      // With no registered GUI host this throws instead of returning Result false.
      if (addresses.Count <= 0)
      {
        throw new ArgumentException(NavigationStringResources.Error_NoNetworksInstalled);
      }

      var failures = new List<Tuple<IEndpoint, string>>();
      // The tasks run concurrently on the thread pool, and List<T> does not support concurrent
      // adds. Every write to failures and componentDtos therefore goes through this one lock.
      var lockObj = new object();

      var tasks = new Task[addresses.Count];
      for (int i = 0; i < addresses.Count; ++i)
      {
        // Declared inside the loop body, this variable gives each lambda its own address rather
        // than a shared loop index read after the loop has moved on.
        var address = addresses[i];
        tasks[i] = Task.Run(async () =>
        {
          var componentDto = await GetComponentDto(address, guiHostInvoker);

          if (!componentDto.Succeeded)
          {
            lock (lockObj)
              failures.Add(new Tuple<IEndpoint, string>(address, componentDto.Error));

            logger.Log(LogType.Error, 0, "Error encountered while downloading package from " + address.Information.Host + ": " + componentDto.Error);
          }
          else
          {
            logger.Log(LogType.Information, 0, "Downloaded package from " + address.Information.Host + ".");
            lock (lockObj)
              componentDtos.Add(componentDto.Result);
          }
        });
      }

      await Task.WhenAll(tasks);

      // Components are copied into Locations only after every task has finished, so Locations
      // itself is never written concurrently.
      Locations.AddRange(componentDtos);

      if (failures.Count <= 0)
      {
        Result = true;
        return;
      }

      // The StringBuilder starts with the resource header, and each failing endpoint's error is
      // appended followed by a line break. For example, two failed hosts give the header, then
      // error one, then error two.
      var failureBuilder = new System.Text.StringBuilder(NavigationStringResources.Error_One_Or_More);
      foreach (var failure in failures)
        failureBuilder.AppendLine(failure.Item2);

      Result = false;
      Reason = failureBuilder.ToString();
    }

    private async Task<GenericResult<ModuleUiComponentDto>> GetComponentDto(IEndpoint address, IInvoker<IGuiHost> guiHostInvoker)
    {
      // Wraps the remote call in a GenericResult, and Execute branches on its Succeeded flag,
      // Error text and Result value.
      return await guiHostInvoker.TryInvokeAsync(client => client.GetModuleUiComponent(), address);
    }
  }
}
