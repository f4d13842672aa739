/*
 * Disposable gRPC endpoint exposing its channel, module information and a secured flag;
 * GetCallInvoker returns a CallInvoker in a GenericResult, with forceCreateNew defaulting to
 * false, and RefreshPort returns a plain result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using Grpc.Core;
using Grpc.Net.Client;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IEndpoint : IDisposable
    {
        bool IsSecured { get; }
        ModuleInformation Information { get; }
        GrpcChannel Channel { get; }
        ValueTask<GenericResult<CallInvoker>> GetCallInvoker(bool forceCreateNew = false);
        ValueTask<GenericResult> RefreshPort();
    }
}
