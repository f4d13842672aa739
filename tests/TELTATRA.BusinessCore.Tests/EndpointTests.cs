/*
 * Checks that an HttpEndpoint built from module information and an empty configuration yields a
 * gRPC call invoker, and that protobuf-net's CreateGrpcService can make INavigationMapService and
 * IGuiHost clients on it.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using ProtoBuf.Grpc.Client;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Extensions;
using Xunit;

namespace TELTATRA.BusinessCore.Tests
{
    public class EndpointTests
    {
        [Fact]
        public async Task ClientsOfTheContractsCarryingSystemVersionAreMadeOnAnEndpointsInvoker()
        {
            var information = new ModuleInformation { Type = "Navigation", MachineName = "localhost", Port = 5000 };
            var settings = new AppSettings(new ConfigurationBuilder().Build(), null);
            // The endpoint is disposable, so the using declaration releases it when the test ends.
            using var endpoint = new HttpEndpoint(information, new AsyncLockFactory(), settings, null, new RuntimeLogger(), null, false);

            var invoker = await endpoint.GetCallInvoker();

            // invoker.Error is passed as the assertion message so a failed result shows its
            // reason.
            Assert.True(invoker.Succeeded, invoker.Error);
            Assert.NotNull(invoker.Result.CreateGrpcService<INavigationMapService>());
            Assert.NotNull(invoker.Result.CreateGrpcService<IGuiHost>());
        }
    }
}
