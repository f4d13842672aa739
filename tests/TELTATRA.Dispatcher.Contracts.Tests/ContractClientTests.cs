/*
 * Checks the Dispatcher's gRPC contracts through protobuf-net.Grpc without a server: a client
 * proxy must be creatable for each interface marked as a service contract, on a channel that
 * reaches nothing, and the Subscribe overloads of IActiveNotificationEventObserver must bind to
 * distinct operation names.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.ServiceModel;
using Grpc.Core;
using Grpc.Net.Client;
using ProtoBuf.Grpc.Client;
using ProtoBuf.Grpc.Configuration;
using TELTATRA.Dispatcher.Contracts.ActiveNotificationEventObserver;
using TELTATRA.Dispatcher.Contracts.DispatcherConfiguration;
using Xunit;

namespace TELTATRA.Dispatcher.Contracts.Tests
{
    public class ContractClientTests
    {
        // A plain http channel to a port on this machine where nothing listens: only client proxies are made on it.
        private static GrpcChannel ChannelToUnusedPort()
        {
            // Port 0 lets the system pick a free port, and stopping the listener leaves nothing on
            // it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return GrpcChannel.ForAddress($"http://127.0.0.1:{port}", new GrpcChannelOptions { HttpHandler = new HttpClientHandler() });
        }

        [Fact]
        public void A_client_proxy_is_made_for_every_contract()
        {
            using var channel = ChannelToUnusedPort();
            var invoker = channel.CreateCallInvoker();
            // The single generic factory overload whose first parameter is a CallInvoker.
            var create = typeof(GrpcClientFactory).GetMethods()
                .Single(m => m.IsGenericMethodDefinition && m.GetParameters()[0].ParameterType == typeof(CallInvoker));
            var contracts = typeof(ILogConfiguration).Assembly.GetTypes()
                .Where(t => t.IsInterface && t.IsDefined(typeof(ServiceContractAttribute), false)).ToList();

            // Fails if a contract is added or removed without this count changing.
            Assert.Equal(10, contracts.Count);
            foreach (var contract in contracts)
                Assert.IsAssignableFrom(contract, create.MakeGenericMethod(contract).Invoke(null, new object[] { invoker, null }));
        }

        [Fact]
        public void The_Subscribe_overloads_have_routes_of_their_own()
        {
            var names = typeof(IActiveNotificationEventObserver).GetMethods()
                .Select(m => ServiceBinder.Default.IsOperationContract(m, out var name) ? name : null).ToList();

            // Methods without an operation contract map to null and are not counted; three
            // distinct names mean no two overloads share a route.
            Assert.Equal(3, names.Distinct().Count(n => n != null));
        }
    }
}
