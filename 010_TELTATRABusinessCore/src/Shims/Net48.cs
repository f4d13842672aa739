/*
 * net48 forms of framework members the code was written against (newer .NET has them built in).
 * Internal, so assemblies that reference BusinessCore keep seeing only the framework's own types.
 */
namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// The code marks interfaces and enums too; the net48 attribute allows only classes, members and assemblies.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    internal sealed class ExcludeFromCodeCoverageAttribute : Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Lets the compiler emit init-only setters on net48.
    /// </summary>
    internal static class IsExternalInit
    {
    }
}

namespace System.Collections.Generic
{
    internal static class DictionaryNet48Extensions
    {
        /// <summary>
        /// Dictionary.Remove(key, out value) of newer .NET: removes the entry and returns its value.
        /// </summary>
        public static bool Remove<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, out TValue value) =>
            dictionary.TryGetValue(key, out value) && dictionary.Remove(key);
    }
}

namespace System.Threading.Tasks
{
    /// <summary>
    /// The non-generic TaskCompletionSource of newer .NET: a task completed by its producer.
    /// </summary>
    internal class TaskCompletionSource
    {
        private readonly TaskCompletionSource<bool> _source = new TaskCompletionSource<bool>();

        public Task Task => _source.Task;

        public void SetResult() => _source.SetResult(true);

        public void SetCanceled() => _source.SetCanceled();
    }
}

namespace System.Net.Http
{
    /// <summary>
    /// The HTTP/2 handler of newer .NET; on net48 gRPC runs over WinHttpHandler, which multiplexes
    /// calls over its connections by itself.
    /// </summary>
    internal class SocketsHttpHandler : WinHttpHandler
    {
    }
}

namespace Grpc.Net.Client
{
    /// <summary>
    /// The connection states of a channel (newer .NET's Grpc.Net.Client.ConnectivityState).
    /// </summary>
    internal enum ConnectivityState
    {
        Idle,
        Connecting,
        Ready,
        TransientFailure,
        Shutdown
    }
}

namespace TELTATRA.BusinessCore
{
    using Grpc.Net.Client;

    /// <summary>
    /// The connectivity members GrpcChannel has on newer .NET only. On net48 the channel keeps no
    /// connection state (it connects per call), so it reports Idle, and ConnectAsync opens a TCP
    /// connection to the channel's target to see that the server is reachable.
    /// </summary>
    internal static class GrpcChannelNet48Extensions
    {
        extension(GrpcChannel channel)
        {
            public ConnectivityState State => ConnectivityState.Idle;

            public Task WaitForStateChangedAsync(ConnectivityState lastObservedState, CancellationToken cancellationToken = default) =>
                Task.Delay(Timeout.Infinite, cancellationToken);

            public async Task ConnectAsync(CancellationToken cancellationToken = default)
            {
                var target = new Uri(channel.Target.Contains("://") ? channel.Target : "http://" + channel.Target);
                using (var client = new System.Net.Sockets.TcpClient())
                using (cancellationToken.Register(() => client.Close()))
                {
                    await client.ConnectAsync(target.Host, target.Port);
                }
            }
        }
    }
}
