/*
 * These tests build the smallest concrete license stack: a LicenseBase subclass with an empty
 * configuration, a view that returns it, and a LicenseInfoBase over that view. They then wait for
 * the info object to report that loading finished. On a machine where the product code is not
 * licensed, loading still completes, IsLicensed stays false, and the license type is still
 * reported as Win911.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.BusinessCore.Licensing.LicenseInfoProvider;
using TELTATRA.PresentationCore.Licensing;
using Xunit;

namespace TELTATRA.PresentationCore.Tests
{
    public class LicenseInfoBaseTests
    {
        private sealed class TestLicense : LicenseBase
        {
            public TestLicense()
                : base("Test", new AppSettings(new ConfigurationBuilder().Build(), null), new RuntimeLogger(), new LicenseInfoProviderFactory())
            {
            }

            /// <summary>
            /// Being licensed takes both a product tier other than None and a licensed module
            /// product code, so either check failing gives false.
            /// </summary>
            public override bool IsLicensed => ProductTierType != ProductTierType.None && IsProductCodeLicensed(ModuleProductCode);
            protected override uint GeModuleProductCode => 17;
            protected override uint WwModuleProductCode => 17;
            public override Collection<uint> ModuleAdditionalCodes => new Collection<uint>();
            protected override string DalFactoryType => string.Empty;
            public override Task LoadLocalLicenseMessages() => Task.CompletedTask;
        }

        [Serializable]
        public class TestLicenseView : LicenseViewBase<TestLicenseView>
        {
            /// <summary>
            /// The view's only job is to supply the test license whenever the info object asks for
            /// one.
            /// </summary>
            protected override LicenseBase GetLicenseObject() => new TestLicense();
        }

        private sealed class TestLicenseInfo : LicenseInfoBase<TestLicenseView>
        {
        }

        [Fact]
        public void LicenseIsLoadedAndRefusedWithoutADongle()
        {
            using (var loaded = new ManualResetEventSlim())
            using (var info = new TestLicenseInfo())
            {
                // No load call follows, so loading has to start on its own once the info object
                // exists. The handler only signals the event.
                info.LicenseLoaded += (sender, args) => loaded.Set();

                // Waiting at most 30 seconds turns a load that never finishes into a failed assert
                // instead of a hung run.
                Assert.True(loaded.Wait(TimeSpan.FromSeconds(30)));
                Assert.True(info.IsLoaded);
                Assert.False(info.IsLicensed);
                Assert.True(info.IsWin911LicenseType);
            }
        }
    }
}
