using System;
using System.Collections.ObjectModel;
using TELTATRA.BusinessCore.Enumerations;

namespace TELTATRA.BusinessCore.Licensing.LicenseInfoProvider
{
    /// <summary>
    /// Reads licence data from a licence source: the dongle (Win911LicenseInfoProvider) or an OEM library (OemLicenseInfoProvider).
    /// </summary>
    public interface ILicenseInfoProvider
    {
        void ActivateDemoLicenses(uint productCode, Collection<uint> additionalCodes);
        bool GetDemoTime(uint productCode, out DateTime demoExpirationTime);
        bool TryGetSubscriptionExpirationDateTime(uint productCode, out DateTime subscriptionExpirationDateTime);
        bool CanAckAlarms(ProductTierType productTierType);
        bool CanRequestAlarms(ProductTierType productTierType);
        bool CanRequestReports(ProductTierType productTierType);
        OemLicenseType GetCurrentOemLicenseType();
        bool IsProductCodeLicensed(uint productCode);
        uint GetFeatureMapValue(uint productCode, int startIndex, int offset);
        bool ModuleHasFeature(uint productCode, uint featureCode);
    }

    /// <summary>
    /// Creates the licence provider for a licence type (LicenseInfoProviderFactory implements it).
    /// </summary>
    public interface ILicenseInfoProviderFactory
    {
        ILicenseInfoProvider CreateLicenseInfoProvider(LicenseType providerType, string oemType);
    }
}
