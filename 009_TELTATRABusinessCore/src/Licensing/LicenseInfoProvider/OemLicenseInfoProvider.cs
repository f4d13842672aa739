/*
 * Answers license queries for OEM installs. The constructor turns the type string into an
 * OemLicenseType once. Most queries return false or 0 when that type is None, and CanAckAlarms
 * also checks it. Queries that read values go through GetBoolValue or GetIntValue, which create a
 * fresh license stub from the factory for each read and dispose it afterwards. The demo and
 * subscription members do nothing: they report no date and return false.
 */
using System.Collections.ObjectModel;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.Licensing.OEM.OemLicense;

namespace TELTATRA.BusinessCore.Licensing.LicenseInfoProvider
{
  public class OemLicenseInfoProvider : ILicenseInfoProvider
  {
    private string _oemType;
    private OemLicenseType _oemLicenseType;
    private OemLicenseFactory _oemLicenseFactory = new OemLicenseFactory();

    /// <summary>
    /// oemType must not be null, because SetOemLicenseType calls Equals on it and would throw from
    /// the constructor.
    /// </summary>
    public OemLicenseInfoProvider(string oemType)
    {
      _oemType = oemType;
      SetOemLicenseType();
    }

    public OemLicenseType GetCurrentOemLicenseType()
    {
      return _oemLicenseType;
    }

    public void ActivateDemoLicenses(uint productCode, Collection<uint> additionalCodes)
    {
    }

    public bool GetDemoTime(uint productCode, out DateTime origDateTime)
    {
      origDateTime = DateTime.MinValue;
      return false;
    }

    public bool TryGetSubscriptionExpirationDateTime(uint productCode, out DateTime subscriptionExpirationDateTime)
    {
      subscriptionExpirationDateTime = DateTime.MinValue;
      return false;
    }

    /// <summary>
    /// Depends only on the license type, never on the tier or the stub, so any recognized OEM type
    /// may acknowledge alarms.
    /// </summary>
    public bool CanAckAlarms(ProductTierType productTierType)
    {
      if (_oemLicenseType != OemLicenseType.None)
      {
        return true;
      }

      return false;
    }

    public bool CanRequestAlarms(ProductTierType productTierType)
    {
      if (_oemLicenseType == OemLicenseType.None)
      {
        return false;
      }

      // Reads the stub's boolean at fixed index 7; productTierType is not consulted.
      return this.GetBoolValue(7);
    }

    public bool CanRequestReports(ProductTierType productTierType)
    {
      if (_oemLicenseType == OemLicenseType.None)
      {
        return false;
      }

      return this.GetBoolValue(6);
    }

    public bool IsProductCodeLicensed(uint productCode)
    {
      if (_oemLicenseType == OemLicenseType.None)
      {
        return false;
      }

      // A productCode above int.MaxValue makes Convert.ToInt32 throw an OverflowException. This
      // happens outside GetBoolValue's try, so the exception reaches the caller.
      return this.GetBoolValue(Convert.ToInt32(productCode));
    }

    public uint GetFeatureMapValue(uint productCode, int startIndex, int offset)
    {
      if (_oemLicenseType == OemLicenseType.None)
      {
        return 0;
      }

      // productCode is ignored. A negative int from the stub makes Convert.ToUInt32 throw here,
      // outside the try.
      return Convert.ToUInt32(this.GetIntValue(startIndex, offset));
    }

    public bool ModuleHasFeature(uint productCode, uint featureCode)
    {
      if (_oemLicenseType == OemLicenseType.None)
      {
        return false;
      }

      // featureCode is used directly as the stub index, and productCode is not used.
      return this.GetBoolValue(Convert.ToInt32(featureCode));
    }

    /// <summary>
    /// The using block disposes the stub even on return. Any exception from creating the stub,
    /// reading from it or logging is logged and becomes false, so a failing stub reads as
    /// unlicensed.
    /// </summary>
    private bool GetBoolValue(int productCode)
    {
      try
      {
        using (var oemLicense = _oemLicenseFactory.CreateLicenseStub(_oemType))
        {
          var value = oemLicense.GetBool(productCode);
          Logger.Log(LogType.Debug, 0, 901, $"Product Code ({productCode}) Value = {value}");
          return value;
        }
      }
      catch (Exception ex)
      {
        Logger.LogException(ex, 0, 901);
        return false;
      }
    }

    private int GetIntValue(int startIndex, int offSetValue)
    {
      try
      {
        using (var oemLicense = _oemLicenseFactory.CreateLicenseStub(_oemType))
        {
          var value = oemLicense.GetInt(startIndex, offSetValue);
          Logger.Log(LogType.Debug, 0, 901, $"Int value for index ({startIndex}) with offset ({offSetValue}) Value = {value}");
          return value;
        }
      }
      catch (Exception ex)
      {
        Logger.LogException(ex, 0, 901);
        return 0;
      }
    }

    /// <summary>
    /// The match ignores case, so "ww_licensed" yields Expert. Any other string yields None, which
    /// makes every guarded query return false or 0.
    /// </summary>
    private void SetOemLicenseType()
    {
      if (_oemType.Equals("GE_Licensed", StringComparison.InvariantCultureIgnoreCase))
      {
        _oemLicenseType = OemLicenseType.Standard;
      }
      else if (_oemType.Equals("WW_Licensed", StringComparison.InvariantCultureIgnoreCase))
      {
        _oemLicenseType = OemLicenseType.Expert;
      }
      else
      {
        _oemLicenseType = OemLicenseType.None;
      }
    }
  }
}
