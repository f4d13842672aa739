/*
 * Tags every outgoing gRPC call with the module type given at construction, and rejects incoming
 * calls whose tag names another module. On the client side, each call kind passes its context
 * through AddTargetModuleHeader before continuing. On the server side, each handler first runs
 * VerifyTargetModuleHeader and then the handler itself. An RpcException passes through unchanged,
 * while any other exception is logged and rethrown as an RpcException with status Internal.
 */
#region Usings

using System;
using System.Data.Common;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Core.Interceptors;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

#endregion

namespace TELTATRA.ContractsCore.Interceptors
{
    public class TargetModuleInterceptor : Interceptor
    {
        public const string ModuleHeaderKey = "WIN911Module";
        /// <summary>
        /// Placed at the start of the mismatch status detail, so this failure can be told apart by
        /// its text from other InvalidArgument errors.
        /// </summary>
        public const string Win911TargetModuleMismatchKey = "WIN911TargetModuleMismatch";

        private readonly string _module;
        private readonly ILogger _logger;
        
        public TargetModuleInterceptor(ModuleInformation moduleInformation, ILogger logger)
        {
            // Client calls send this value and server handlers expect it, so a call passes only if
            // the client's interceptor was built with the same Type as the server's.
            _module = moduleInformation.Type;
            _logger = logger;
        }

        #region Client

        /// <summary>
        /// All five client call kinds only swap in the tagged context; the request and response are
        /// left untouched.
        /// </summary>
        public override TResponse BlockingUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, BlockingUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            return continuation.Invoke(request, AddTargetModuleHeader(context));
        }

