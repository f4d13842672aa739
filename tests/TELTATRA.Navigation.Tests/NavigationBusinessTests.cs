using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Navigation.Business.Commands;
using TELTATRA.Navigation.Business.Info;
using TELTATRA.Navigation.Strings.Resources;
using Xunit;

namespace TELTATRA.Navigation.Tests
{
    public class NavigationBusinessTests
    {
        [Fact]
        public async Task TheCustomerCareCodeIsCheckedOnlyWhenASerialNumberExists()
        {
            TestServices.Use();
            var info = (await InfoEdit.CreateAsync(Guid.Empty)).Result;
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

        [Fact]
        public async Task FindingGuiHostsWithNoHostReachableEndsWithTheFailureReason()
        {
            TestServices.Use();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            await TestServices.EndpointCache.Refresh(new List<ModuleInformation>
            {
                new ModuleInformation
                {
                    Type = "Formats", ModuleNamespace = "TELTATRA.Formats", MachineName = "127.0.0.1", Port = closedPort,
                    Services = { typeof(IGuiHost).FullName }
                }
            }, DateTime.UtcNow);

            var command = await FindGuiHostsCommand.DoWork();

            Assert.False(command.Result);
            Assert.Empty(command.Locations);
            Assert.StartsWith(NavigationStringResources.Error_One_Or_More, command.Reason);
            Assert.True(command.Reason.Length > NavigationStringResources.Error_One_Or_More.Length);
        }
    }
}
