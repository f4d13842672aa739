/*
 * Routes CSLA data portal calls over gRPC to the module service whose namespace prefixes the
 * business object's assembly name. Each operation uses MobileFormatter to serialize a CSLA request
 * that carries the client context, principal and cultures. It passes the bytes to
 * CallDataPortalServer, which resolves the endpoint through GetEndpoint. Endpoints come from a
 * static list that UpdateEndpoints must fill beforehand; until then only the launch endpoint can
 * be reached. An unknown port, an unavailable service or a port mismatch makes TryUpdatePorts
 * fetch fresh ports from the launch endpoint, and a failed call is retried once. Every result
 * passes through VerifyDataPortalResult, which turns errors into thrown exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Csla;
using Csla.Core;
using Csla.Serialization.Mobile;
using Csla.DataPortalClient;
using System.Diagnostics;
using Csla.Server;
using Csla.Server.Hosts.HttpChannel;
using Grpc.Core;
using Csla.Channels.Grpc;
using Google.Protobuf;

using CslaGrpcService = Csla.Channels.Grpc.GrpcService;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.Commands;

namespace TELTATRA.Navigation.UI.WPF
{
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;

    public class DataPortalProxy : Csla.DataPortalClient.IDataPortalProxy, Csla.Server.IDataPortalServer
    {
        /// <summary>
        /// Shared by every proxy instance: namespace-to-endpoint pairs kept in the order
        /// UpdateEndpoints gives them, because GetEndpoint takes the first key that prefixes the
        /// module name. It starts empty.
        /// </summary>
        private static readonly Concurrent<IReadOnlyList<KeyValuePair<string, Endpoint>>> ModuleServiceDictionary = new Concurrent<IReadOnlyList<KeyValuePair<string, Endpoint>>>(new List<KeyValuePair<string, Endpoint>>());

        public int Timeout { get; set; }

        public bool IsServerRemote
        {
            get { return true; }
        }

        /// <summary>
        /// The whole module list is replaced, not merged.
        /// </summary>
        public static void UpdateEndpoints(List<Endpoint> modules)
        {
            // Drops endpoints whose module Type is blank and sorts the rest by namespace
            // descending, so a longer namespace comes before a shorter one it extends: "A.B"
            // precedes "A", and a module "A.B.Dal" then matches "A.B" rather than "A".
            var tokenizedModuleList = modules.Where(m => !string.IsNullOrWhiteSpace(m.Information.Type)).OrderByDescending(m => m.Information.ModuleNamespace).ToList();
            var dictionaries = new List<KeyValuePair<string, Endpoint>>();

            foreach (var tokenizedModule in tokenizedModuleList)
            {
                dictionaries.Add(new KeyValuePair<string, Endpoint>(tokenizedModule.Information.ModuleNamespace, tokenizedModule));
            }

            // The new list is handed to TryUpdate as a whole instead of editing the current list
            // in place, which GetEndpoint and TryUpdatePorts may be enumerating.
            ModuleServiceDictionary.TryUpdate(_ => dictionaries);
        }

        /// <summary>
        /// Asks the endpoint for a channel with the argument false and, if that fails, once more
        /// with true. A second failure is logged and thrown as ArgumentException, which is not an
        /// RpcException, so CallDataPortalServer does not retry it.
        /// </summary>
        protected virtual async Task<CallInvoker> GetCallInvoker(Endpoint endpoint, Type objectType)
        {
            var result = await endpoint.GetCallInvoker(false);
            if (!result.Succeeded)
            {
                Logger.Log(LogType.Debug, "Unable to retrieve the CSLA DataPortal Proxy channel for " + objectType.AssemblyQualifiedName + ", retrying...");
                result = await endpoint.GetCallInvoker(true);

                if (!result.Succeeded)
                {
                    var message = "Unable to retrieve CSLA DataPortal Proxy channel for " + objectType.AssemblyQualifiedName + ", " + result.Error;
                    Logger.Log(LogType.Error, message);
                    throw new ArgumentException(message);
                }
            }

            return result.Result;
        }

        /// <summary>
        /// Builds a new CSLA gRPC client on every call, so the retry in CallDataPortalServer goes
        /// through a freshly obtained invoker after ports are refreshed.
        /// </summary>
        protected virtual async ValueTask<CslaGrpcService.GrpcServiceClient> GetGrpcClient(Endpoint endpoint, Type objectType)
        {
            CallInvoker callInvoker = await GetCallInvoker(endpoint, objectType);
            return new CslaGrpcService.GrpcServiceClient(callInvoker);
        }

        /// <summary>
        /// Resolves in a fixed order: registered modules by namespace prefix, then the launch
        /// endpoint's namespace, then XslTransformCommand always to the launch endpoint; anything
        /// else throws.
        /// </summary>
        protected virtual async Task<Endpoint> GetEndpoint(Type objectType, string assembly)
        {
            // A null or empty assembly falls back to the object type's assembly name; Update
            // passes an empty string for most objects, so only the two command types in
            // GetModuleAssemblyFromCoreObj override routing.
            var module = string.IsNullOrEmpty(assembly) ? (objectType).Assembly.GetName().Name : assembly;

            if (string.IsNullOrWhiteSpace(module))
            {
                throw new ArgumentException("Unable to determine the required endpoint for this request, Module not identified.");
            }

            foreach (var endpoint in ModuleServiceDictionary.Value)
            {
                // The first prefix match wins, which is why UpdateEndpoints sorts longer
                // namespaces first.
                if (module.StartsWith(endpoint.Key))
                {
                    // A matched endpoint with no known port triggers a refresh that also informs
                    // the launch service; if the port is still unknown afterwards, TryUpdatePorts
                    // throws and nothing is returned.
                    if (endpoint.Value.Information.IsPortUnknown)
                    {
                        await TryUpdatePorts(endpoint.Value.Information, true);
                    }
                    return endpoint.Value;
                }
            }

            if (module.StartsWith(LaunchInfoProvider.LaunchEndpoint.Information.ModuleNamespace))
            {
                return LaunchInfoProvider.LaunchEndpoint;
            }

            //The case below pertains to opening a document that may not be stored(client streamed). In such a case, we need to determine the launch process as a Http listener or Launcher instance of the ApplicationProcess.
            if (objectType == typeof(XslTransformCommand))
            {
                return LaunchInfoProvider.LaunchEndpoint;
            }
            // The message puts each registered key on its own line, e.g. keys "A.B" and "A" give
            // "\nA.B\nA"; with an empty list no keys follow.
            throw new ArgumentException("Unable to find endpoint for " + module + ", registered modules are: " +
                ModuleServiceDictionary.Value.Select(p => p.Key).Aggregate("", (a, key) => a + "\n" + key));
        }

        /// <summary>
        /// Copies every port reported by the launch endpoint onto the stored endpoint with the same
        /// UniqueKey. Throws when the list cannot be retrieved or when the given module's port is
        /// still unknown at the end.
        /// </summary>
        protected virtual async Task TryUpdatePorts(ModuleInformation module, bool informPortMismatch)
        {
            // Both calls below go to the launch endpoint, not to the module whose port is being
            // resolved.
            var invoker = new EndpointInvoker<INavigationMapService>(null, new RuntimeLogger())
            {
                IsPortMismatchHandled = false
            };

            // When it is necessary to inform the framework about a port mismatch we will update the ModuleInformation.Port
            if (informPortMismatch)
            {
                var informPortMismatchResult = await invoker.TryInvokeAsync(service => service.InformPortMismatch(module), LaunchInfoProvider.LaunchEndpoint);
                // Takes the port returned by the launch service, or null when the call yields no
                // result; the refresh below may then supply a port.
                module.Port = informPortMismatchResult.Result?.Result;
            }

            // After possibly updating the ModuleInformation.Port to null we will refresh list of modules and update
            // all Ports in the ModuleServiceDictionary, since we will otherwise not be able to lookup the new Port
            var tokenizedModuleInformationResult = await invoker.TryInvokeAsync(service => service.GetAllModulesInformation(), LaunchInfoProvider.LaunchEndpoint);

            //Ports are assigned via Discovery broadcast, If not connected or discovery service is disabled the tokenizedModuleInformationResult will be null.
            if (!tokenizedModuleInformationResult.Succeeded)
            {
                throw new ArgumentException("Module port for " + module.Type + " is unknown, please verify module runtime service is running.");
            }

            // A successful call with a null list counts as empty, so no ports change and the final
            // check decides.
            tokenizedModuleInformationResult.Result ??= new List<ModuleInformation>();

            foreach (var newModuleInformation in tokenizedModuleInformationResult.Result)
            {
                // When module is the Information of a stored endpoint, as it is when called from
                // GetEndpoint, this loop updates that same object, and the final check sees the
                // new port.
                var matchingTokenizedModuleInformation = ModuleServiceDictionary.Value.FirstOrDefault(m => m.Value.Information.UniqueKey == newModuleInformation.UniqueKey);
                // If the new newModuleInformation was not contained present in our ModuleServiceDictionary, we do nothing.
                // The returned module list from the LaunchServiceTransferListener is a list of all listening ModuleServices
                // which can encompass anything from an unregistered grpc service to a http listener service operating with
                // a single ModuleService instance.
                if (matchingTokenizedModuleInformation.Value != null)
                {
                    matchingTokenizedModuleInformation.Value.Information.Port = newModuleInformation.Port;
                }
            }

            // Since the invoker was not provided with an IPortMismatch handler we must determine if we were able to resolve the Port of the Module
            // which we tried to invoke
            if (module.IsPortUnknown)
            {
                throw new ArgumentException("Module port for " + module.Type + " is unknown, please verify module runtime service is running.");
            }
        }

        /// <summary>
        /// Sends the request as "create", routed by objectType's own assembly. It returns the
        /// deserialized object with the server's global context; server error data becomes a
        /// DataPortalException.
        /// </summary>
        public async Task<DataPortalResult> Create(Type objectType, object criteria, DataPortalContext context, bool isSync)
        {
            DataPortalResult result;
            try
            {
                // serialize the method call
                var request = GetBaseCriteriaRequest();
                request.TypeName = AssemblyNameTranslator.GetAssemblyQualifiedName(objectType.AssemblyQualifiedName);
                // Criteria that is not an IMobileObject, such as a plain int id, is wrapped in
                // PrimitiveCriteria so MobileFormatter can serialize it.
                if (!(criteria is IMobileObject))
                    criteria = new PrimitiveCriteria(criteria);
                request.CriteriaData = MobileFormatter.Serialize(criteria);
                // Serialized twice: the criteria into CriteriaData, then the whole request into
                // the bytes carried in the gRPC message body.
                var data = await CallDataPortalServer(MobileFormatter.Serialize(ConvertRequest(request)), "create", GetRoutingToken(objectType), isSync, objectType, null);
                var response = ConvertResponse((HttpResponse)MobileFormatter.Deserialize(data));
                var globalContext = (ContextDictionary)MobileFormatter.Deserialize(response.GlobalContext);
                if (response != null && response.ErrorData == null)
                    result = new DataPortalResult(MobileFormatter.Deserialize(response.ObjectData), null, globalContext);
                else if (response == null || response.ErrorData == null)
                    throw new Csla.DataPortalException("null response", (Exception)null);
                else
                    result = new DataPortalResult(null, new Csla.DataPortalException(response.ErrorData), globalContext);
            }
            catch (Exception ex)
            {
                // Exceptions keep their own type here, so a server DataPortalException reaches
                // VerifyDataPortalResult as a business error.
                result = new DataPortalResult(null, ex, null);
            }
            return VerifyDataPortalResult(result);
        }

        /// <summary>
        /// Same flow as Create with the "fetch" operation, except that every failure is wrapped
        /// before verification.
        /// </summary>
        public async Task<DataPortalResult> Fetch(Type objectType, object criteria, DataPortalContext context, bool isSync)
        {
            // Captured before the first await, so the error text shows the caller's stack rather
            // than the continuation's.
            var stacktrace = new StackTrace();

            DataPortalResult result;
            try
            {
                // serialize the method call
                var request = GetBaseCriteriaRequest();
                request.TypeName = AssemblyNameTranslator.GetAssemblyQualifiedName(objectType.AssemblyQualifiedName);

                if (!(criteria is IMobileObject))
                {
                    criteria = new PrimitiveCriteria(criteria);
                }
                request.CriteriaData = MobileFormatter.Serialize(criteria);

                var data = await CallDataPortalServer(MobileFormatter.Serialize(ConvertRequest(request)), "fetch", GetRoutingToken(objectType), isSync, objectType, null);
                var response = ConvertResponse((HttpResponse)MobileFormatter.Deserialize(data));
                var globalContext = (ContextDictionary)MobileFormatter.Deserialize(response.GlobalContext);
                if (response != null && response.ErrorData == null)
                    result = new DataPortalResult(MobileFormatter.Deserialize(response.ObjectData), null, globalContext);
                else if (response == null || response.ErrorData == null)
                    throw new Csla.DataPortalException("null response", (Exception)null);
                else
                    result = new DataPortalResult(null, new Csla.DataPortalException(response.ErrorData), globalContext);
            }
            catch (Exception ex)
            {
                // Every failure, a server DataPortalException included, is wrapped in an
                // ArgumentException. VerifyDataPortalResult therefore treats it as non-business
                // and rethrows the wrapper with the original as inner exception.
                result = new DataPortalResult(null, new ArgumentException($"Error executing from:\n{stacktrace}", ex), null);
            }
            return VerifyDataPortalResult(result);
        }

        /// <summary>
        /// Sends the whole object rather than criteria. The routing tag comes from the object's
        /// runtime type, and GetModuleAssemblyFromCoreObj may name a different target module.
        /// </summary>
        public async Task<DataPortalResult> Update(object obj, DataPortalContext context, bool isSync)
        {
            DataPortalResult result;
            try
            {
                // serialize the method call
                var request = GetBaseUpdateCriteriaRequest();
                request.ObjectData = MobileFormatter.Serialize(obj);

                var data = await CallDataPortalServer(MobileFormatter.Serialize(ConvertRequest(request)), "update", GetRoutingToken(obj.GetType()), isSync, obj.GetType(), GetModuleAssemblyFromCoreObj(obj));
                var response = ConvertResponse((HttpResponse)MobileFormatter.Deserialize(data));
                var globalContext = (ContextDictionary)MobileFormatter.Deserialize(response.GlobalContext);
                if (response != null && response.ErrorData == null)
                    result = new DataPortalResult(MobileFormatter.Deserialize(response.ObjectData), null, globalContext);
                else if (response == null || response.ErrorData == null)
                    throw new Csla.DataPortalException("null response", (Exception)null);
                else
                    result = new DataPortalResult(null, new Csla.DataPortalException(response.ErrorData), globalContext);
            }
            catch (Exception ex)
            {
                result = new DataPortalResult(null, ex, null);
            }
            return VerifyDataPortalResult(result);
        }

        /// <summary>
        /// Same as Create with "delete", but a successful result carries no object, only the global
        /// context.
        /// </summary>
        public async Task<DataPortalResult> Delete(Type objectType, object criteria, DataPortalContext context, bool isSync)
        {
            DataPortalResult result;
            try
            {
                // serialize the method call
                var request = GetBaseCriteriaRequest();
                request.TypeName = AssemblyNameTranslator.GetAssemblyQualifiedName(objectType.AssemblyQualifiedName);
                if (!(criteria is IMobileObject))
                    criteria = new PrimitiveCriteria(criteria);
                request.CriteriaData = MobileFormatter.Serialize(criteria);
                var data = await CallDataPortalServer(MobileFormatter.Serialize(ConvertRequest(request)), "delete", GetRoutingToken(objectType), isSync, objectType, null);
                var response = ConvertResponse((HttpResponse)MobileFormatter.Deserialize(data));
                var globalContext = (ContextDictionary)MobileFormatter.Deserialize(response.GlobalContext);
                if (response != null && response.ErrorData == null)
                    result = new DataPortalResult(null, null, globalContext);
                else if (response == null || response.ErrorData == null)
                    throw new Csla.DataPortalException("null response", (Exception)null);
                else
                    result = new DataPortalResult(null, new Csla.DataPortalException(response.ErrorData), globalContext);
            }
            catch (Exception ex)
            {
                result = new DataPortalResult(null, ex, null);
            }
            return VerifyDataPortalResult(result);
        }

        /// <summary>
        /// Returns the result only when it has no error; otherwise it logs the error and always
        /// throws. A DataPortalException becomes an ArgumentException carrying its business
        /// message, and anything else is thrown as is, so the four operations never return an
        /// errored result.
        /// </summary>
        private DataPortalResult VerifyDataPortalResult(DataPortalResult dataPortalResult)
        {
            if (dataPortalResult.Error == null) return dataPortalResult;

            Logger.LogException(dataPortalResult.Error);

            if ((dataPortalResult.Error as Csla.DataPortalException) is var businessException && businessException != null)
            {
                //Re-throw the business exception..
                throw new ArgumentException(businessException.BusinessExceptionMessage, businessException);
            }

            //Rethrow the exception if not identified as a business exception.
            throw dataPortalResult.Error;
        }

        /// <summary>
        /// Lets the two commands route to the module named in their DalFactoryType. The text after
        /// the first comma is used with surrounding spaces trimmed, so "Ns.Factory, Mod.Dal" gives
        /// "Mod.Dal", and a value with no comma is returned whole, trimmed, because IndexOf gives -1. A null DalFactoryType throws inside
        /// the try and yields empty, which GetEndpoint reads as the object's own assembly.
        /// </summary>
        private string GetModuleAssemblyFromCoreObj(object obj)
        {
            string dalFactoryType;
            if (obj is GetBusinessObjectTotalCountCommand command)
            {
                try
                {
                    dalFactoryType = command.DalFactoryType.Substring(command.DalFactoryType.IndexOf(',') + 1).Trim();
                }
                catch
                {
                    dalFactoryType = string.Empty;
                }
            }
            else if (obj is GetModulesInformationCommand information)
            {
                try
                {
                    dalFactoryType = information.DalFactoryType.Substring(information.DalFactoryType.IndexOf(',') + 1).Trim();
                }
                catch
                {
                    dalFactoryType = string.Empty;
                }
            }
            else return string.Empty;
            return dalFactoryType;
        }

        /// <summary>
        /// Sends one request; on selected gRPC failures it refreshes ports and retries exactly
        /// once, and a failure on the retry propagates.
        /// </summary>
        private async Task<byte[]> CallDataPortalServer(byte[] serialized, string operation, string routingToken, bool isSync, Type objectType, string assembly)
        {
            var body = ByteString.CopyFrom(serialized);
            // ByteString.CopyFrom copies the serialized bytes into the protobuf message.
            var request = new RequestMessage { Body = body, Operation = CreateOperationTag(operation, ApplicationContext.VersionRoutingTag, routingToken) };
            // Resolved outside the try, so lookup errors, including a port refresh that throws,
            // are never retried.
            var endpoint = await GetEndpoint(objectType, assembly);

            int? originalPort = null;
            try
            {
                var client = await GetGrpcClient(endpoint, objectType);
                // remember the port the request is sent to
                originalPort = endpoint.Information.Port;
                ResponseMessage response;
                if (isSync)
                    response = client.Invoke(request);
                else
                    response = await client.InvokeAsync(request);
                return response.Body.ToByteArray();
            }
            catch (RpcException ex)
            {
                // If an error is raised on the Navigation module we cannot retry with new port number
                if (endpoint.Information.Type == "Navigation")
                {
                    throw;
                }

                // We will properly only get these types of errors if it a port mismatch or off line
                var portMismatch = ex.StatusCode == StatusCode.InvalidArgument && ex.Status.Detail != null && ex.Status.Detail.Contains("WIN911TargetModuleMismatch") && endpoint.Information.Port == originalPort;
                var unAvailableRetry = ex.StatusCode == StatusCode.Unavailable;

                // If it is not a port mismatch or a retryable exception being raised we will just raise the exception.
                if (!portMismatch && !unAvailableRetry)
                {
                    throw;
                }

                // update the endpoints based on the errors raised
                await TryUpdatePorts(endpoint.Information, portMismatch);

                // re-invoke the request and see how that goes.
                ResponseMessage response;
                // The retry reuses the same endpoint object, whose Information.Port TryUpdatePorts
                // may have changed, with a newly built client; errors here are not caught again.
                if (isSync)
                    response = (await GetGrpcClient(endpoint, objectType)).Invoke(request);
                else
                    response = await (await GetGrpcClient(endpoint, objectType)).InvokeAsync(request);
                return response.Body.ToByteArray();
            }
        }

        /// <summary>
        /// Returns the bare operation when both tokens are blank; otherwise it joins them as
        /// operation/routing-version, and a null token becomes empty text. For example, "fetch"
        /// with version "v2" and no routing tag gives "fetch/-v2".
        /// </summary>
        private string CreateOperationTag(string operatation, string versionToken, string routingToken)
        {
            if (string.IsNullOrWhiteSpace(versionToken) && string.IsNullOrWhiteSpace(routingToken))
                return operatation;
            return operatation + "/" + routingToken + "-" + versionToken;
        }

        /// <summary>
        /// Reads the first DataPortalServerRoutingTagAttribute declared directly on the type,
        /// ignoring inherited ones; returns null when there is none, and CreateOperationTag treats
        /// that as blank.
        /// </summary>
        private string GetRoutingToken(Type objectType)
        {
            string result = null;
            object[] tags = objectType.GetCustomAttributes(typeof(DataPortalServerRoutingTagAttribute), false);
            if (tags.Any())
              result = ((DataPortalServerRoutingTagAttribute)tags[0]).RoutingTag;

            return result;
        }

        /// <summary>
        /// These three identity hooks let a subclass transform requests before serialization and
        /// responses after deserialization.
        /// </summary>
        protected virtual UpdateRequest ConvertRequest(UpdateRequest request) => request;

        protected virtual CriteriaRequest ConvertRequest(CriteriaRequest request) => request;

        protected virtual HttpResponse ConvertResponse(HttpResponse response) => response;

        /// <summary>
        /// Captures the ambient client context, global context, principal and cultures at call
        /// time. With Windows authentication a serialized null is sent as the principal; otherwise
        /// the current user is serialized.
        /// </summary>
        private CriteriaRequest GetBaseCriteriaRequest() => new CriteriaRequest
        {
            CriteriaData = null,
            ClientContext = MobileFormatter.Serialize(ApplicationContext.ClientContext),
            GlobalContext = MobileFormatter.Serialize(ApplicationContext.GlobalContext),
            Principal = ApplicationContext.AuthenticationType == "Windows" ? (byte[])MobileFormatter.Serialize(null) : (byte[])MobileFormatter.Serialize(ApplicationContext.User),
            ClientCulture = CultureInfo.CurrentCulture.Name,
            ClientUICulture = CultureInfo.CurrentUICulture.Name
        };

        /// <summary>
        /// Same ambient data as GetBaseCriteriaRequest; the thread cultures read here are the
        /// values CultureInfo.CurrentCulture and CurrentUICulture return there.
        /// </summary>
        private UpdateRequest GetBaseUpdateCriteriaRequest() => new UpdateRequest
        {
            ObjectData = null,
            ClientContext = MobileFormatter.Serialize(ApplicationContext.ClientContext),
            GlobalContext = MobileFormatter.Serialize(ApplicationContext.GlobalContext),
            Principal = ApplicationContext.AuthenticationType == "Windows" ? (byte[])MobileFormatter.Serialize(null) : (byte[])MobileFormatter.Serialize(ApplicationContext.User),
            ClientCulture = Thread.CurrentThread.CurrentCulture.Name,
            ClientUICulture = Thread.CurrentThread.CurrentUICulture.Name
        };
    }
}
