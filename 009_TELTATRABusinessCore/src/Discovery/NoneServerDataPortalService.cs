/*
 * Implements IServerDataPortalService with methods that do nothing, for hosts that expose no data
 * portal gRPC service.
 */
namespace TELTATRA.BusinessCore.Discovery
{
    using Microsoft.AspNetCore.Routing;
    using TELTATRA.BusinessCore.Interfaces;

    public class NoneServerDataPortalService : IServerDataPortalService
    {
        public void RegisterService(IEndpointRouteBuilder builder) { }

        public void RegisterInterceptor<T>(Grpc.AspNetCore.Server.IGrpcServerBuilder grpcServiceBuilder)
            where T : Grpc.Core.Interceptors.Interceptor
        { }
    }
}
