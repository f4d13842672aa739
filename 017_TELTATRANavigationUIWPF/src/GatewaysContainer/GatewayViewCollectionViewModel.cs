namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    using TELTATRA.BusinessCore.Interfaces;
    using TELTATRA.BusinessCore.MessageData;
    using TELTATRA.Navigation.UI.WPF.Resources;
    using TELTATRA.PresentationCore.Interfaces;
    using TELTATRA.PresentationCore.ViewModels;

    public class GatewayViewCollectionViewModel : Win911CollectionViewModelBase<GatewayViewCollectionViewModel, GatewayViewCollection>
    {
        [ImportMany(AllowRecomposition = true, RequiredCreationPolicy = CreationPolicy.NonShared)]
        public ObservableCollection<Lazy<IGatewayManagement, IGatewayManagementMetadata>> GatewayManagers { get; set; } =
            new ObservableCollection<Lazy<IGatewayManagement, IGatewayManagementMetadata>>();

        protected override bool IsCompositionRequired => true;

        public override async Task<GenericResult> RefreshVM()
        {
            var result = await this.FetchAll();

            await base.RefreshAsync<GatewayViewCollection>(() => Task.FromResult(result.Result));

            return result;
        }

        /// <summary>
        /// Fetches all gateways again, since the gateways are always fetched as a whole.
        /// </summary>
        /// <param name="lastFetchTime">Not Used.</param>
        /// <param name="deletedGuids">Not Used.</param>
        /// <returns>The method result.</returns>
        public override async Task<GenericResult> RefreshVM(DateTime lastFetchTime, List<Guid> deletedGuids)
        {
            return await this.RefreshVM();
        }

        /// <summary>
        /// This is not currently supported and not required since we are always fetching all gateways
        /// </summary>
        /// <param name="id">The id of the new gateway to load.</param>
        /// <returns>The method result.</returns>
        public override Task<GenericResult> RefreshVM(Guid id)
        {
            return Task.FromResult(new GenericResult(new NotSupportedException()));
        }

        /// <summary>
        /// This is not currently supported and not required since we are always fetching all gateways
        /// </summary>
        /// <param name="ids">The ids of the new gateways to load.</param>
        /// <returns>The method result.</returns>
        public override Task<GenericResult> RefreshVM(IEnumerable<Guid> ids)
        {
            return Task.FromResult(new GenericResult(new NotSupportedException()));
        }

        private async Task<GenericResult<GatewayViewCollection>> FetchAll()
        {
            var result = await Task.WhenAll(
                             this.GatewayManagers.Select(
                                 gatewayManager => this.FetchModuleAll(gatewayManager.Value.Editor.Selector.ViewModel))
                                 .ToList());

            var gateways = result.Where(r => r.Succeeded).SelectMany(r => r.Result).ToList();
            var errors = result.Where(r => !r.Succeeded).Select(r => r.Error)
                             .ToList();

            var newResult = new GenericResult<GatewayViewCollection>(new GatewayViewCollection(gateways));

            if (!errors.Any())
            {
                return newResult;
            }

            var sb = new StringBuilder(NavigationStringResources.Message_ErrorFetchingAllGateways + "\n\n");

            foreach (var error in errors)
            {
                sb.AppendLine(error);
            }

            newResult.Succeeded = false;
            newResult.Error = sb.ToString();

            return newResult;
        }

        private async Task<GenericResult<List<IGatewayView>>> FetchModuleAll(IGatewayViewCollectionViewModel collectionViewModel)
        {
            var viewModelResult = await collectionViewModel.RefreshVM();

            if (!viewModelResult.Succeeded)
            {
                return new GenericResult<List<IGatewayView>>
                {
                    Error = string.Format(NavigationStringResources.Message_UnableToFetchGatewaysFor, collectionViewModel.Type, viewModelResult.Error)
                };
            }

            return new GenericResult<List<IGatewayView>>(collectionViewModel.Model.ToList());
        }
    }
}
