using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Csla;
using TELTATRA.Navigation.Business.Commands;
using TELTATRA.Navigation.Business.Info;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.Navigation.UI.WPF;
using Xunit;

namespace TELTATRA.Navigation.Tests
{
    /// <summary>
    /// The shell's business objects as the shell runs them: its App.config (linked into this test assembly's config)
    /// names DataPortalProxy as the data portal proxy, so their server-side operations go to the Navigation server
    /// </summary>
    [Collection("LaunchEndpoint")]
    public class NavigationBusinessTests
    {
        /// <summary>The launch endpoint the shell starts with, on a local port where no Navigation server listens</summary>
        private static void LaunchWithoutServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            LaunchInfoProvider.SetUpLaunchCondition(new[] { "shell.exe", "-m", "127.0.0.1", "-p", closedPort.ToString() },
                LaunchInfoProviderTests.Settings(new Dictionary<string, string>()));
        }

        [Fact]
        public async Task StartUpSendsTheGuiHostSearchThroughTheDataPortalProxy()
        {
            LaunchWithoutServer();

            // the command is created here ([RunLocal]) and executed by the server, reached through the proxy
            var error = await Assert.ThrowsAsync<DataPortalException>(FindGuiHostsCommand.DoWork);
            Assert.Contains(typeof(DataPortalProxy).FullName, error.InnerException.StackTrace);
        }

        [Fact]
        public async Task TheInfoScreenCreatesItsObjectOnTheServer()
        {
            LaunchWithoutServer();

            // the create reads the server's licence, so it is not run here
            var result = await InfoEdit.CreateAsync(Guid.Empty);
            Assert.False(result.Succeeded);
            Assert.Contains(typeof(DataPortalProxy).FullName, result.Error);
        }

        [Fact]
        public async Task TheCustomerCareCodeIsCheckedOnlyWhenASerialNumberExists()
        {
            var info = (await InfoEdit.CreateAsync()).Result;
            Func<string> error = () => info.BrokenRulesCollection.FirstOrDefault(r => r.Property == nameof(InfoEdit.CustomerCareCode))?.Description;

            info.HasSerialNumber = true;
            info.CustomerCareCode = "1234567";
            Assert.NotNull(NavigationStringResources.Error_CustomerCareCodeMinimumLength);
            Assert.Equal(NavigationStringResources.Error_CustomerCareCodeMinimumLength, error());
            info.CustomerCareCode = new string('7', 101);
            Assert.Equal(NavigationStringResources.Error_CustomerCareCodeMaximumLength, error());
            info.CustomerCareCode = "12345678";
            Assert.Null(error());
            info.CustomerCareCode = string.Empty;
            Assert.Null(error());

            info.HasSerialNumber = false;
            info.CustomerCareCode = "123";
            Assert.Null(error());
        }
    }
}
