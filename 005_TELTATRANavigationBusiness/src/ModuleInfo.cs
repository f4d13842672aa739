using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.Navigation.Strings.Resources;

namespace TELTATRA.Navigation.Business
{
  public static class ModuleInfo
  {
    public static string System { get { return ModuleInfoHelper.GetLogicalSystemName(); } }

    //  ------------------------------------------------------------------------------……………………
    /// <summary>
    ///   This module's type.  This string is compared to the module type when determining if
    ///     a ui component can be resolved.
    /// </summary>
    /// <example>
    ///   <code>
    /// if (moduleType != ModuleInfo.ModuleType) {
    ///   logger.Log(LogType.Error, "Cannot Resolve the " + moduleType + " module.");
    ///   throw new ArgumentException("Unable to Resolve module " + moduleType + ".");
    /// }
    ///   </code>
    /// </example>
    public static readonly string ModuleType = "Navigation";

    public static string PeerGroup { get { return ModuleInfoHelper.GetPeerGroupName(ModuleType); } }
    public static readonly ModuleGroupType ModuleGroupType = ModuleGroupType.Common;

    public static readonly string DalFactoryType = "TELTATRA.Navigation.DataAccess.EF.DalFactory,TELTATRA.Navigation.DataAccess.EF";
    public static readonly string ModuleFriendlyName = NavigationStringResources.ModuleInfo_ModuleFriendlyName_Navigation;


  }
}
