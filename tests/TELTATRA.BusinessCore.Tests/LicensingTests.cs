/*
 * Tests how SubscriptionLicenseHelper turns remaining subscription time into a message and message
 * type. It also tests how the licence info provider factory and a LicenseBase subclass behave for
 * OEM licensing. OemLicense is a minimal LicenseBase whose settings hold only the LicenseSource
 * key, so the base class's licence decisions can be checked without other configuration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.BusinessCore.Licensing.LicenseInfoProvider;
using TELTATRA.ContractsCore.Enumerations;
using Xunit;

namespace TELTATRA.BusinessCore.Tests
{
    public class SubscriptionLicenseHelperTests
    {
        /// <summary>
        /// No subscription gives no message, and 40 days left gives none either. 10 days left gives
        /// an information notice. At 4 days past expiry there are 10 grace days left, which implies
        /// a 14-day grace period, so 20 days past expiry reports the grace period as ended; both
        /// cases are warnings.
        /// </summary>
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
        private sealed class OemLicense : LicenseBase
        {
            /// <summary>
            /// Besides the logger and provider factory, the base class gets only the name "Test"
            /// and the single LicenseSource setting.
            /// </summary>
            public OemLicense(string licenseSource)
                : base("Test", new AppSettings(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["LicenseSource"] = licenseSource }).Build(), null),
                    new RuntimeLogger(), new LicenseInfoProviderFactory())
            {
            }

            /// <summary>
            /// IsLicensed asks the base class whether the resolved ModuleProductCode is licensed.
            /// </summary>
            public override bool IsLicensed => IsProductCodeLicensed(ModuleProductCode);
            /// <summary>
            /// The two codes differ so the test can see which one ModuleProductCode resolves to.
            /// </summary>
            protected override uint GeModuleProductCode => 17;
            protected override uint WwModuleProductCode => 18;
            public override Collection<uint> ModuleAdditionalCodes => new Collection<uint>();
            protected override string DalFactoryType => string.Empty;
            public override Task LoadLocalLicenseMessages() => Task.CompletedTask;
        }

        [Fact]
        public void OemProviderRefusesAnUnknownOemAndOneWhoseLibraryIsMissing()
        {
            // An OEM name the factory does not know is expected to yield a provider that grants
            // nothing: no OEM type, no product code and no alarm acknowledgement.
            var unknown = new LicenseInfoProviderFactory().CreateLicenseInfoProvider(LicenseType.OEM, "Nobody");
            using var ge = new OemLicense("GE_Licensed");

            Assert.Equal(OemLicenseType.None, unknown.GetCurrentOemLicenseType());
            Assert.False(unknown.IsProductCodeLicensed(1u));
            Assert.False(unknown.CanAckAlarms(ProductTierType.Standard));
            // The licence source in settings is expected to select this licence type, so
            // ModuleProductCode comes from GeModuleProductCode (17). IsLicensed and both request
            // flags are still expected to be false.
            Assert.True(ge.IsGELicenseType);
            Assert.Equal(17u, ge.ModuleProductCode);
            Assert.False(ge.IsLicensed);
            Assert.False(ge.CanRequestAlarms);
            Assert.False(ge.CanRequestReports);
        }

        [Fact]
        public void UnknownLicenceTypeIsRefused()
        {
            // LicenseType.None has no provider, so the factory throws ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new LicenseInfoProviderFactory().CreateLicenseInfoProvider(LicenseType.None, null));
        }
    }
}
