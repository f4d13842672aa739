/*
 * Base for collection editors that let the user add or copy items only while the stored record
 * count stays below a licence limit. After the subclass calls InitializeLicensing, the busy state
 * is shown whenever the licence is still loading or the collection is refreshing. The limit is
 * re-evaluated when the licence loads, the items are refreshed or a model loads. The evaluation
 * queries the total record count through a command and then updates the busy indicator,
 * IsAddAllowed and the copy button's visibility on the control's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Csla.Reflection;
using TELTATRA.ContractsCore;
using TELTATRA.BusinessCore;
using TELTATRA.BusinessCore.Commands;
using TELTATRA.BusinessCore.Exceptions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.StringResourceCore.Resources;
using TELTATRA.PresentationCore.Controls.CollectionEditor;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Licensing;

namespace TELTATRA.PresentationCore.Controls
{
    /// <summary>
    /// Provides unified editing functionality for all collections which require a license.
    /// </summary>
    /// <typeparam name="TObjectViewModel">Type defining the view model for the selected business object being edited in the collection.</typeparam>
    /// <typeparam name="TObject">Type defining the selected business object being edited in the collection.</typeparam>
    /// <typeparam name="TObjectCollection">Type representing a collection of business objects being edited in the collection.</typeparam>
    /// <typeparam name="TLicense">Type defining the licensing view required to use the editor.</typeparam>
    /// <typeparam name="TViewTemplate">Type defining the UserControl template defining this container.</typeparam>
    public abstract class LicensedCollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense, TViewTemplate> :
        CollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense, TViewTemplate>
        where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
        where TObject : IWin911BusinessBase
        where TObjectCollection : IWin911BusinessObjectCollection<TObject>
        where TLicense : LicenseViewBase<TLicense>
        where TViewTemplate : UserControl, ICollectionEditorTemplate, new()

    {
        /// <summary>
        /// Gets the license limit for this collection.
        /// </summary>
        protected abstract uint CollectionLimit { get; }
        /// <summary>
        /// Gets whether the extended source id is to be validated or not.
        /// </summary>
        protected abstract bool VerifySourceInfo { get; }
        /// <summary>
        /// Gets the optional system name if being validated.
        /// </summary>
        protected abstract string SystemName { get; }
        /// <summary>
        /// Gets the CollectionType for this collection.
        /// </summary>
        protected abstract string CollectionType { get; }
        /// <summary>
        /// Gets the DALFactoryType for this collection.
        /// </summary>
        protected abstract string DalFactoryType { get; }
        /// <summary>
        /// Gets the actual LicenseInfo object.
        /// </summary>
        protected abstract LicenseInfoBase<TLicense> LicenseInfoProvider { get; }

        /// <inheritdoc />
        protected LicensedCollectionEditor(ICollectionSelector collectionSelector)
            : base(collectionSelector)
        {
        }

        /// <summary>
        /// Initializes the license checking functionality.
        /// </summary>
        protected void InitializeLicensing()
        {
            // Shows the busy state only while the licence is still loading. An already loaded
            // licence is evaluated straight away below.
            if (!LicenseInfoProvider.IsLoaded)
            {
                UpdateControlsForLicenseEvaluation();
            }
            // Subscribes before checking IsLoaded, so a load that completes in between still
            // triggers an evaluation. The handlers are anonymous and cannot be removed, so this
            // method is meant to be called once per editor.
            LicenseInfoProvider.LicenseLoaded += (sender, args) => EvaluateLicense();
            if (LicenseInfoProvider.IsLoaded)
            {
                EvaluateLicense();
            }
            // A refresh hides the copy button and shows the busy indicator, and the finished
            // refresh evaluates the licence again.
            CollectionSelector.ItemsRefreshing += (sender, args) => UpdateControlsForLicenseEvaluation();
            CollectionSelector.ItemsRefreshed += (sender, args) => EvaluateLicense();
            CollectionSelector.ModelLoaded += (sender, args) => EvaluateLicense();
        }

        /// <summary>
        /// Evaluates the license for the current value, and updates the control to reflect the license status.
        /// </summary>
        protected virtual async void EvaluateLicense()
        {
            // Leaves the busy state as it is; the LicenseLoaded handler runs the evaluation once
            // the licence arrives.
            if (!LicenseInfoProvider.IsLoaded)
            {
                return;
            }

            // Counts records for the collection type and DAL factory, optionally checking the
            // extended source id for SystemName.
            var result = await GetBusinessObjectTotalCountCommand.ExecuteAsync(CollectionType, DalFactoryType,
                VerifySourceInfo, SystemName);
            // A failed count leaves the busy indicator shown and IsAddAllowed unchanged.
            if (!result.Succeeded)
            {
                return;
            }
            // Adding is allowed while the count is strictly below the limit. For example, with a
            // limit of 10, 9 records allow an add and 10 records do not; a limit of 0 never allows
            // one.
            var addAllowed = CollectionLimit > result.Result.TotalRecordCount;
            // Without a dispatcher there is no UI thread to update, so the result is dropped.
            if (Dispatcher == null)
            {
                return;
            }
            // Runs the control updates on the control's dispatcher thread, whichever thread the
            // await resumed on.
            await Dispatcher.InvokeAsync(() =>
            {
                licenseBusyIndicator.IsBusy = false;
                IsLicenseBusy = false;
                IsAddAllowed = addAllowed;
                CopyButton.Visibility = addAllowed ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Updates controls to reflect that we are checking the license.
        /// </summary>
        private void UpdateControlsForLicenseEvaluation()
        {
            // Hides copying while the check runs, so nothing is copied before the limit is known.
            IsLicenseBusy = true;
            CopyButton.Visibility = Visibility.Collapsed;
            licenseBusyIndicator.IsBusy = true;
        }

        /// <inheritdoc />
        public override void Refresh()
        {
            // The copy button stays hidden until the refresh completes and ItemsRefreshed
            // re-evaluates the licence.
            CopyButton.Visibility = Visibility.Collapsed;
            CollectionSelector?.RefreshCollection();
        }

        /// <inheritdoc />
        public override async Task ItemSaved()
        {
            CopyButton.Visibility = Visibility.Collapsed;
            // No refresh is started in multi-delete mode or when there is no selector, and then
            // the copy button stays collapsed.
            if (!_isMultiDeleteMode && CollectionSelector != null)
            {
                await CollectionSelector.RefreshCollection(new List<Guid>());
            }
        }
    }
}
