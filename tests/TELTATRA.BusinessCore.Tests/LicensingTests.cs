using System;
using System.Collections.ObjectModel;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.BusinessCore.Licensing.LicenseInfoProvider;
using TELTATRA.ContractsCore.Enumerations;
using Xunit;

namespace TELTATRA.BusinessCore.Tests
{
    public class SubscriptionLicenseHelperTests
    {
        [Theory]
        [InlineData(false, 5, "", SystemMessageType.Normal)]
        [InlineData(true, 40, "", SystemMessageType.Normal)]
        [InlineData(true, 10, "Your subscription expires in 10 days.", SystemMessageType.Information)]
        [InlineData(true, -4, "Your subscription has expired. The grace period ends in 10 days.", SystemMessageType.Warning)]
        [InlineData(true, -20, "Your subscription has expired and its grace period has ended.", SystemMessageType.Warning)]
        public void MessageAndTypeFollowTheRemainingSubscriptionTime(bool isSubscription, int days, string message, SystemMessageType type)
        {
            var remaining = TimeSpan.FromDays(days);

            Assert.Equal(message, SubscriptionLicenseHelper.GetSubscriptionViolationMessages(isSubscription, remaining));
            Assert.Equal(type, SubscriptionLicenseHelper.GetLicenseMessageType(isSubscription, remaining));
        }
    }

    public class LicenseProviderTests
    {
        [Fact]
        public void DongleProviderFindsNoLicenceWithoutADongle()
        {
            var provider = new LicenseInfoProviderFactory().CreateLicenseInfoProvider(LicenseType.TELTATRA, null);
            provider.ActivateDemoLicenses(911u, new Collection<uint> { 1u });

            Assert.IsType<Win911LicenseInfoProvider>(provider);
            Assert.False(provider.IsProductCodeLicensed(911u));
            Assert.False(provider.ModuleHasFeature(911u, 1u));
            Assert.Equal(0u, provider.GetFeatureMapValue(911u, 0, 8));
            Assert.False(provider.GetDemoTime(911u, out var demoEnd));
            Assert.Equal(DateTime.MinValue, demoEnd);
            Assert.False(provider.TryGetSubscriptionExpirationDateTime(911u, out _));
        }

        [Fact]
        public void OemProviderRefusesAnUnknownOemAndOneWhoseLibraryIsMissing()
        {
            var unknown = new LicenseInfoProviderFactory().CreateLicenseInfoProvider(LicenseType.OEM, "Nobody");
            var ge = new LicenseInfoProviderFactory().CreateLicenseInfoProvider(LicenseType.OEM, "GE_Licensed");

            Assert.Equal(OemLicenseType.None, unknown.GetCurrentOemLicenseType());
            Assert.False(unknown.IsProductCodeLicensed(1u));
            Assert.False(unknown.CanAckAlarms(ProductTierType.Standard));
            Assert.Equal(OemLicenseType.Standard, ge.GetCurrentOemLicenseType());
            Assert.False(ge.IsProductCodeLicensed(1u));
            Assert.False(ge.CanRequestAlarms(ProductTierType.Standard));
        }

        [Fact]
        public void UnknownLicenceTypeIsRefused()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => new LicenseInfoProviderFactory().CreateLicenseInfoProvider(LicenseType.None, null));
        }
    }
}
