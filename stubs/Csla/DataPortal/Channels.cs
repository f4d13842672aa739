// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// The remote data portal's contracts and message types (server results, WCF, HTTP and gRPC channels). The data
// portal sends its calls through the proxy the configuration names (see DataPortal.cs); the proxies here are types
// the project's own proxies build on; the WCF host serves requests through the local data portal.
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Csla.Core;
using Csla.Server;
using Csla.Server.Hosts.WcfChannel;
using Google.Protobuf;
using Grpc.Core;

namespace Csla.Server
{
    /// <summary>
    /// Carries nothing in this stub, whereas CSLA's context holds the principal, the client and UI
    /// cultures and the client and global contexts that travel with each call.
    /// </summary>
    [Serializable]
    public class DataPortalContext
    {
    }

    [Serializable]
    public class DataPortalResult
    {
        public DataPortalResult() { }

        public DataPortalResult(object returnObject) : this(returnObject, null, null) { }

        public DataPortalResult(object returnObject, Exception ex, ContextDictionary globalContext)
        {
            ReturnObject = returnObject;
            Error = ex;
            GlobalContext = globalContext;
        }

        public object ReturnObject { get; }
        public Exception Error { get; }
        public ContextDictionary GlobalContext { get; }
    }

    [Serializable]
    public class DataPortalException : Exception
    {
        public DataPortalException(string message, Exception ex, DataPortalResult result) : base(message, ex)
        {
            Result = result;
        }

        protected DataPortalException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public DataPortalResult Result { get; }
    }

    public interface IDataPortalServer
    {
        Task<DataPortalResult> Create(Type objectType, object criteria, DataPortalContext context, bool isSync);
        Task<DataPortalResult> Fetch(Type objectType, object criteria, DataPortalContext context, bool isSync);
        Task<DataPortalResult> Update(object obj, DataPortalContext context, bool isSync);
        Task<DataPortalResult> Delete(Type objectType, object criteria, DataPortalContext context, bool isSync);
    }
}

namespace Csla.Server.Hosts.WcfChannel
{
    [DataContract]
    public abstract class CriteriaRequestBase
    {
        protected CriteriaRequestBase(Type objectType, object criteria, DataPortalContext context)
        {
            ObjectTypeName = objectType.AssemblyQualifiedName;
            Criteria = criteria;
            Context = context;
        }

        [DataMember] public string ObjectTypeName { get; set; }
        [DataMember] public object Criteria { get; set; }
        [DataMember] public DataPortalContext Context { get; set; }

        public Type ObjectType => Type.GetType(ObjectTypeName, true);
    }

    [DataContract]
    public class CreateRequest : CriteriaRequestBase
    {
        public CreateRequest(Type objectType, object criteria, DataPortalContext context) : base(objectType, criteria, context) { }
    }

    [DataContract]
    public class FetchRequest : CriteriaRequestBase
    {
        public FetchRequest(Type objectType, object criteria, DataPortalContext context) : base(objectType, criteria, context) { }
    }

    [DataContract]
    public class DeleteRequest : CriteriaRequestBase
    {
        public DeleteRequest(Type objectType, object criteria, DataPortalContext context) : base(objectType, criteria, context) { }
    }

    [DataContract]
    public class UpdateRequest
    {
        public UpdateRequest(object obj, DataPortalContext context)
        {
            Object = obj;
            Context = context;
        }

        [DataMember] public object Object { get; set; }
        [DataMember] public DataPortalContext Context { get; set; }
    }

    [DataContract]
    public class WcfResponse
    {
        public WcfResponse(object result)
        {
            Result = result;
        }

        [DataMember] public object Result { get; set; }
    }
}

namespace Csla.Server.Hosts
{
    [ServiceContract(Namespace = "http://ws.lhotka.net/WcfDataPortal")]
    public interface IWcfPortal
    {
        [OperationContract] Task<WcfResponse> Create(CreateRequest request);
        [OperationContract] Task<WcfResponse> Fetch(FetchRequest request);
        [OperationContract] Task<WcfResponse> Update(UpdateRequest request);
        [OperationContract] Task<WcfResponse> Delete(DeleteRequest request);
    }

