/*
 * Checks how LaunchInfoProvider.SetUpLaunchCondition picks the Navigation server from command-line
 * switches, falling back to the NavigationMachineName and NavigationPort settings and then to this
 * machine and port 4020. The provider keeps its result in static members, so each call overwrites
 * the last, and the class shares the "LaunchEndpoint" collection with the other tests that set it,
 * which keeps them from running at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Extensions.Configuration;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Security;
using TELTATRA.Navigation.UI.WPF;
using Xunit;

namespace TELTATRA.Navigation.Tests
{
    [Collection("LaunchEndpoint")]
    public class LaunchInfoProviderTests
    {
        /// <summary>
        /// Builds AppSettings from in-memory values only, with null as its second argument.
        /// </summary>
        internal static AppSettings Settings(Dictionary<string, string> values)
        {
            // the installer creates the certificate folder that the launch endpoint's CertificateManager watches
            Directory.CreateDirectory(CertificateManager.CertificatePath);
            return new AppSettings(new ConfigurationBuilder().AddInMemoryCollection(values).Build(), null);
        }

        [Fact]
        public void SwitchesFromTheLaunchUtilityChooseTheNavigationServer()
        {
            var settings = Settings(new Dictionary<string, string> { ["NavigationMachineName"] = "navhost", ["NavigationPort"] = "4123" });

            // The first argument is the program name; -m sets the machine, -p the port, -s secures
            // the endpoint and -n the name.
            LaunchInfoProvider.SetUpLaunchCondition(new[] { "shell.exe", "-m", "127.0.0.1", "-p", "4321", "-s", "-n", "Plant" }, settings);
            Assert.True(LaunchInfoProvider.IsLaunchedFromUtility);
            Assert.Equal("127.0.0.1", LaunchInfoProvider.LaunchEndpoint.Information.MachineName);
            Assert.Equal(4321, LaunchInfoProvider.LaunchEndpoint.Information.Port);
            Assert.True(LaunchInfoProvider.LaunchEndpoint.IsSecured);
            Assert.Equal("Plant", LaunchInfoProvider.Name);

            // -m without -p and -n: the port comes from the settings, the name is the machine
            LaunchInfoProvider.SetUpLaunchCondition(new[] { "shell.exe", "-m", "localhost" }, settings);
            Assert.Equal("localhost", LaunchInfoProvider.LaunchEndpoint.Information.MachineName);
            Assert.Equal(4123, LaunchInfoProvider.LaunchEndpoint.Information.Port);
            Assert.False(LaunchInfoProvider.LaunchEndpoint.IsSecured);
            Assert.Equal("localhost", LaunchInfoProvider.Name);

            // switches are read in any case, and a repeated one takes its last value
            LaunchInfoProvider.SetUpLaunchCondition(new[] { "shell.exe", "-M", "localhost", "-M", "127.0.0.1", "-P", "4321" }, settings);
            Assert.Equal("127.0.0.1", LaunchInfoProvider.LaunchEndpoint.Information.MachineName);
            Assert.Equal(4321, LaunchInfoProvider.LaunchEndpoint.Information.Port);
        }

        [Fact]
        public void WithoutSwitchesTheSettingsAndThenTheDefaultsAreUsed()
        {
            // With no switches IsLaunchedFromUtility is false and both values come from the
            // settings.
            LaunchInfoProvider.SetUpLaunchCondition(new[] { "shell.exe" }, Settings(new Dictionary<string, string> { ["NavigationMachineName"] = "navhost", ["NavigationPort"] = "4123" }));
            Assert.False(LaunchInfoProvider.IsLaunchedFromUtility);
            Assert.Equal("navhost", LaunchInfoProvider.LaunchEndpoint.Information.MachineName);
            Assert.Equal(4123, LaunchInfoProvider.LaunchEndpoint.Information.Port);

            // Empty settings fall back to this machine's name and port 4020.
            LaunchInfoProvider.SetUpLaunchCondition(new[] { "shell.exe" }, Settings(new Dictionary<string, string>()));
            Assert.Equal(Environment.MachineName, LaunchInfoProvider.LaunchEndpoint.Information.MachineName);
            Assert.Equal(4020, LaunchInfoProvider.LaunchEndpoint.Information.Port);
        }
    }
}
