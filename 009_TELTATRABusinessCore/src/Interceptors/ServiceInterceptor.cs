/*
 * Lets a gRPC server reject every incoming call while a flag is set. Each of the four server
 * handler overrides (unary, client streaming, server streaming and duplex) calls InterceptRequest
 * before delegating to the base handler, which runs the continuation. BlockIncomingRequests and
 * BlockingReason are public and settable, and they are read on each call, so a change affects
 * every later call through this instance.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.Interceptors
{
  public class ServiceInterceptor : Interceptor
  {
    /// <summary>
    /// While true, each call fails before its handler runs; clearing it lets new calls through
    /// again.
    /// </summary>
    public bool BlockIncomingRequests { get; set; }
    /// <summary>
    /// Appended to both the log entry and the client-visible error detail.
    /// </summary>
    public string BlockingReason { get; set; } = string.Empty;

    private readonly ILogger _logger;

    public ServiceInterceptor(ILogger logger)
    {
      _logger = logger;
    }

    public override Task<TResponse> UnaryServerHandler<TRequest, TResponse>(
      TRequest request,
      ServerCallContext context,
      UnaryServerMethod<TRequest, TResponse> continuation)
    {
      InterceptRequest(context);
      return base.UnaryServerHandler(request, context, continuation);
    }

    public override Task<TResponse> ClientStreamingServerHandler<TRequest, TResponse>(
      IAsyncStreamReader<TRequest> requestStream,
      ServerCallContext context,
      ClientStreamingServerMethod<TRequest, TResponse> continuation)
    {
      InterceptRequest(context);
      return base.ClientStreamingServerHandler(requestStream, context, continuation);
    }

    public override Task ServerStreamingServerHandler<TRequest, TResponse>(
      TRequest request,
      IServerStreamWriter<TResponse> responseStream,
      ServerCallContext context,
      ServerStreamingServerMethod<TRequest, TResponse> continuation)
    {
      InterceptRequest(context);
      return base.ServerStreamingServerHandler(request, responseStream, context, continuation);
    }

    public override Task DuplexStreamingServerHandler<TRequest, TResponse>(
      IAsyncStreamReader<TRequest> requestStream,
      IServerStreamWriter<TResponse> responseStream,
      ServerCallContext context,
      DuplexStreamingServerMethod<TRequest, TResponse> continuation)
    {
      InterceptRequest(context);
      return base.DuplexStreamingServerHandler(requestStream, responseStream, context, continuation);
    }

    /// <summary>
    /// Throwing here stops the base handler, so the continuation never runs. The client receives
    /// StatusCode.Internal with a detail such as "Blocking /pkg.Service/Method because:
    /// maintenance".
    /// </summary>
    private void InterceptRequest(ServerCallContext context)
    {
      if (BlockIncomingRequests)
      {
        _logger.Log(LogType.Error, 0, "Blocking " + context.Method + " because: " + BlockingReason);
        throw new RpcException(new Status(StatusCode.Internal, "Blocking " + context.Method + " because: " + BlockingReason));
      }
    }
  }
}
