/*
 * Server-side WCF portal that pages large CSLA updates and fetches. Each call gets a fresh
 * instance, so the static dictionaries hold the in-progress pages between calls. Update pages are
 * collected by request id and page number until the last page arrives. They are then joined in
 * page order, checked for broken rules and applied. An `IWin911BusinessBase` result is replaced by
 * a newly fetched instance. A first fetch call (empty id) runs the fetch, and if the compressed
 * result is larger than `BytesPerPage` it stores the stream and serves the remaining pages on
 * later calls. The resolver writes a type's full name and assembly name into the serialized data.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using System.Threading.Tasks;
using Csla.Server.Hosts.WcfChannel;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.ServiceBases
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)] 
    public class WcfPortal : Csla.Server.Hosts.WcfPortal, IWcfPortal
    {
        /// <summary>
        /// Fifty million bytes per page, which the client proxy also reads.
        /// </summary>
        public const int BytesPerPage = 50000000;
        /// <summary>
        /// Keyed by request id, with an inner map from page index to that page's bytes.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, ConcurrentDictionary<int, byte[]>> _updateRequests = new ConcurrentDictionary<Guid, ConcurrentDictionary<int, byte[]>>();
        /// <summary>
        /// Fetch result streams kept under their request id until the last page is read.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, MemoryStream> _fetchRequests = new ConcurrentDictionary<Guid, MemoryStream>();


        public async Task<byte[]> UpdatePagedAsync(PagedRequest pagedRequest)
        {
            var totalPages = pagedRequest.TotalPages;
            var pageData = pagedRequest.PageData;
            var requestId = pagedRequest.RequestId;
            var currentPage = pagedRequest.Page;

            // A single-page update skips the dictionary entirely.
            if (totalPages == 1)
            {
                var response = await ProcessUpdateRequest(pageData);
                response = await ProcessUpdateResponse(response);
                return await SerializeResponse(response);
            }

            // The first page to arrive creates the page map, and later pages reuse it.
            var request = _updateRequests.AddOrUpdate(requestId,
                                key => new ConcurrentDictionary<int, byte[]>(),
                                (key, pages) => pages);

            // A page that is sent again replaces the earlier bytes for that index.
            request.AddOrUpdate(currentPage, pageData, (id, data) => pageData);

            // Assembly finishes only when the highest page number arrives, which relies on the
            // client sending pages in order.
            if ((currentPage + 1) != totalPages) return null;

            // The entry is removed before the count check, so an incomplete request does not stay
            // in memory.
            _updateRequests.TryRemove(requestId, out _);

            // For example, if 3 pages are expected but only pages 0 and 2 are stored, an error
            // response is returned instead of an update.
            if (request.Count != totalPages)
            {
                var message = $"Can not process request, expected pages {totalPages}, current request pages {request.Count}";
                return await SerializeResponse(new WcfResponse(new Csla.Server.DataPortalException(message, new Exception(message), new Csla.Server.DataPortalResult())));
            }

            Logger.Log(LogType.Important, 0, $"Processing {request.Count} pages");

            // `ConcurrentDictionary` gives no enumeration order, so the pages are sorted by index
            // before the bytes are joined.
            var combinedResponse = await ProcessUpdateRequest(request.OrderBy(r => r.Key).SelectMany(r => r.Value).ToArray());
            combinedResponse = await ProcessUpdateResponse(combinedResponse);
            return await SerializeResponse(combinedResponse);
        }

        /// <summary>
        /// Results that are not a `DataPortalResult` with an `IWin911BusinessBase` return object
        /// pass through unchanged. A returned error becomes a `DataPortalException`. Otherwise the
        /// return object is swapped for the result of `FetchNewInstance`, or for its error message
        /// if that fetch fails.
        /// </summary>
        private async Task<WcfResponse> ProcessUpdateResponse(WcfResponse previousResponse)
        {
            if (!(previousResponse.Result is Csla.Server.DataPortalResult response)) return previousResponse;

            if (!(response.ReturnObject is IWin911BusinessBase obj)) return previousResponse;

            if (response.Error != null)
            {
                var newResponse = new WcfResponse(new Csla.Server.DataPortalException(response.Error.Message, response.Error, new Csla.Server.DataPortalResult()));
                return newResponse;
            }

            var result = await obj.FetchNewInstance();
            if (result.Succeeded) return new WcfResponse(new Csla.Server.DataPortalResult(result.Result));

            return new WcfResponse(new Csla.Server.DataPortalException(result.Error, new Exception(result.Error), new Csla.Server.DataPortalResult()));
        }

        /// <summary>
        /// Errors are returned inside a `WcfResponse` instead of being thrown, so the client's
        /// `Execute` rethrows them.
        /// </summary>
        private async Task<WcfResponse> ProcessUpdateRequest(byte[] request)
        {
            try
            {
                var updateRequest = await WcfPortalSerializer.Deserialize<UpdateRequest>(request, runInBackground: false);

                // do not continue if object is invalid
                var businessObject = updateRequest.Object as IGetAllBrokenRules;
                if (businessObject != null)
                {
                    // wait for async rules to finish before checking validity
                    await businessObject.WaitUntilNotBusy();

                    if (!businessObject.IsValid)
                    {
                        var brokenRules = businessObject.RebuildAllBrokenRules();

                        var invalidPropMessage = new StringBuilder("Unable to update, object is invalid. \n\n");
                        foreach (var rule in brokenRules)
                        {
                            invalidPropMessage.AppendLine($"{rule.Description} | {rule.OriginProperty} | {rule.Property} | {rule.RuleName} | {rule.Severity}");
                        }
                        var invalidPropMessageString = invalidPropMessage.ToString();
                        var ex = new Exception(invalidPropMessageString);
                        return new WcfResponse(new Csla.Server.DataPortalException(invalidPropMessageString, ex, new Csla.Server.DataPortalResult()));
                    }
                }

                return await Update(updateRequest);
            }
            catch (Exception e)
            {
                var message = "Unable to process update paged request";
                Logger.LogException(e, 0, message);
                return new WcfResponse(new Csla.Server.DataPortalException(message, e, new Csla.Server.DataPortalResult()));
            }
        }

        private async Task<byte[]> SerializeResponse(object response)
        {
            try
            {
                using (var memoryStream = await WcfPortalSerializer.Serialize(response, runInBackground: false, null))
                {
                    return memoryStream.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e, 0, "Unable to serialize response");
                throw;
            }
        }

        /// <summary>
        /// An empty id starts a fetch. The last page removes and disposes the stored stream, and
        /// any other page is read from the stream that stays stored.
        /// </summary>
        public async Task<PagedRequest> FetchPagedAsync(PagedRequest pagedRequest)
        {
            if (pagedRequest.RequestId == Guid.Empty)
            {
                return await ProcessFirstRequest(pagedRequest);
            }

            // With `TotalPages` of 3, page 2 is the last.
            if (pagedRequest.Page == (pagedRequest.TotalPages - 1))
            {
                _fetchRequests.TryRemove(pagedRequest.RequestId, out var stream);
                pagedRequest.PageData = ReadFetchPage(stream, pagedRequest.Page, true);
                stream.Dispose();
                return pagedRequest;
            }

            _fetchRequests.TryGetValue(pagedRequest.RequestId, out var memoryStream);
            pagedRequest.PageData = ReadFetchPage(memoryStream, pagedRequest.Page, false);
            return pagedRequest;
        }

        private async Task<PagedRequest> ProcessFirstRequest(PagedRequest pagedRequest)
        {
            var stream = await ProcessFetchRequest(pagedRequest.PageData);

            pagedRequest.Page = 0;
            // A result that fits in one page gets no request id, and the client stops when it sees
            // `TotalPages` of 1.
            if (stream.Length <= BytesPerPage)
            {
                pagedRequest.PageData = stream.ToArray();
                pagedRequest.TotalPages = 1;
                stream.Dispose();
            }
            else
            {
                pagedRequest.RequestId = Guid.NewGuid();
                // For example, 120,000,000 bytes divided by 50,000,000 and rounded up gives 3
                // pages.
                pagedRequest.TotalPages = Convert.ToInt32(Math.Ceiling(stream.Length / (double)BytesPerPage));
                pagedRequest.PageData = ReadFetchPage(stream, 0, false);

                _fetchRequests.TryAdd(pagedRequest.RequestId, stream);
            }
            return pagedRequest;
        }

        /// <summary>
        /// Unlike the update path, failures here are logged and rethrown rather than returned in a
        /// response.
        /// </summary>
        private async Task<MemoryStream> ProcessFetchRequest(byte[] request)
        {
            try
            {
                var fetchRequest = await WcfPortalSerializer.Deserialize<FetchRequest>(request, runInBackground: false);
                var result = await Fetch(fetchRequest);
                return await WcfPortalSerializer.Serialize(result, runInBackground: false, null);
            }
            catch (Exception e)
            {
                Logger.LogException(e, 0, "Unable to process fetch paged request");
                throw;
            }
        }

        /// <summary>
        /// The page offset is `page * BytesPerPage`. For page 2 of 120,000,000 bytes, the offset is
        /// 100,000,000 and the last-page read takes the remaining 20,000,000.
        /// </summary>
        private byte[] ReadFetchPage(MemoryStream stream, int page, bool isLastPage)
        {
            var index = page * BytesPerPage;
            var count = isLastPage ? Convert.ToInt32(stream.Length - index) : BytesPerPage;
            var buffer = isLastPage ? new byte[count] : new byte[BytesPerPage];

            stream.Position = index;
            stream.Read(buffer, 0, count);

            return buffer;
        }
    }

    /// <summary>
    /// Resolves types by writing the CLR full name as the XML type name and the assembly full name
    /// as the namespace, so any loadable type can be read back without being declared as a known
    /// type.
    /// </summary>
    public class WcfPortalDataContractResolver : System.Runtime.Serialization.DataContractResolver
    {
        internal class TypeDictionary
        {
            public System.Xml.XmlDictionaryString TypeName { get; }
            public System.Xml.XmlDictionaryString TypeNameSpace { get; }

            public TypeDictionary(System.Xml.XmlDictionaryString typeName, System.Xml.XmlDictionaryString typeNameSpace)
            {
                this.TypeName = typeName;
                this.TypeNameSpace = typeNameSpace;
            }
        }

        /// <summary>
        /// Cached per resolver instance, and the serializer creates a new resolver for each call.
        /// </summary>
        private readonly ConcurrentDictionary<Type, TypeDictionary> _typesDictionary =
            new ConcurrentDictionary<Type, TypeDictionary>();

        public override bool TryResolveType(Type type, Type declaredType, System.Runtime.Serialization.DataContractResolver knownTypeResolver,
            out System.Xml.XmlDictionaryString typeName, out System.Xml.XmlDictionaryString typeNamespace)
        {
            var dictionary = _typesDictionary.GetOrAdd(type, key =>
            {
                // Types without a full name cache null and fall through to the default resolver.
                if (type.FullName == null) return null;
                var xmlDic = new System.Xml.XmlDictionary();
                var xmlTypeName = xmlDic.Add(type.FullName);
                var xmlTypeNamespace = xmlDic.Add(type.Assembly.FullName);
                return new TypeDictionary(xmlTypeName, xmlTypeNamespace);
            });

            if (dictionary == null) return knownTypeResolver.TryResolveType(type, declaredType, null, out typeName, out typeNamespace);

            typeName = dictionary.TypeName;
            typeNamespace = dictionary.TypeNameSpace;
            return true;
        }

        public override Type ResolveName(string typeName, string typeNamespace, Type declaredType, System.Runtime.Serialization.DataContractResolver knownTypeResolver)
        {
            var type = knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, null);
            // If the default resolver fails, the name and namespace are joined into an
            // assembly-qualified name for `Type.GetType`.
            if (type == null) type = Type.GetType(typeName + ", " + typeNamespace);

            return type;
        }
    }
}
