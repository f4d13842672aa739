/*
 * Client-side data portal proxy that sends fetch and update calls over WCF, sending each business
 * type to a per-module service address and choosing between two serializers. UpdatePaths fills a
 * static map from module type key to portal URL. GetWin911ChannelFactory matches an object's
 * assembly name against those keys to pick the endpoint and the serializer. PerformFetch and
 * PerformUpdate wrap their requests and hand them to Execute. Execute opens the proxy, runs either
 * the direct call or a paged call, and turns the server's reply into a result or a thrown
 * exception. Paged calls split or join byte pages so large payloads travel in pieces.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Csla.Server;
using Csla.Server.Hosts.WcfChannel;
using TELTATRA.BusinessCore.Commands;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Client;
using TELTATRA.BusinessCore.ServiceBases;

namespace TELTATRA.Navigation.UI.WPF
{
    public class DataPortalProxy : WcfDataPortalProxy
    {
        /// <summary>
        /// Maps a module type key to its portal URL. UpdatePaths writes it and every call reads it,
        /// so it is static and concurrent and shared by all proxy instances.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> ModuleServiceDictionary = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Module keys whose traffic uses the NetDataContractSerializer-based Serialize and
        /// Deserialize below instead of WcfPortalSerializer.
        /// </summary>
        private static readonly IReadOnlyList<string> NetSerializerModules = new[] { "TELTATRA.Source.WebStudio", "TELTATRA.Source.FTAE", "TELTATRA.Source.InTouch", "TELTATRA.Source.ArchestrA", "TELTATRA.Source.Cimplicity","TELTATRA.Source.OpcDa", "TELTATRA.Source.OpcUa", "TELTATRA.Source.iFIX" };

        /// <summary>
        /// Overload for callers that don't need the serializer choice; it discards the flag.
        /// </summary>
        protected override ChannelFactory<IWcfPortal> GetWin911ChannelFactory(Type objectType, string assembly = null)
        {
            var useNetSerializer = false;
            var channelFactory = GetWin911ChannelFactory(objectType, out useNetSerializer, assembly);
            return channelFactory;
        }

        /// <summary>
        /// Starts from the default EndPoint. When the assembly name contains a registered module
        /// key, it swaps in that module's URL; the name is the given one, or the object type's own
        /// assembly name when that is null or empty. Matching is by substring and stops at the
        /// first hit found while enumerating. Example: key "Mod.A" matches assembly
        /// "Mod.A.Business".
        /// </summary>
        protected virtual ChannelFactory<IWcfPortal> GetWin911ChannelFactory(Type objectType, out bool useNetSerializer, string assembly =null)
        {
            useNetSerializer = false;
            var channelFactory = new ChannelFactory<IWcfPortal>(EndPoint);

            // With no type there is no module to match, so the default endpoint and the default
            // serializer are kept.
            if (objectType == null) return channelFactory;

            var objectAssembly = string.IsNullOrEmpty(assembly)
                ? objectType.Assembly.GetName().Name
                : assembly;

            foreach (var kvp in ModuleServiceDictionary)
            {
                if (!objectAssembly.Contains(kvp.Key))
                    continue;

                // The serializer flag follows the matched key, so a type with no matching key uses
                // WcfPortalSerializer.
                useNetSerializer = NetSerializerModules.Contains(kvp.Key);

                var endpointAddress = channelFactory.Endpoint.Address;

                // A new EndpointAddress is built with the module URI, keeping the configured
                // identity and headers so only the address changes.
                channelFactory.Endpoint.Address = new EndpointAddress(new Uri(kvp.Value), endpointAddress.Identity, endpointAddress.Headers);

                break;
            }
            return channelFactory;
        }

        /// <inheritdoc />
        protected override async Task<DataPortalResult> PerformFetch(Type objectType, object criteria, DataPortalContext context, bool isSync, string assembly)
        {
            var request = new FetchRequest(objectType, criteria, context);

            // Synchronous requests use the direct call and asynchronous ones the paged path; both
            // share the same request object.
            return await Execute(objectType, isSync,
                r => r.Fetch(request),
                (r, n) => ProcessPagedFetch(r, n, request),
                assembly);
        }

        /// <inheritdoc />
        protected override async Task<DataPortalResult> PerformUpdate(object obj, DataPortalContext context, bool isSync, string assembly)
        {
            UpdateRequest request = null;
            try
            {
                request = new UpdateRequest(obj, context);

                // The assembly comes from the object, not the assembly parameter. For anything
                // other than a total-count command it is empty, so routing falls back to the
                // object's own assembly name.
                return await Execute(obj.GetType(), isSync,
                    r => r.Update(request),
                    (r, n) => ProcessPagedUpdate(r, n, request),
                    GetModuleAssemblyFromCoreObj(obj));
            }
            catch (Exception)
            {
                // The paged update unloads non-dirty children of an IDeferrable while serializing,
                // so on any failure they are restored before rethrowing.
                if (obj is IDeferrable deferrable)
                    deferrable.RestoreChildren();
                throw;
            }
        }

        /// <summary>
        /// Sends the whole serialized request as the first page, and the reply tells how many pages
        /// the response has. With one page the reply is deserialized at once; otherwise pages 1 to
        /// TotalPages-1 are fetched in order and their bytes joined before deserializing. Example:
        /// TotalPages 3 gives calls for pages 0, 1 and 2 and one combined buffer.
        /// </summary>
        protected virtual async Task<WcfResponse> ProcessPagedFetch(IWcfPortal proxy, bool useNetSerializer,
            FetchRequest request)
        {
            var page1Response = new PagedRequest();
            using (MemoryStream stream = useNetSerializer ? await Serialize(request, false, null) : await WcfPortalSerializer.Serialize(request, false, null))
            {

                // ToArray copies the whole buffer regardless of the stream position left by
                // serialization.
                page1Response.PageData = stream.ToArray();
            }

            page1Response = await proxy.FetchPagedAsync(page1Response);

            if (page1Response.TotalPages == 1)
                return useNetSerializer ? await Deserialize<WcfResponse>(page1Response.PageData, false) : await WcfPortalSerializer.Deserialize<WcfResponse>(page1Response.PageData, false);

            var totalPages = page1Response.TotalPages;
            var responses = new List<byte[]> { page1Response.PageData };

            for (var page = 1; page < totalPages; page++)
            {
                // The returned object is reused for the next request, so any fields the server set
                // on it go back unchanged; clearing PageData stops the first request's payload
                // being resent.
                page1Response.PageData = null;
                page1Response.Page = page;

                page1Response = await proxy.FetchPagedAsync(page1Response);

                responses.Add(page1Response.PageData);
            }

            return useNetSerializer ? await Deserialize<WcfResponse>(responses.SelectMany(r => r).ToArray(), false) : await WcfPortalSerializer.Deserialize<WcfResponse>(responses.SelectMany(r => r).ToArray(), false);
        }

        /// <summary>
        /// Splits the serialized request into pages of BytesPerPage bytes that share one RequestId
        /// and sends them in order; only the reply to the last page is deserialized. Example: with
        /// BytesPerPage 1000 and a 2500-byte stream, pages is 3, read from positions 0, 1000 and
        /// 2000, and the last page is 500 bytes.
        /// </summary>
        protected virtual async Task<WcfResponse> ProcessPagedUpdate(IWcfPortal proxy, bool useNetSerializer, UpdateRequest request)
        {
            var requestId = Guid.NewGuid();
            byte[] byteResponse = null;
            // The callback runs before writing, so non-dirty children are left out of the payload;
            // PerformUpdate restores them if the call fails.
            using (MemoryStream stream = useNetSerializer
                ? await Serialize(request, false, data => (data.Object as IDeferrable)?.UnloadNonDirtyChildren())
                : await WcfPortalSerializer.Serialize(request, false,
                    data => (data.Object as IDeferrable)?.UnloadNonDirtyChildren()))
            {
                byte[] pageData = null;
                
                var pages = Convert.ToInt32(Math.Ceiling(stream.Length / (double)BytesPerPage));
                var length = BytesPerPage;
                for (int page = 0; page < pages; page++)
                {
                    var isLast = page == pages - 1;

                    var position = page * BytesPerPage;

                    // The last page gets its own right-sized buffer. Earlier pages share one
                    // full-size buffer that is refilled only after the previous page's call has
                    // completed.
                    if (isLast)
                    {
                        length = Convert.ToInt32(stream.Length - position);
                        pageData = new byte[length];
                    }
                    else if (pageData == null)
                        pageData = new byte[BytesPerPage];

                    // Serialization leaves the stream at its end, so each read first seeks to the
                    // page's start.
                    stream.Position = position;
                    stream.Read(pageData, 0, length);


                    byteResponse = await proxy.UpdatePagedAsync(new PagedRequest
                    {
                        Page = page,
                        PageData = pageData,
                        RequestId = requestId,
                        TotalPages = pages
                    });
                }
            }

            return useNetSerializer ? await Deserialize<WcfResponse>(byteResponse, false) : await WcfPortalSerializer.Deserialize<WcfResponse>(byteResponse, false);
        }

        /// <summary>
        /// Picks the endpoint and serializer, then runs the synchronous operation or the
        /// asynchronous paged one. On success the channel factory is closed; on failure the error
        /// is logged with the type and target URI and the factory is aborted. A reply whose Result
        /// is an exception is logged and thrown here, and any other Result is cast to
        /// DataPortalResult.
        /// </summary>
        protected virtual async Task<DataPortalResult> Execute(Type objectType, bool isSync, Func<IWcfPortal, WcfResponse> syncOperation,
            Func<IWcfPortal, bool, Task<WcfResponse>> asyncOperation, string assembly = null)
        {
            var channelFactory = GetWin911ChannelFactory(objectType, out var useNetSerializer, assembly);

            var portal = GetWin911Proxy(channelFactory);

            WcfResponse response;
            try
            {
                response = isSync
                    ? syncOperation(portal)
                    : await asyncOperation(portal, useNetSerializer);

                channelFactory?.Close();
            }
            catch (Exception e)
            {
                Logger.LogException(e, 0, $"Executing WCFPortal operation for type '{objectType}' against '{channelFactory?.Endpoint.Address.Uri}'");

                // Abort rather than Close, because Close on a faulted channel throws.
                channelFactory?.Abort();

                throw;
            }

            if (!(response.Result is Exception exception))
                return (DataPortalResult)response.Result;
            
            Logger.LogException(exception, 0, $"Exception was received from server executing WCFPortal operation for type '{objectType}' against '{channelFactory?.Endpoint.Address.Uri}'");

            throw exception;

        }

        /// <summary>
        /// Registers each module that has both a type key and a relative path, deriving its portal
        /// URL from the path. An existing key is overwritten, so calling again with updated modules
        /// re-routes later requests.
        /// </summary>
        public static void UpdatePaths(List<ModuleUiComponentDto> modules)
        {
            foreach (var module in modules.Where(m =>
                !string.IsNullOrWhiteSpace(m.Type) && !string.IsNullOrWhiteSpace(m.RelativePath)))
            {
                var servicePath = GetPortalUrl(GetBasePath(module.RelativePath));

                ModuleServiceDictionary.AddOrUpdate(module.Type, servicePath, (s, s1) => servicePath);
            }
        }
        /// <summary>
        /// Trailing slashes are trimmed first so the service name is joined with exactly one slash.
        /// </summary>
        private static string GetPortalUrl(string linkPath)
        {
            return linkPath.TrimEnd('/') + "/NetWcfPortal.svc";
        }

        /// <summary>
        /// Cuts the path at the last "/ClientBin", or else at the last "/GuiHostService". When
        /// neither is found past the first character, the path is kept whole. Example:
        /// "mod/ClientBin/app.xap" becomes "mod", and GetPortalUrl then gives
        /// "mod/NetWcfPortal.svc".
        /// </summary>
        private static string GetBasePath(string linkPath)
        {
            var index = linkPath.LastIndexOf("/ClientBin", StringComparison.Ordinal);

            if (index <= 0)
                index = linkPath.LastIndexOf("/GuiHostService", StringComparison.Ordinal);

            return index <= 0 ? linkPath : linkPath.Substring(0, index);
        }

        /// <summary>
        /// For a total-count command, returns the text after the first comma of DalFactoryType,
        /// keeping any leading space; with no comma the whole string is returned. Any other object,
        /// or an exception while cutting, gives an empty string.
        /// </summary>
        private string GetModuleAssemblyFromCoreObj(object obj)
        {
            string module;
            if (obj is GetBusinessObjectTotalCountCommand totalCount)
            {
                try { module = totalCount.DalFactoryType.Substring(totalCount.DalFactoryType.IndexOf(',') + 1); }
                catch { module = string.Empty; }
            }
            else { return string.Empty; }
            return module;
        }

        /// <summary>
        /// Reads binary XML with the NetDataContractSerializer; maximum reader quotas let large
        /// payloads such as joined fetch pages be read.
        /// </summary>
        public static async Task<T> Deserialize<T>(byte[] byteArray, bool runInBackground)
        {
            return await Run.Execute(runInBackground, () =>
            {
                var serializer = new System.Runtime.Serialization.NetDataContractSerializer();
                using (var ms = new MemoryStream(byteArray))
                using (var xtr = System.Xml.XmlDictionaryReader.CreateBinaryReader(ms, System.Xml.XmlDictionaryReaderQuotas.Max))
                    return (T)serializer.ReadObject(xtr);
            });
        }

        /// <summary>
        /// Runs the optional callback, then writes the data as binary XML. The stream is returned
        /// undisposed and positioned at its end, so the caller owns it and must seek or use
        /// ToArray.
        /// </summary>
        public static async Task<MemoryStream> Serialize<T>(T data, bool runInBackground, Action<T> beforeSerializing)
        {
            return await Run.Execute(runInBackground, () =>
            {
                beforeSerializing?.Invoke(data);
                var serializer = new System.Runtime.Serialization.NetDataContractSerializer();
                var ms = new MemoryStream();
                using (var xtw = System.Xml.XmlDictionaryWriter.CreateBinaryWriter(ms, null, null, false))
                {
                    serializer.WriteObject(xtw, data);
                    xtw.Flush();
                }
                return ms;
            });
        }
    }
}
