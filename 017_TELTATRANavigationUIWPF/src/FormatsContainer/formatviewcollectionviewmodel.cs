/*
 * Gathers the formats of every format manager found by MEF composition into one sorted collection.
 * Once composition completes, it picks the default source format for the shared
 * SimpleFormatBuilder. A full refresh asks every manager's selector view model to refresh at the
 * same time. It merges the successful lists, joins the failures into one error message, and loads
 * the merged collection into the base view model. Refreshes by id are not supported.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Navigation.UI.WPF.Resources;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Interfaces.Formats;
using TELTATRA.PresentationCore.SimpleFormat;
using TELTATRA.PresentationCore.ViewModels;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
    public class FormatViewCollectionViewModel :
        Win911CollectionViewModelBase<FormatViewCollectionViewModel, FormatViewCollection>
    {
        /// <summary>
        /// AllowRecomposition lets the container refill this collection when the catalog changes,
        /// and NonShared gives this importer its own manager instances. The Lazy wrappers create a
        /// manager only when FetchAll reads Value.
        /// </summary>
        [ImportMany(AllowRecomposition = true, RequiredCreationPolicy = CreationPolicy.NonShared)]
        public ObservableCollection<Lazy<IFormatManagement, IFormatManagementMetadata>> FormatManagers
        {
            get;
            set;
        } = new ObservableCollection<Lazy<IFormatManagement, IFormatManagementMetadata>>();

        [ImportMany(AllowRecomposition = true, RequiredCreationPolicy = CreationPolicy.NonShared)]
        public ObservableCollection<Lazy<ISourceFormat, ISourceFormatMetadata>> SourceFormatProviders { get; set; } =
            new ObservableCollection<Lazy<ISourceFormat, ISourceFormatMetadata>>();

        private const string OpcDaModuleType = "OPCDA";

        protected override bool IsCompositionRequired => true;

        protected override void OnCompositionCompleted()
        {
            base.OnCompositionCompleted();
            // With several providers, OPCDA is skipped and the lowest SourceType wins. For
            // example, OPCDA, SQL and File give File. If every provider is OPCDA, the source
            // becomes null. A single provider is used even if it is OPCDA, and no providers give
            // null.
            if (SourceFormatProviders.Count > 1)
            {
                var firstSource = SourceFormatProviders.Where(p => p.Metadata.SourceType != OpcDaModuleType)
                    .OrderBy(p => p.Metadata.SourceType).FirstOrDefault();
                SimpleFormatBuilder.Singleton.SourceFormat = firstSource?.Value;
            }
            else
            {
                SimpleFormatBuilder.Singleton.SourceFormat = SourceFormatProviders?.FirstOrDefault()?.Value;
            }
        }

        public override async Task<GenericResult> RefreshVM()
        {
            // The fetch runs first, and the base refresh gets a lambda that returns the
            // already-fetched collection. Partial results are therefore displayed even when
            // fetchAllResult reports errors.
            var fetchAllResult = await FetchAll();
            await RefreshAsync<FormatViewCollection>(() => Task.FromResult(fetchAllResult.Result));
            return fetchAllResult;
        }

        public override async Task<GenericResult> RefreshVM(DateTime lastFetchTime, List<Guid> deletedGuids)
        {
            // The timestamp and deleted ids are ignored, so every call does a full refresh.
            return await RefreshVM();
        }

        public override Task<GenericResult> RefreshVM(Guid id)
        {
            // This returns a failed result instead of throwing, so callers must check Succeeded.
            return Task.FromResult(new GenericResult(new NotSupportedException()));
        }

        public override Task<GenericResult> RefreshVM(IEnumerable<Guid> ids)
        {
            return Task.FromResult(new GenericResult(new NotSupportedException()));
        }

        private async Task<GenericResult<FormatViewCollection>> FetchAll()
        {
            // Task.WhenAll waits for all managers. If one task throws rather than returning a
            // failed result, the whole fetch faults.
            var results = await Task.WhenAll(FormatManagers.Select(async formatManager =>
                await FetchModuleAll(formatManager.Value.FormatCollectionEditor.Selector.ViewModel))
                .ToList());

            // Formats are ordered by Type, then Language, then Name. For example, two formats of
            // the same type and language are sorted by name.
            var formats =
                results.Where(r => r.Succeeded)
                    .SelectMany(r => r.Result)
                    .OrderBy(f => f.Type)
                    .ThenBy(f => f.Language)
                    .ThenBy(f => f.Name)
                    .ToList();

            var errors =
                results.Where(r => !r.Succeeded)
                .Select(r => r.Error).ToList();

            // The collection holds only the successful modules' formats. When some failed,
            // Succeeded is turned off here, so the caller gets partial data together with the
            // error text.
            var fullResult = new GenericResult<FormatViewCollection>(new FormatViewCollection(formats));
            if (errors.Any())
            {
                // The message starts with a header and a blank line, and each module error follows
                // on its own line.
                var sb = new StringBuilder(NavigationStringResources.Message_ErrorFetchingAllFormats + "\n\n");
                foreach (var error in errors)
                {
                    sb.AppendLine(error);
                }

                fullResult.Succeeded = false;
                fullResult.Error = sb.ToString();
            }

            return fullResult;
        }

        private async Task<GenericResult<List<IFormatView>>> FetchModuleAll(
            IFormatViewCollectionViewModel collectionViewModel)
        {
            // If the module's refresh fails, the result carries only an error message built from
            // the module Type and the refresh error.
            var getResult = await collectionViewModel.RefreshVM();
            if (!getResult.Succeeded)
            {
                return new GenericResult<List<IFormatView>>()
                {
                    Error = String.Format(NavigationStringResources.Message_UnableToFetchFormatFor, collectionViewModel.Type, getResult.Error)
                };
            }
            // ToList copies the Model's items into a new list, so later changes to the Model
            // collection do not alter this result.
            return new GenericResult<List<IFormatView>>(collectionViewModel.Model.ToList());
        }
    }
}
