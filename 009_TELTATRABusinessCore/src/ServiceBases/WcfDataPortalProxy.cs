/*
 * Client-side CSLA data portal proxy that sends create, fetch, update and delete calls to the WCF
 * portal. `Execute` opens a new channel factory for each call and runs either the synchronous or
 * the asynchronous delegate. It closes or aborts the factory and returns the `DataPortalResult`,
 * rethrowing any exception the server put in the response. In async mode, fetch and update use
 * paged calls. A fetch sends the whole request and then pulls the response page by page. An update
 * splits the compressed request into `BytesPerPage` chunks that share one request id.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Csla;
using Csla.DataPortalClient;
using Csla.Server;
using Csla.Server.Hosts.WcfChannel;
using Csla.Threading;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Client;
using IWcfPortal = TELTATRA.BusinessCore.Interfaces.Client.IWcfPortal;

namespace TELTATRA.BusinessCore.ServiceBases
{
    public class WcfDataPortalProxy : WcfProxy, IDataPortalProxy, IDataPortalServer
    {
        /// <summary>
        /// Same constant the server uses when it slices fetch responses, so page offsets agree on
        /// both sides.
        /// </summary>
        protected int BytesPerPage { get { return WcfPortal.BytesPerPage; } }

        public async Task<DataPortalResult> Create(Type objectType, object criteria, DataPortalContext context, bool isSync)
        {
            var request = new CreateRequest(objectType, criteria, context);
            return await Execute(objectType, isSync,
                proxy => proxy.Create(request),
                proxy => proxy.CreateAsync(request));
        }

        /// <summary>
        /// Routed through `PerformFetch` so derived proxies can pass an `assembly` value to
        /// `Execute`.
        /// </summary>
        public virtual async Task<DataPortalResult> Fetch(Type objectType, object criteria, DataPortalContext context, bool isSync)
        {
            return await PerformFetch(objectType, criteria, context, isSync);
        }

        public async Task<DataPortalResult> Update(object obj, DataPortalContext context, bool isSync)
        {
            return await PerformUpdate(obj, context, isSync);
        }

        public async Task<DataPortalResult> Delete(Type objectType, object criteria, DataPortalContext context, bool isSync)
        {
            var request = new DeleteRequest(objectType, criteria, context);
            return await Execute(objectType, isSync,
                proxy => proxy.Delete(request),
                proxy => proxy.DeleteAsync(request));
        }

        #region Operations

        /// <summary>
        /// `assembly` is only forwarded to `GetWin911ChannelFactory`, and the base implementation
        /// there does not use it.
        /// </summary>
        protected virtual async Task<DataPortalResult> PerformFetch(Type objectType, object criteria, DataPortalContext context, bool isSync,
            string assembly = null)
        {
            var request = new FetchRequest(objectType, criteria, context);
            return await Execute(objectType, isSync, proxy => proxy.Fetch(request),
                proxy => ProcessPagedFetch(proxy, request),
                assembly);
        }

        protected virtual async Task<DataPortalResult> PerformUpdate(object obj, DataPortalContext context, bool isSync, string assembly = null)
        {
            var request = new UpdateRequest(obj, context);
            return await Execute(obj.GetType(), isSync, proxy => proxy.Update(request),
                proxy => ProcessPagedUpdate(proxy, request),
                assembly);
        }

        #endregion

        #region PagedData

        /// <summary>
        /// `RequestId` is never set here, and the server treats an empty id as the first request of
        /// a fetch.
        /// </summary>
        protected virtual async Task<WcfResponse> ProcessPagedFetch(IWcfPortal proxy, FetchRequest request)
        {
            var pagedRequest = new PagedRequest();

            using (var requestStream = await WcfPortalSerializer.Serialize(request, runInBackground: false, null))
            {
                pagedRequest.PageData = requestStream.ToArray();
            }

            var responsePaged = await proxy.FetchPagedAsync(pagedRequest);
            if (responsePaged.TotalPages == 1) return await WcfPortalSerializer.Deserialize<WcfResponse>(responsePaged.PageData, runInBackground: true);

            // The first reply already carries page 0, plus the request id and total page count
            // that the server assigned.
            var totalPages = responsePaged.TotalPages;
            var responses = new System.Collections.Generic.List<byte[]> { responsePaged.PageData };
            var page = 1;
            while (page < totalPages)
            {
                // The same object is sent back so it keeps the server's `RequestId` and
                // `TotalPages`, and `PageData` is cleared so the previous page is not uploaded
                // again. For example, with 3 total pages, pages 1 and 2 are requested, and the
                // server drops its stored stream when page 2 is read.
                responsePaged.PageData = null;
                responsePaged.Page = page;
                responsePaged = await proxy.FetchPagedAsync(responsePaged);
                responses.Add(responsePaged.PageData);
                page++;
            }
            // Concatenating the pages in order rebuilds the single compressed stream the server
            // produced.
            return await WcfPortalSerializer.Deserialize<WcfResponse>(responses.SelectMany(r => r).ToArray(), runInBackground: false);
        }

        protected virtual async Task<WcfResponse> ProcessPagedUpdate(IWcfPortal proxy, UpdateRequest request)
        {
            var requestId = Guid.NewGuid();
            byte[] byteResponse = null;

            // Before serializing, deferrable objects unload their non-dirty children, which keeps
            // them out of the payload.
            using (var stream = await WcfPortalSerializer.Serialize(request, runInBackground: false,
                data =>
                {
                    (data.Object as IDeferrable)?.UnloadNonDirtyChildren();
                }))
            {
                byte[] buffer = null;

                // For example, a 120,000,000-byte stream with 50,000,000 bytes per page gives 3
                // pages, and the last one holds 20,000,000 bytes.
                var pages = Convert.ToInt32(Math.Ceiling((decimal)stream.Length / BytesPerPage));
                var count = BytesPerPage;
                for (var page = 0; page < pages; page++)
                {
                    var isLast = page == (pages - 1);
                    var index = page * BytesPerPage;
                    // Only the last page gets an exact-size buffer. Earlier pages reuse one
                    // full-size buffer, which is safe because each upload is awaited before the
                    // next read.
                    if (isLast)
                    {
                        count = Convert.ToInt32(stream.Length - index);
                        buffer = new byte[count];
                    }
                    else if (buffer == null)
                    {
                        buffer = new byte[BytesPerPage];
                    }

                    stream.Position = index;
                    stream.Read(buffer, 0, count);

                    // The server returns null for every page but the last, so only the final reply
                    // is kept and deserialized.
                    byteResponse = await proxy.UpdatePagedAsync(new PagedRequest
                    {
                        Page = page,
                        PageData = buffer,
                        RequestId = requestId,
                        TotalPages = pages
                    });
                }

                return await WcfPortalSerializer.Deserialize<WcfResponse>(byteResponse, runInBackground: false);
            }
        }

        /// <summary>
        /// Server-side failures come back inside `response.Result` rather than as faults. They are
        /// logged here and rethrown on the client.
        /// </summary>
        protected virtual async Task<DataPortalResult> Execute(Type objectType, bool isSync, Func<IWcfPortal, WcfResponse> syncOperation, Func<IWcfPortal, Task<WcfResponse>> asyncOperation, string assembly = null)
        {
            var cf = GetWin911ChannelFactory(objectType, assembly);

            var proxy = GetWin911Proxy(cf);

            WcfResponse response;
            try
            {
                // On success the factory is closed. On any failure it is aborted, the error is
                // logged with the endpoint address, and the exception is rethrown unchanged.
                response = isSync ? syncOperation(proxy) : await asyncOperation(proxy);
                cf?.Close();
            }
            catch (Exception e)
            {
                Logger.LogException(e, 0, $"Executing WCFPortal operation for type '{objectType}' against '{cf?.Endpoint.Address.Uri}'");
                cf?.Abort();

                throw;
            }

            var result = response.Result;
            if (result is Exception error)
            {
                Logger.LogException(error, 0, $"Exception was received from server executing WCFPortal operation for type '{objectType}' against '{cf?.Endpoint.Address.Uri}'");
                throw error;
            }

            return (DataPortalResult)result;
        }

        protected virtual System.ServiceModel.ChannelFactory<IWcfPortal> GetWin911ChannelFactory(Type objectType, string assembly = null)
        {
            // When no data portal URL is configured, the factory is built from the `EndPoint`
            // configuration. Otherwise it is built from `Binding` and the configured URL.
            return string.IsNullOrEmpty(ApplicationContext.DataPortalUrlString) ?
                    new System.ServiceModel.ChannelFactory<IWcfPortal>(EndPoint) :
                    new System.ServiceModel.ChannelFactory<IWcfPortal>(Binding,
                    new System.ServiceModel.EndpointAddress(ApplicationContext.DataPortalUrl));
        }

        protected virtual IWcfPortal GetWin911Proxy(System.ServiceModel.ChannelFactory<IWcfPortal> cf)
        {
            return cf.CreateChannel(cf.Endpoint.Address);
        }

        #endregion
    }
}
