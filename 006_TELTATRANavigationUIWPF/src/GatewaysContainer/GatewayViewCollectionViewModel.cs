/*
 * Builds one gateway list from every gateway module. `ComposeParts` must run first, because it
 * loads the lazy manager exports. A refresh then refreshes each manager's selector view model at
 * the same time and merges the successful lists into a `GatewayViewCollection` through the data
 * portal. Failed modules add to one combined error while the partial list is kept, and incremental
 * refreshes fall back to a full refresh.
 */
namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.ComponentModel.DataAnnotations;
    using Csla;

    using BusinessCore.Interfaces;
    using BusinessCore.MessageData;
    using PresentationCore.Attributes;
    using PresentationCore.Controls.ModuleTypeSelector;
    using PresentationCore.Interfaces;
    using PresentationCore.ViewModels;
    using Strings.Resources;

    public class GatewayViewCollectionViewModel : Win911CollectionViewModelBase<GatewayViewCollectionViewModel, GatewayViewCollection>
    {
        #region Properties

        /// <summary>
        /// Stays empty until `ComposeParts` runs; with no managers, `FetchAll` yields an empty
        /// collection and no error.
        /// </summary>
        public List<Lazy<IGatewayManagement, GatewayManagementExportAttribute>> GatewayManagers { get; set; } = new List<Lazy<IGatewayManagement, GatewayManagementExportAttribute>>();

        #endregion


        #region Constructors

        public GatewayViewCollectionViewModel()
        {
        }
        #endregion

        #region Methods

        public override void ComposeParts(ICompose compositionHost)
        {
            base.ComposeParts(compositionHost);

            GatewayManagers = compositionHost.GetLazyExports<IGatewayManagement, GatewayManagementExportAttribute>().ToList();
        }

        public override async Task<GenericResult> RefreshVM()
        {
            var result = new GenericResult<GatewayViewCollection>();
            // The closure overwrites `result`, so the caller gets the error text as well as the
            // collection, while the base refresh receives only the collection.
            await base.RefreshAsync<GatewayViewCollection>(async () =>
            {
                result = await FetchAll();
                return result.Result;
            });
            return result;
        }

        /// <summary>
        /// Ignores the time and the deleted ids and refreshes everything.
        /// </summary>
        public override async Task<GenericResult> RefreshVM(DateTime lastFetchTime, List<Guid> deletedGuids)
        {
            return await RefreshVM();
        }

        /// <summary>
        /// The refresh-by-id overloads return a failed result instead of throwing.
        /// </summary>
        public override Task<GenericResult> RefreshVM(Guid id)
        {
            return Task.FromResult(new GenericResult(new NotSupportedException()));        }

        public override Task<GenericResult> RefreshVM(IEnumerable<Guid> ids)
        {
            return Task.FromResult(new GenericResult(new NotSupportedException()));
        }

        async Task<GenericResult<GatewayViewCollection>> FetchAll()
        {
            // Reading `Value` creates each manager. `WhenAll` keeps the managers' order in the
            // results, so gateways merge in export order.
            var fetches = await Task.WhenAll(GatewayManagers.Select(gatewayManager => FetchModuleAll(gatewayManager.Value.Editor.Selector.ViewModel)).ToList());

            var gateways = fetches.Where(r => r.Succeeded).SelectMany(r => r.Result).ToList();
            var notSucceededList = fetches.Where(r => !r.Succeeded).Select(r => r.Error).ToList();
            // Built before errors are checked, so a partial failure still returns the gateways
            // that did load.
            var result = new GenericResult<GatewayViewCollection>(await Csla.DataPortal.CreateAsync<GatewayViewCollection>(gateways));
            if (!notSucceededList.Any())
                return result;
            // For two failed modules the error reads: the header, a blank line, then each module's
            // message on its own line.
            var message = new StringBuilder(NavigationStringResources.Message_ErrorFetchingAllGateways + "\n\n");
            foreach (var s in notSucceededList)
                message.AppendLine(s);
            result.Succeeded = false;
            result.Error = message.ToString();
            return result;
        }

        /// <summary>
        /// A failed refresh returns only an error naming the module's `Type` and the underlying
        /// error; on success it returns a copy of that module's items as a list.
        /// </summary>
        async Task<GenericResult<List<IGatewayView>>> FetchModuleAll(IGatewayViewCollectionViewModel collectionViewModel)
        {
 
            var result =  await collectionViewModel.RefreshVM();
            if (!result.Succeeded)
                return new GenericResult<List<IGatewayView>>(){Error = string.Format(NavigationStringResources.Message_UnableToFetchGatewaysFor, collectionViewModel.Type, result.Error)};
            return new GenericResult<List<IGatewayView>>(collectionViewModel.Model.ToList());
        }

        #endregion
    }
}
