using System.Collections.ObjectModel;
using CodeMeter;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.BusinessCore.Licensing.LicenseInfoProvider
{
  public class Win911LicenseInfoProvider : ILicenseInfoProvider
  {
    private readonly Api _cmApi = new Api();
    private static readonly byte[] EmptyArray16 = new byte[16];

    public void ActivateDemoLicenses(uint productCode, Collection<uint> additionalCodes)
    {
      ActivateLicense(0u);

      // License demo for this product
      ActivateLicense(productCode);

      // License demo for other modules required for base functionality
      foreach (var additionalCode in additionalCodes)
      {
        ActivateLicense(additionalCode);
      }
    }

    public bool GetDemoTime(uint productCode, out DateTime demoExpirationTime)
    {
      // Must call DisposeEntry in here
      var licenseEntry = GetProductEntry(productCode);
      var entryInfo = _cmApi.CmGetInfo(licenseEntry, CmGetInfoOption.BoxEntry2) as CmBoxEntry2;
      var isValid = entryInfo != null && entryInfo.UsagePeriodLifeTime != 0u;

      if (isValid)
      {
        // The time zone is "unspecified" and the secconds do not have a decimal factor, so I am
        // setting the results to UTC directly with the Seconds as an int.
        // Starting at the stored value add the usage period life time seconds to return a proper timestamp.
        var convertedTime = CmTimeToDateTime(entryInfo.UsagePeriodStartTime, DateTimeKind.Utc);
        demoExpirationTime = convertedTime.Add(TimeSpan.FromSeconds(entryInfo.UsagePeriodLifeTime));
      }
      else
      {
        demoExpirationTime = DateTime.MinValue;
      }

      DisposeEntry(licenseEntry);

      return isValid;
    }

    public bool TryGetSubscriptionExpirationDateTime(uint productCode, out DateTime subscriptionExpirationDateTime)
    {
      // Must call DisposeEntry in here
      var licenseEntry = GetProductEntry(productCode);
      var subscriptionExpInfo = _cmApi.CmGetInfo(licenseEntry, CmGetInfoOption.BoxEntry2) as CmBoxEntry2;

      if (subscriptionExpInfo == null)
      {
        subscriptionExpirationDateTime = DateTime.MinValue;
        return false;
      }
      else
      {
        // The time zone is "unspecified" and the secconds do not have a decimal factor, so I am
        // setting the results to UTC directly with the Seconds as an int
        subscriptionExpirationDateTime = CmTimeToDateTime(subscriptionExpInfo.ExpirationTime, DateTimeKind.Utc);
      }

      DisposeEntry(licenseEntry);

      return true;
    }

    public bool CanAckAlarms(ProductTierType productTierType)
    {
      return productTierType == ProductTierType.Standard || productTierType == ProductTierType.Expert;
    }

    public bool CanRequestAlarms(ProductTierType productTierType)
    {
      return productTierType == ProductTierType.Standard || productTierType == ProductTierType.Expert;
    }

    public bool CanRequestReports(ProductTierType productTierType)
    {
      return productTierType == ProductTierType.Standard || productTierType == ProductTierType.Expert;
    }

    public OemLicenseType GetCurrentOemLicenseType()
    {
      return OemLicenseType.None;
    }

    public bool IsProductCodeLicensed(uint productCode)
    {
      // Must call DisposeEntry in here
      var licenseEntry = GetProductEntry(productCode);
      var isValid = licenseEntry != null;
      DisposeEntry(licenseEntry);
      
      return isValid;
    }

    public uint GetFeatureMapValue(uint productCode, int startIndex, int offset)
    {
      // Must call DisposeEntry in here
      var licenseEntry = GetProductEntry(productCode);
      var featureMap = GetFeatureMap(licenseEntry);
      DisposeEntry(licenseEntry);

      return featureMap;
    }

    public bool ModuleHasFeature(uint productCode, uint featureCode)
    {
      // Must call DisposeEntry in here
      var licenseEntry = GetProductEntry(productCode);
      var result = ((GetFeatureMap(licenseEntry) & featureCode) != 0);
      DisposeEntry(licenseEntry);

      return result;
    }

    private void ActivateLicense(uint productCode)
    {
      try
      {
        var baseCrypt = new CmBaseCrypt2();
        baseCrypt.Ctrl |= default(CmBaseCrypt.Option);
        baseCrypt.EncryptionCodeOptions |= 0x00000000u;

        var crypt = new CmCrypt2
        {
          BaseCrypt = baseCrypt,
          InitKey = (byte[])EmptyArray16.Clone(),
          DirectAesKey = (byte[])EmptyArray16.Clone()
        };

        var output = (byte[])EmptyArray16.Clone();

        var licenseEntry = GetProductEntry(productCode);

        if (licenseEntry != null)
        {
          _cmApi.CmCrypt2(licenseEntry, CmCryptOption.DirectEnc, crypt, output);
        }

        DisposeEntry(licenseEntry);
      }
      catch (Exception ex)
      {
        Logger.LogException(ex, 0, 901);
      }
    }

    private HCMSysEntry GetProductEntry(uint productCode)
    {
      var access = new CmAccess2
      {
        ProductCode = productCode, 
        // Firm code is assigned by Wibu.
        FirmCode = Win911FirmCode
      };

      access.Ctrl |= CmAccess.Option.UserLimit;  //256

      if (productCode == PopUpProductCode)
      {
        access.Ctrl |= CmAccess.Option.Force;           //0x00010000u
      }

      return _cmApi.CmAccess2(CmAccessOption.LocalLan, access);
    }

    private uint GetFeatureMap(HCMSysEntry licenseEntry)
    {
      var retValue = 0u;

      if (licenseEntry != null)
      {
        try
        {
          var entryInfo = _cmApi.CmGetInfo(licenseEntry, CmGetInfoOption.BoxEntry2) as CmBoxEntry2;

          if (entryInfo != null)
          {
            retValue = entryInfo.FeatureMap;
          }
        }
        catch (Exception ex)
        {
          Logger.LogException(ex, 0, 901);
        }
      }

      return retValue;
    }

    private static DateTime CmTimeToDateTime(CmTime time, DateTimeKind kind = DateTimeKind.Local)
    {
      var dateTime = new DateTime((int)time.Year, (int)time.Month, (int)time.Day, (int)time.Hours, (int)time.Minutes, (int)time.Seconds, kind);

      return dateTime;
    }

    protected void DisposeEntry(HCMSysEntry module)
    {
      if (module != null)
      {
        _cmApi.CmRelease(module);
      }
    }

    #region Constants

    private const uint Win911FirmCode = 6001515u;
    private const uint PopUpProductCode = 911u;

    #endregion

  }
}
