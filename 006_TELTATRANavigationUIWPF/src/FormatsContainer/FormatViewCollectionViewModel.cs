/*
 * Builds one merged, sorted collection of format views from every format-management module found
 * through composition. ComposeParts must run first, because it fills FormatManagers and
 * SourceFormatProviders from lazy exports. OnCompositionCompleted then picks the source format for
 * the shared SimpleFormatBuilder. RefreshVM refreshes each module's own collection view model
 * concurrently and merges the successful results into a new FormatViewCollection. Each failed
 * module adds a line to an error message and marks the result unsuccessful. Refreshing by id is
 * rejected with NotSupportedException, and the timestamped overload simply does a full refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Csla;

using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Navigation.Business.Interfaces;
using TELTATRA.PresentationCore.Attributes;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Interfaces.Formats;

using TELTATRA.PresentationCore.SimpleFormat;
using TELTATRA.PresentationCore.ViewModels;
using TELTATRA.Navigation.Strings.Resources;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
    public class FormatViewCollectionViewModel : Win911CollectionViewModelBase<FormatViewCollectionViewModel, FormatViewCollection>
    {
        /// <summary>
        /// Provider source type that is skipped when there are several providers to choose from.
        /// </summary>
        const string OpcDaModuleType = "OPCDA";

        public override void ComposeParts(ICompose compositionHost)
        {
            base.ComposeParts(compositionHost);

            FormatManagers = compositionHost.GetLazyExports<IFormatManagement, FormatManagementExportAttribute>().ToList();
            SourceFormatProviders = compositionHost.GetLazyExports<ISourceFormat, SourceFormatExportAttribute>().ToList();
        }

        protected override void OnCompositionCompleted()
        {
            base.OnCompositionCompleted();

            // With no providers SourceFormat becomes null. With exactly one, that provider is used
            // even if it is the excluded type.
            if (SourceFormatProviders.Count <= 1)
            {
                SimpleFormatBuilder.Singleton.SourceFormat = SourceFormatProviders?.FirstOrDefault()?.Value;
                return;
            }
            // Example: for providers "Beta", "OPCDA" and "Alpha", OPCDA is dropped and the string
            // ordering picks "Alpha". If every provider is OPCDA, SourceFormat becomes null.
            var sourceFormat = SourceFormatProviders
                .Where(p => p.Metadata.SourceType != OpcDaModuleType)
                .OrderBy(p => p.Metadata.SourceType)
                .FirstOrDefault();
            SimpleFormatBuilder.Singleton.SourceFormat = sourceFormat?.Value;

        }

        public override async Task<GenericResult> RefreshVM()
        {
            var result = await FetchAll();
            // Hands the already merged collection to RefreshAsync as a completed task, so no
            // second fetch happens. The returned result still carries any module errors.
            await RefreshAsync<FormatViewCollection>(() => Task.FromResult<FormatViewCollection>(result.Result));
            return result;
        }

        public override async Task<GenericResult> RefreshVM(System.DateTime lastFetchTime, List<System.Guid> deletedGuids)
        {
            // Ignores the timestamp and the deleted ids and reloads everything.
            return await RefreshVM();
        }

        public override Task<GenericResult> RefreshVM(Guid id)
        {
            return Task.FromResult(new GenericResult(new NotSupportedException()));
        }
        public override Task<GenericResult> RefreshVM(IEnumerable<Guid> ids)
        {
            return Task.FromResult(new GenericResult(new NotSupportedException()));
        }
        async Task<GenericResult<FormatViewCollection>> FetchAll()
        {
            // Starts one refresh per module, and WhenAll awaits them together, so the total wait
            // is set by the slowest module.
            var fetchTasks = FormatManagers.Select((formatManager) => FetchModuleAll(formatManager.Value.FormatCollectionEditor.Selector.ViewModel)).ToList();
            var allResults = await Task.WhenAll(fetchTasks);

            // Orders by Type, then Language, then Name. Views that share a type and language end
            // up in name order.
            var allFormatViews = allResults
                .Where(r => r.Succeeded)
                .SelectMany(r => r.Result)
                .OrderBy(f => f.Type)
                .ThenBy(f => f.Language)
                .ThenBy(f => f.Name)
                .ToList();

            var notSucceededList = allResults
                .Where(r => !r.Succeeded)
                .Select(r=>r.Error)
                .ToList();

            // The collection is created even when some modules failed, so the caller receives
            // partial data together with the error. If every module failed, it holds no views.
            var result = new GenericResult<FormatViewCollection>(await DataPortal.CreateAsync<FormatViewCollection>(allFormatViews));
            
            if (!notSucceededList.Any())
                return result;

            // The message is the header, a blank line, and then one line per failed module.
            var message = new StringBuilder(NavigationStringResources.Message_ErrorFetchingAllFormats + "\n\n");
            foreach (var m in notSucceededList)
            {
                message.AppendLine(m);
            }
            result.Succeeded = false;
            result.Error = message.ToString();
            return result;
        }
        async Task<GenericResult<List<IFormatView>>> FetchModuleAll(IFormatViewCollectionViewModel collectionViewModel)
        {
            var result = await collectionViewModel.RefreshVM();
            // On success the module's Model is copied into a new list. On failure only Error is
            // set, built from the module's Type and its own error text.
            return result.Succeeded ? 
                new GenericResult<List<IFormatView>>(collectionViewModel.Model.ToList()) : 
                new GenericResult<List<IFormatView>> { Error = string.Format(NavigationStringResources.Message_UnableToFetchFormatFor, collectionViewModel.Type,result.Error) };
        }


        /// <summary>
        /// Both lists are filled by ComposeParts. The empty initial lists mean Count can be read
        /// before composition without failing.
        /// </summary>
        public List<Lazy<IFormatManagement, FormatManagementExportAttribute>> FormatManagers { get; set; } = new();
        public List<Lazy<ISourceFormat, SourceFormatExportAttribute>> SourceFormatProviders { get; set; } = new();
    }
}
