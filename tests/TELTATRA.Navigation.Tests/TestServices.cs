using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Factories;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.Security;
using TELTATRA.Extensions;
using TELTATRA.Navigation.Business;
using TELTATRA.Navigation.Business.Licensing;

namespace TELTATRA.Navigation.Tests
{
    /// <summary>
    /// The services the Navigation business objects resolve, as a module host registers them (no server behind them)
    /// </summary>
    internal static class TestServices
    {
        public static readonly ServiceEndpointCache EndpointCache;

        static TestServices()
        {
            // the installer creates the certificate folder that CertificateManager watches
            Directory.CreateDirectory(CertificateManager.CertificatePath);
            var logger = new RuntimeLogger();
            var lockFactory = new AsyncLockFactory();
            var settings = new AppSettings(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>()).Build(), logger);
            var certificates = new CertificateManager(lockFactory, new CryptoHelper(), logger);
            EndpointCache = new ServiceEndpointCache(lockFactory, new EndpointFactory(lockFactory, settings, certificates, logger, null), settings, logger);

            ModuleSettings.ServiceProvider = new ServiceCollection()
                .AddSingleton<ILogger>(logger)
                .AddSingleton<IAppSettings>(settings)
                .AddSingleton<ILicense>(new License(ModuleInfo.ModuleFriendlyName, settings, logger))
                .AddSingleton<IServiceEndpointCache>(EndpointCache)
                .AddSingleton<IInvoker<IGuiHost>>(new Invoker<IGuiHost>(EndpointCache, null, logger))
                .BuildServiceProvider();
        }

        public static void Use()
        {
        }
    }
}