    /// <summary>The WCF host: serves each request through the local data portal.</summary>
    public class WcfPortal : IWcfPortal
    {
        public Task<WcfResponse> Create(CreateRequest request) =>
            Serve(() => DataPortal.CreateObject(request.ObjectType, Arguments(request.Criteria), false));

        public Task<WcfResponse> Fetch(FetchRequest request) =>
            Serve(() => DataPortal.FetchObject(request.ObjectType, Arguments(request.Criteria)));

        public Task<WcfResponse> Update(UpdateRequest request) => Serve(() => DataPortal.UpdateObject(request.Object));

        public Task<WcfResponse> Delete(DeleteRequest request) =>
            Serve(async () =>
            {
                await DataPortal.DeleteObject(request.ObjectType, Arguments(request.Criteria));
                return null;
            });

        private static object[] Arguments(object criteria) => criteria == null ? new object[0] : new[] { criteria };

        private static async Task<WcfResponse> Serve(Func<Task<object>> operation)
        {
            try
            {
                return new WcfResponse(new DataPortalResult(await operation()));
            }
            catch (Exception ex)
            {
                return new WcfResponse(new Server.DataPortalException(ex.Message, ex, new DataPortalResult()));
            }
        }
    }
}

namespace Csla.Server.Hosts.HttpChannel
{
    [Serializable]
    public class HttpErrorInfo
    {
        public string Message { get; set; }
        public HttpErrorInfo InnerError { get; set; }
    }

    [Serializable]
    public class CriteriaRequest
    {
        public string TypeName { get; set; }
        public byte[] CriteriaData { get; set; }
        public byte[] ClientContext { get; set; }
        public byte[] GlobalContext { get; set; }
        public byte[] Principal { get; set; }
        public string ClientCulture { get; set; }
        public string ClientUICulture { get; set; }
    }

    [Serializable]
    public class UpdateRequest
    {
        public byte[] ObjectData { get; set; }
        public byte[] ClientContext { get; set; }
        public byte[] GlobalContext { get; set; }
        public byte[] Principal { get; set; }
        public string ClientCulture { get; set; }
        public string ClientUICulture { get; set; }
    }

    [Serializable]
    public class HttpResponse
    {
        public HttpErrorInfo ErrorData { get; set; }
        public byte[] GlobalContext { get; set; }
        public byte[] ObjectData { get; set; }
    }
}

namespace Csla.DataPortalClient
{
    public interface IDataPortalProxy : IDataPortalServer
    {
        bool IsServerRemote { get; }
    }

    [ServiceContract(Namespace = "http://ws.lhotka.net/WcfDataPortal")]
    public interface IWcfPortal
    {
        [OperationContract] WcfResponse Create(CreateRequest request);
        [OperationContract] Task<WcfResponse> CreateAsync(CreateRequest request);
        [OperationContract] WcfResponse Fetch(FetchRequest request);
        [OperationContract] Task<WcfResponse> FetchAsync(FetchRequest request);
        [OperationContract] WcfResponse Update(UpdateRequest request);
        [OperationContract] Task<WcfResponse> UpdateAsync(UpdateRequest request);
        [OperationContract] WcfResponse Delete(DeleteRequest request);
        [OperationContract] Task<WcfResponse> DeleteAsync(DeleteRequest request);
    }

    /// <summary>Base of WCF proxies: the endpoint configuration name and the binding to reach the server with.</summary>
    public class WcfProxy
    {
        protected string EndPoint { get; set; } = "WcfDataPortal";

        protected System.ServiceModel.Channels.Binding Binding { get; set; } = new WSHttpBinding();

        public bool IsServerRemote => true;

        public int Timeout { get; set; }
    }

    /// <summary>Wraps a criteria value that is not itself a serializable business object.</summary>
    [Serializable]
    public class PrimitiveCriteria
    {
        public PrimitiveCriteria(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}

namespace Csla.Channels.Grpc
{
    /// <summary>Base of gRPC data portal proxies.</summary>
    public class GrpcProxy
    {
    }

