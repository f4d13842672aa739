/*
 * The Navigation module license, built on LicenseBase with a LicenseInfoProviderFactory and
 * initialized at the end of its constructor. It supplies the module product codes and reads the
 * serial number from the feature map under product code 1. For OEM licenses, being licensed needs
 * only the module product code; other licenses also need a product tier other than None. Instance
 * resolves the registered ILicense service and casts it to this type.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.BusinessCore.Licensing.LicenseInfoProvider;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace TELTATRA.Navigation.Business.Licensing
{
  public sealed class License : LicenseBase
  {
    public const int SERIAL_PRODUCT_CODE = 1;

    public static License Instance => (License)ModuleSettings.ServiceProvider.GetService(typeof(ILicense));

    public const int GE_MODULE_PRODUCT_CODE = 17;
    /// <summary>
    /// The GE and WW codes share the value 17, so both overrides below return the same code.
    /// </summary>
    public const int WW_MODULE_PRODUCT_CODE = 17;

    public uint SerialNumber
    {
      // The serial number is taken from the feature map entry of SERIAL_PRODUCT_CODE.
      get { return GetFeatureMapValue(SERIAL_PRODUCT_CODE, 0, 0); }
    }

    public License(string moduleFriendlyName, IAppSettings appSettings, ILogger logger)
      : base(moduleFriendlyName, appSettings, logger, new LicenseInfoProviderFactory())
    {
      // Initialize runs only after the base has received the friendly name, settings, logger and
      // provider factory.
      Initialize();
    }

    protected override uint GeModuleProductCode { get { return GE_MODULE_PRODUCT_CODE; } }
    protected override uint WwModuleProductCode { get { return WW_MODULE_PRODUCT_CODE; } }

    protected override string DalFactoryType
    {
      get { return ModuleInfo.DalFactoryType; }
    }

    public override bool IsLicensed
    {
      get
      {
        if (IsOemLicenseType)
        {
          return IsProductCodeLicensed(ModuleProductCode);
        }
        else
        {
          return ProductTierType != ProductTierType.None
              && IsProductCodeLicensed(ModuleProductCode);
        }
      }
    }

    #region Not Configurable

    public override Collection<uint> ModuleAdditionalCodes
    {
      get
      {
        // Only Win911-type licenses add the serial product code as an additional code; every other
        // type gets an empty collection. A new collection is built on each read.
        if (IsWin911LicenseType)
        {
          return new Collection<uint> { SERIAL_PRODUCT_CODE };
        }

        return new Collection<uint> { };
      }
    }

    /// <summary>
    /// The module has no local license messages, so this returns an already-completed task.
    /// </summary>
    public override Task LoadLocalLicenseMessages()
    {
      return Task.CompletedTask;
    }

    #endregion Not Configurable
  }
}
