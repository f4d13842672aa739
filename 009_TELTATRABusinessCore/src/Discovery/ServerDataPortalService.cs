/*
 * Hosts TDataPortal as a gRPC service: RegisterService maps it onto the endpoint routes, and
 * RegisterInterceptor attaches an interceptor type to it.
 */
namespace TELTATRA.BusinessCore.Discovery
{
    using Grpc.AspNetCore.Server;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Routing;
    using Microsoft.Extensions.DependencyInjection;
    using TELTATRA.BusinessCore.Interfaces;

    public class ServerDataPortalService<TDataPortal> : IServerDataPortalService where TDataPortal : class
    {
        public void RegisterService(IEndpointRouteBuilder builder)
        {
            builder.MapGrpcService<TDataPortal>();
        }

        public void RegisterInterceptor<TInterceptor>(IGrpcServerBuilder grpcServiceBuilder)
            where TInterceptor : Grpc.Core.Interceptors.Interceptor
        {
            // The interceptor is added to TDataPortal's own service options, so other gRPC
            // services on the same server do not get it.
            grpcServiceBuilder.AddServiceOptions<TDataPortal>(grpcOptions => { grpcOptions.Interceptors.Add<TInterceptor>(); });
        }
    }
}