    /// <summary>The data portal's gRPC request: field 1 the serialized request, field 2 the operation.</summary>
    public sealed class RequestMessage
    {
        public ByteString Body { get; set; } = ByteString.Empty;
        public string Operation { get; set; } = "";

        internal static byte[] Write(RequestMessage message) => Wire.Write(message.Body, message.Operation);

        internal static RequestMessage Read(byte[] data)
        {
            var message = new RequestMessage();
            Wire.Read(data, body => message.Body = body, operation => message.Operation = operation);
            return message;
        }
    }

    /// <summary>The data portal's gRPC response: field 1 the serialized response.</summary>
    public sealed class ResponseMessage
    {
        public ByteString Body { get; set; } = ByteString.Empty;

        internal static byte[] Write(ResponseMessage message) => Wire.Write(message.Body, null);

        internal static ResponseMessage Read(byte[] data)
        {
            var message = new ResponseMessage();
            Wire.Read(data, body => message.Body = body, null);
            return message;
        }
    }

    internal static class Wire
    {
        /// <summary>
        /// Field 1 is written even when the body is empty, and field 2 whenever an operation string
        /// is passed, even an empty one. Generated proto3 code leaves out fields that hold their
        /// default value, so the bytes can differ from CSLA's. A proto3 reader still decodes them
        /// to the same values.
        /// </summary>
        public static byte[] Write(ByteString body, string operation)
        {
            using (var buffer = new System.IO.MemoryStream())
            {
                var output = new CodedOutputStream(buffer);
                output.WriteTag(1, WireFormat.WireType.LengthDelimited);
                output.WriteBytes(body);
                if (operation != null)
                {
                    output.WriteTag(2, WireFormat.WireType.LengthDelimited);
                    output.WriteString(operation);
                }
                output.Flush();
                return buffer.ToArray();
            }
        }

        public static void Read(byte[] data, Action<ByteString> body, Action<string> operation)
        {
            var input = new CodedInputStream(data);
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                var field = WireFormat.GetTagFieldNumber(tag);
                if (field == 1) body(input.ReadBytes());
                else if (field == 2 && operation != null) operation(input.ReadString());
                else input.SkipLastField();
            }
        }
    }

    /// <summary>The data portal's gRPC service: one unary Invoke call carrying serialized requests and responses.</summary>
    public static class GrpcService
    {
        private static readonly Method<RequestMessage, ResponseMessage> InvokeMethod = new Method<RequestMessage, ResponseMessage>(
            MethodType.Unary, "Csla.Channels.Grpc.GrpcService", "Invoke",
            Marshallers.Create(RequestMessage.Write, RequestMessage.Read),
            Marshallers.Create(ResponseMessage.Write, ResponseMessage.Read));

        public class GrpcServiceClient : global::Grpc.Core.ClientBase<GrpcServiceClient>
        {
            public GrpcServiceClient(CallInvoker callInvoker) : base(callInvoker) { }

            protected GrpcServiceClient(global::Grpc.Core.ClientBase.ClientBaseConfiguration configuration) : base(configuration) { }

            public virtual ResponseMessage Invoke(RequestMessage request, Metadata headers = null, DateTime? deadline = null,
                CancellationToken cancellationToken = default) =>
                CallInvoker.BlockingUnaryCall(InvokeMethod, null, new CallOptions(headers, deadline, cancellationToken), request);

            public virtual AsyncUnaryCall<ResponseMessage> InvokeAsync(RequestMessage request, Metadata headers = null, DateTime? deadline = null,
                CancellationToken cancellationToken = default) =>
                CallInvoker.AsyncUnaryCall(InvokeMethod, null, new CallOptions(headers, deadline, cancellationToken), request);

            protected override GrpcServiceClient NewInstance(global::Grpc.Core.ClientBase.ClientBaseConfiguration configuration) => new GrpcServiceClient(configuration);
        }
    }
}
