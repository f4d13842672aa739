/*
 * An editable settings object that holds a customer care code, a culture code defaulting to
 * "en-US", and a flag saying whether the license carries a serial number. The flag is set from the
 * License service on create and on fetch, and it gates the CustomerCareCodeRequired rule. Both
 * insert and update first push the culture code to every GUI host of this system, then run the
 * base save. The pushes are started as background tasks that are not awaited.
 */
using Csla;
using TELTATRA.BusinessCore.Business;
using System;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Helpers;
using System.Linq;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.Navigation.Business.BusinessRules;
using TELTATRA.BusinessCore.MessageData.Requests;

namespace TELTATRA.Navigation.Business.Info
{
  [Serializable]
  public class InfoEdit : Win911BusinessBase<InfoEdit>
  {
    public static PropertyInfo<string> CustomerCareCodeProperty { get; } = RegisterProperty<string>(c => c.CustomerCareCode);
    public string CustomerCareCode
    {
      get { return GetProperty(CustomerCareCodeProperty); }
      set { SetProperty(CustomerCareCodeProperty, value); }
    }

    public static PropertyInfo<string> CultureCodeProperty { get; } = RegisterProperty<string>(c => c.CultureCode, "en-US");
    public string CultureCode
    {
      get { return GetProperty(CultureCodeProperty); }
      set { SetProperty(CultureCodeProperty, value); }
    }

    public static PropertyInfo<bool> HasSerialNumberProperty { get; } = RegisterProperty<bool>(c => c.HasSerialNumber);
    public bool HasSerialNumber
    { 
      get { return GetProperty(HasSerialNumberProperty); } 
      set { SetProperty(HasSerialNumberProperty, value); } 
    }

    protected override void AddBusinessRules()
    {
      // Ties the code length check to HasSerialNumber, which is passed as the rule's second input.
      BusinessRules.AddRule(new CustomerCareCodeRequired(CustomerCareCodeProperty, HasSerialNumberProperty));
      base.AddBusinessRules();
    }

    public override bool AllowEmptyId { get { return true; } }

    protected override async Task PerformCreate(Guid id)
    {
      await base.PerformCreate(id);
      await SetupProperties();
    }

    protected override Task PerformInsert()
    {
      // SetCultureCode throws when no GUI host is registered, and in that case the base insert
      // never runs.
      SetCultureCode(CultureCode);
      return base.PerformInsert();
    }

    protected override Task PerformUpdate()
    {
      // Same order as insert: the culture is broadcast first, and a throw here skips the base
      // update.
      SetCultureCode(CultureCode);
      return base.PerformUpdate();
    }

    protected override async Task LoadSkippedProperties(System.Collections.Generic.Dictionary<string, object> skipped)
    {
      await SetupProperties();
      // HasSerialNumber has just been set from the license, so its name is removed from skipped
      // before the remaining entries reach the base.
      skipped.Remove(HasSerialNumberProperty.Name);

      await base.LoadSkippedProperties(skipped);
    }

    /// <summary>
    /// All of the work is synchronous, so the method returns an already-completed default
    /// ValueTask.
    /// </summary>
    private ValueTask SetupProperties()
    {
      var license = (License)ModuleSettings.ServiceProvider.GetService(typeof(ILicense));
      HasSerialNumber = !string.IsNullOrWhiteSpace(license.SerialNumber.ToString());

      return default;
    }

    public void SetCultureCode(string cultureCode)
    {
      var cache = ModuleSettings.ServiceProvider.GetService(typeof(IServiceEndpointCache)) as IServiceEndpointCache;
      var guiHostInvoker = ModuleSettings.ServiceProvider.GetService(typeof(IInvoker<IGuiHost>)) as IInvoker<IGuiHost>;
      var logger = ModuleSettings.ServiceProvider.GetService(typeof(ILogger)) as ILogger;

      // This uses the same system filter as FindGuiHostsCommand, and it throws when the lookup
      // returns no addresses.
      var addresses = cache.GetAddresses<IGuiHost>(new BusinessCore.Discovery.ModuleFilter(ModuleInfo.System));

      if (addresses.Count <= 0)
      {
        throw new ArgumentException(NavigationStringResources.Error_NoNetworksInstalled);
      }

      foreach (var address in addresses)
      {
        var addressCopy = address;
        logger.Log(LogType.Information, 0, $"Updating Culture Code for {addressCopy}");
        // The tasks are neither awaited nor stored, so SetCultureCode returns before any host
        // answers. Failures surface only in the log, not to the caller.
        Task.Factory.StartNew(async () =>
        {
          var result = await guiHostInvoker.TryInvokeAsync(client =>
          {
            return client.CultureCodeUpdated(new RequestParameter<string>
            {
              Parameter = cultureCode
            });
          }, addressCopy);

          // Logs when either the invocation itself failed or the host's own response reported
          // failure.
          if (!result.Succeeded || !result.Result.Succeeded)
          {
            logger.Log(LogType.Information, 0, $"Unable to Update Culture Code for {addressCopy.Information.Host}: {result.Error}");
          }
        });
      }
    }
  }
}
