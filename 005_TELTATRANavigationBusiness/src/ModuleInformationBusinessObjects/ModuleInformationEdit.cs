/*
 * An editable record describing an installed module: its identity, version, group and network
 * location, plus a child list of the service contracts it exposes. The version is stored as a
 * string property and converted to and from System.Version in the accessor. On create, Services
 * starts as an empty child list before the base create. On fetch, Services is loaded separately by
 * this object's Id. Before save, every child gets this Id as its ParentId, and MakeChildrenNew can
 * mark the children new again.
 */
using System;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.Enumerations;
using Csla;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.Interfaces;
using System.Collections.Generic;

namespace TELTATRA.Navigation.Business.ModuleInformationBusinessObjects
{
  [Serializable]
  public class ModuleInformationEdit : Win911BusinessBase<ModuleInformationEdit>
  {
    //  ------------------------------------------------------------------------------……………………

    public static PropertyInfo<string> TypeProperty { get; } = RegisterProperty<string>(c => c.Type);

    public string Type
    {
      get { return GetProperty(TypeProperty); }
      set { SetProperty(TypeProperty, value); }
    }

    //  ------------------------------------------------------------------------------……………………

    public static PropertyInfo<string> SubSystemProperty { get; } = RegisterProperty<string>(c => c.SubSystem);

    public string SubSystem
    {
      get { return GetProperty(SubSystemProperty); }
      set { SetProperty(SubSystemProperty, value); }
    }

    //  ------------------------------------------------------------------------------……………………

    public static PropertyInfo<string> SystemProperty { get; } = RegisterProperty<string>(c => c.System);

    public string System
    {
      get { return GetProperty(SystemProperty); }
      set { SetProperty(SystemProperty, value); }
    }

    //  ------------------------------------------------------------------------------……………………

    public static PropertyInfo<string> ModuleVersionProperty { get; } = RegisterProperty<string>(c => c.ModuleVersion);

    /// <summary>
    /// The getter returns null for a null or empty stored string and otherwise parses it, so
    /// "2.1.0" becomes Version 2.1.0, and text that is not a version makes the Version constructor
    /// throw. The setter calls ToString on its value, so it needs a non-null Version.
    /// </summary>
    public Version ModuleVersion
    {
      get { var version = GetProperty(ModuleVersionProperty); return string.IsNullOrEmpty(version) ? null : new Version(version); }
      set { SetProperty(ModuleVersionProperty, value.ToString()); }
    }

    //  ------------------------------------------------------------------------------……………………

    public static PropertyInfo<ModuleGroupType> ModuleGroupTypeProperty { get; } = RegisterProperty<ModuleGroupType>(c => c.ModuleGroupType);

    public ModuleGroupType ModuleGroupType
    {
      get { return GetProperty(ModuleGroupTypeProperty); }
      set { SetProperty(ModuleGroupTypeProperty, value); }
    }

    //  ------------------------------------------------------------------------------……………………

    public static PropertyInfo<string> ModuleFriendlyNameProperty { get; } = RegisterProperty<string>(c => c.ModuleFriendlyName);

    public string ModuleFriendlyName
    {
      get { return GetProperty(ModuleFriendlyNameProperty); }
      set { SetProperty(ModuleFriendlyNameProperty, value); }
    }

    //  ------------------------------------------------------------------------------……………………

    public static PropertyInfo<string> ModuleNamespaceProperty { get; } = RegisterProperty<string>(c => c.ModuleNamespace);

    public string ModuleNamespace
    {
      get { return GetProperty(ModuleNamespaceProperty); }
      set { SetProperty(ModuleNamespaceProperty, value); }
    }

    //  ------------------------------------------------------------------------------……………………

    public static PropertyInfo<string> MachineNameProperty { get; } = RegisterProperty<string>(c => c.MachineName);

    public string MachineName
    {
      get { return GetProperty(MachineNameProperty); }
      set { SetProperty(MachineNameProperty, value); }
    }

    //  ------------------------------------------------------------------------------……………………

    public static PropertyInfo<int?> PortProperty { get; } = RegisterProperty<int?>(c => c.Port);

    /// <summary>
    /// Nullable, so a record can be stored without a port.
    /// </summary>
    public int? Port
    {
      get { return GetProperty(PortProperty); }
      set { SetProperty(PortProperty, value); }
    }

    //  ------------------------------------------------------------------------------……………………

    public static PropertyInfo<ServiceInformationEditCollection> ServicesProperty { get; } = RegisterProperty<ServiceInformationEditCollection>(c => c.Services);

    public ServiceInformationEditCollection Services
    {
      get { return GetProperty(ServicesProperty); }
      // Private, so only this class can replace the child collection; outside code works on the
      // existing list.
      private set { SetProperty(ServicesProperty, value); }
    }

    protected override void UpdateChildAssociations()
    {
      // Skips the loop when Services has not yet been created or loaded.
      if (Services != null)
      {
        // Each child's ParentId is set to this module's Id before the base call runs.
        foreach (var i in Services)
          i.ParentId = Id;
      }

      base.UpdateChildAssociations();
    }

    /// <summary>
    /// When Queries are being cached to sql server, deserializing queries with different data then when they were serialized
    /// will cause a CSLA exception error.  This method will help.  Call this method as the last thing you do in an update to
    /// mimic a new object.
    /// </summary>
    protected override void MakeChildrenNew(bool keepAllPropertyValues = false)
    {
      // Children are reset first, with the same keepAllPropertyValues flag that the base call then
      // receives.
      if (Services != null)
      {
        foreach (var service in Services)
          service.MakeNew(keepAllPropertyValues);
      }

      base.MakeChildrenNew(keepAllPropertyValues);
    }
    /// <summary>
    /// This replaces the parameterless create, and it has to finish building Services before
    /// awaiting the base.
    /// </summary>
    protected override async Task PerformCreate()
    {
      //Add Child Collections First before any DB activity
      Services = await DataPortal.CreateChildAsync<ServiceInformationEditCollection>();

      //Create occurs before LoadSkippedProperties so you can setup child collections here
      await base.PerformCreate();
    }

    protected override async Task LoadSkippedProperties(Dictionary<string, object> skipped)
    {
      // Fetches the services by this object's Id through its DalFactoryType, so Id must already be
      // loaded when this runs. ValidResult is used as returned.
      var result = await ServiceInformationEditCollection.FetchAsync(Id, DalFactoryType);
      // LoadProperty stores the fetched list without running rules, unlike the private setter,
      // which uses SetProperty.
      LoadProperty(ServicesProperty, result.ValidResult);
      // Services is removed from skipped because it is loaded here, so only the remaining entries
      // reach the base call.
      skipped.Remove(ServicesProperty.Name);

      await base.LoadSkippedProperties(skipped);
    }
  }
}