        public override AsyncUnaryCall<TResponse> AsyncUnaryCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, AsyncUnaryCallContinuation<TRequest, TResponse> continuation)
        {
            return continuation.Invoke(request, AddTargetModuleHeader(context));
        }

        public override AsyncClientStreamingCall<TRequest, TResponse> AsyncClientStreamingCall<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context, AsyncClientStreamingCallContinuation<TRequest, TResponse> continuation)
        {
            return continuation.Invoke(AddTargetModuleHeader(context));
        }

        public override AsyncDuplexStreamingCall<TRequest, TResponse> AsyncDuplexStreamingCall<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context, AsyncDuplexStreamingCallContinuation<TRequest, TResponse> continuation)
        {
            return continuation.Invoke(AddTargetModuleHeader(context));
        }

        public override AsyncServerStreamingCall<TResponse> AsyncServerStreamingCall<TRequest, TResponse>(TRequest request, ClientInterceptorContext<TRequest, TResponse> context, AsyncServerStreamingCallContinuation<TRequest, TResponse> continuation)
        {
            return continuation.Invoke(request, AddTargetModuleHeader(context));
        }

        #endregion

        #region Server

        public override async Task<TResponse> UnaryServerHandler<TRequest, TResponse>(TRequest request, ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
        {
            // Verification runs before the try, so a mismatched call is rejected before the
            // handler is invoked.
            VerifyTargetModuleHeader(context);

            try
            {
                return await base.UnaryServerHandler(request, context, continuation).ConfigureAwait(false);
            }
            catch (RpcException)
            {
                // Rethrowing keeps any status the handler set itself.
                throw;
            }
            catch (Exception ex)
            {
                // For example, an InvalidOperationException with message "x" thrown by a handler
                // becomes an Internal status reading "There was an error executing <method> on
                // Server: x".
                var errorMessage = $"There was an error executing {context.Method} on Server: {ex.Message}";
                _logger.LogException(ex, 0, errorMessage);

                throw new RpcException(new Status(StatusCode.Internal, errorMessage));
            }
        }

        /// <summary>
        /// Uses the same verify-then-wrap steps as UnaryServerHandler, for client-streaming calls.
        /// </summary>
        public override async Task<TResponse> ClientStreamingServerHandler<TRequest, TResponse>(IAsyncStreamReader<TRequest> requestStream, ServerCallContext context, ClientStreamingServerMethod<TRequest, TResponse> continuation)
        {
            VerifyTargetModuleHeader(context);

            try
            {
                return await base.ClientStreamingServerHandler(requestStream, context, continuation);
            }
            catch (RpcException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var errorMessage = $"There was an error executing {context.Method} on Server: {ex.Message}";
                _logger.LogException(ex, 0, errorMessage);

                throw new RpcException(new Status(StatusCode.Internal, errorMessage));
            }
        }

        /// <summary>
        /// Uses the same verify-then-wrap steps, for duplex streams.
        /// </summary>
        public override async Task DuplexStreamingServerHandler<TRequest, TResponse>(IAsyncStreamReader<TRequest> requestStream, IServerStreamWriter<TResponse> responseStream, ServerCallContext context, DuplexStreamingServerMethod<TRequest, TResponse> continuation)
        {
            VerifyTargetModuleHeader(context);

            try
            {
                await base.DuplexStreamingServerHandler(requestStream, responseStream, context, continuation);
            }
            catch (RpcException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var errorMessage = $"There was an error executing {context.Method} on Server: {ex.Message}";
                _logger.LogException(ex, 0, errorMessage);

                throw new RpcException(new Status(StatusCode.Internal, errorMessage));
            }
        }

        /// <summary>
        /// Uses the same verify-then-wrap steps, for server-streaming calls.
        /// </summary>
        public override async Task ServerStreamingServerHandler<TRequest, TResponse>(TRequest request, IServerStreamWriter<TResponse> responseStream, ServerCallContext context, ServerStreamingServerMethod<TRequest, TResponse> continuation)
        {
            VerifyTargetModuleHeader(context);

            try
            {
                await base.ServerStreamingServerHandler(request, responseStream, context, continuation);
            }
            catch (RpcException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var errorMessage = $"There was an error executing {context.Method} on Server: {ex.Message}";
                _logger.LogException(ex, 0, errorMessage);

                throw new RpcException(new Status(StatusCode.Internal, errorMessage));
            }
        }

        /// <summary>
        /// The comparison ignores case, so a header value "abc" matches a module "ABC". A missing
        /// header gives null, which fails the comparison and produces an InvalidArgument status
        /// that names both modules.
        /// </summary>
        private void VerifyTargetModuleHeader(ServerCallContext context)
        {
            var requestModule = context.RequestHeaders.GetValue(ModuleHeaderKey);
            var isSameModule = string.Equals(requestModule, _module, StringComparison.OrdinalIgnoreCase);
            if (!isSameModule)
            {
                const StatusCode statusCode = StatusCode.InvalidArgument;
                var errorDescription = $"{Win911TargetModuleMismatchKey}: Unable to process request in Server, client expects a call to module '{requestModule}', Server Module is '{_module}'";

                Status mismatchModuleException = new(statusCode, errorDescription);
                throw new RpcException(mismatchModuleException);
            }
        }
        #endregion

        private ClientInterceptorContext<TRequest, TResponse> AddTargetModuleHeader<TRequest, TResponse>(ClientInterceptorContext<TRequest, TResponse> context) where TRequest : class where TResponse : class
        {
            // When there are no headers, a new Metadata is created. WithHeaders returns a new
            // CallOptions, and the context is rebuilt because its Options cannot be replaced in
            // place.
            if (context.Options.Headers == null)
            {
                var headers = new Metadata();
                headers.Add(ModuleHeaderKey, _module);
                var options = context.Options.WithHeaders(headers);

                context = new ClientInterceptorContext<TRequest, TResponse>(context.Method, context.Host, options);

                return context;
            }

            // When headers already exist, the entry is added to the caller's own Metadata object
            // and the same context is returned.
            context.Options.Headers.Add(ModuleHeaderKey, _module);

            return context;
        }
    }
}
