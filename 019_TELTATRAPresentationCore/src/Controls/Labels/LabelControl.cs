/*
 * Lets a user pick more labels for an ILabelEditControl view model in a modal selection dialog.
 * ShowLabelWindow fetches all labels, hides those the view model already has, and opens the dialog
 * with the view model as its DataContext. Selector changes build up a pending list, and a true
 * dialog result passes each pending label to the view model. The dialog, selector and list are
 * built once and reused on every show.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.PresentationCore.Layouts.Elements;
using TELTATRA.PresentationCore.ViewModels;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls.Labels
{
    public class LabelControl<TLabelView, TCollectionViewModel, TViewCollection> : LabelEditTemplate
        where TLabelView : class, ILabel 
        where TCollectionViewModel : Win911CollectionViewModelBase<TCollectionViewModel, TViewCollection>, new() 
        where TViewCollection : IWin911BusinessObjectCollection, IEnumerable<TLabelView> 
    {
        #region Fields

        /// <summary>
        /// Built once in the constructor; its DataContext holds the view model that receives the
        /// added labels.
        /// </summary>
        private EditorDialog _browseWindow;
        private readonly LabelCollectionSelector<TLabelView, TCollectionViewModel, TViewCollection> _selector = new LabelCollectionSelector<TLabelView, TCollectionViewModel, TViewCollection>();
        /// <summary>
        /// Labels picked since the dialog last opened; they reach the view model only on a true
        /// dialog result.
        /// </summary>
        private readonly Collection<TLabelView> _addedLabels = new Collection<TLabelView>();

        #endregion

        #region Constructors

        public LabelControl()
        {
            PopulateBrowseWindow();
        }

        private void PopulateBrowseWindow()
        {
            _browseWindow = new EditorDialog()
            {
                Header = StringResources.Label_SelectLabels,
                Content = new ChildDialog(_selector),
                Height = 600,
                Width = 500
            };
            _browseWindow.Closed += _browseWindow_Closed;
            _selector.SelectionChanged += _selector_SelectionChanged;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Skips null entries, which the selection handler records for items that are not
        /// TLabelView.
        /// </summary>
        private void AddLabel(TLabelView? label)
        {
            if (label != null)
            {
                if(_browseWindow.DataContext is ILabelEditControl control)
                {
                    control.AddLabel(label);
                }
            }
        }

        #endregion

        #region Data Display

        public async void ShowLabelWindow(ILabelEditControl? vm)
        {
            if (vm == null)
            {
                return;
            }

            TViewCollection? labelCollection = default;

            try
            {
                labelCollection = await Csla.DataPortal.FetchAsync<TViewCollection>();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return;
            }
            // Runs only after a successful fetch, so a failed fetch returns before the list is
            // cleared or the dialog opens.
            _addedLabels.Clear();
            if (labelCollection != null)
            {
                // Keeps only labels whose Id matches none already on the view model: with fetched
                // Ids 1, 2, 3 and existing 2, the selector shows 1 and 3.
                var selections = labelCollection.Where(x => vm.Labels!.All(y => y.Id != x.Id)).ToList();
                _selector.SetCollection(new ObservableCollection<TLabelView>(selections));
            }
            _browseWindow.DataContext = vm;
            _browseWindow.ShowDialog();
        }

        #endregion

        #region Events

        private void _browseWindow_Closed(object? o, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            // Any other result drops the picks, and the next ShowLabelWindow clears them.
            if (e.DialogResult == true)
            {
                foreach (var label in _addedLabels)
                {
                    AddLabel(label);
                }
            }
        }

        private void _selector_SelectionChanged(object? o, SelectionChangeEventArgs e)
        {
            // Skips labels already pending, so each is added at most once.
            foreach (var label in e.AddedItems.Cast<object>().Select(item => item as TLabelView).Where(label => !_addedLabels.Contains(label)!))
            {
                _addedLabels.Add(label);
            }

            foreach (var role in e.RemovedItems.Cast<object>().Select(item => item as TLabelView))
            {
                _addedLabels.Remove(role);
            }
        }

        #endregion
    }
}
