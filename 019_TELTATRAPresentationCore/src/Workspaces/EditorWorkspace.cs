/*
 * Hosts a record list (the collection editor) and a detail form (the editor form) and keeps them
 * in step. As the user picks a record, the list raises ModelChanging and ModelChanged, and the
 * workspace swaps in the new view model, chooses view or edit mode and shows or hides the document
 * area. Mode flows from the Mode property through ReflectMode to the list, the form and the
 * toolbar buttons. Save, cancel, copy and delete either go through the view model or are handed to
 * the collection editor, and a finished save reselects the saved record. A left-hand list
 * collapses itself while a record has edits and can be peeked at by hovering an expand button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Csla.Core;
using Csla.Xaml;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.WPF.Workspaces;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Workspaces
{
    /// <summary>
    /// Layout elements come from the EditorWorkspaceTemplate content and are exposed below as
    /// pass-through properties. Derived workspaces change behaviour by overriding the protected
    /// virtual handlers and by setting the protected flags.
    /// </summary>
    public class EditorWorkspace : TemplateControl<EditorWorkspaceTemplate>,
        INotifyPropertyChanged,
        IEditorWorkspace,
        INavigationControl,
        IInvalidateWorkspaces,
        IChildDisplayProvider,
        IDisposable
    {
        /// <summary>
        /// Records why the left list is collapsed. Dirty means the workspace collapsed it because
        /// the record has edits, so it may reopen it once they are gone. Manual means the user
        /// collapsed it, and it stays collapsed. None means neither rule applies.
        /// </summary>
        private enum CollapsedType
        {
            None = 0,
            Dirty = 1,
            Manual = 2
        }

        private DisplayMode _mode;
        private IWin911ViewModel _viewModel;
        private ICollectionEditor _collectionEditor;
        private IEditorForm _editorForm;
        private CollapsedType _collapsedType;

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check, as
        /// OnWorkspacesInvalidated and the forwarding lambda in the CollectionEditor setter do.
        /// </summary>
        public event EventHandler<InvalidatedWorkspacesEventArgs> WorkspacesInvalidated =
            (sender, args) => { };

        /// <summary>
        /// One-shot timer used for polling in SetCurrentSelection. Each polling step disposes the
        /// previous timer before it creates the next one, so one tick at most is pending.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// A single retry budget shared by both polling phases: waiting for the list view model,
        /// then waiting for a full collection. At 1500 attempts of 500 ms each, the search gives up
        /// after about 750 seconds, resets the count and never calls the caller's callback.
        /// </summary>
        private int _timerCount;
        private const int MAX_TIMER_COUNT = 1500;

        /// <summary>
        /// These flags start true, matching the constructor's Click subscriptions. This lets the
        /// HasCopyButton and HasDeleteButton setters add or remove each handler exactly once per
        /// change.
        /// </summary>
        private bool _hasCollectionEditor = true;
        private bool _hasCopyButton = true;
        private bool _hasDeleteButton = true;

        /// <summary>
        /// Subscribes the toolbar buttons and the expand-list button. Every button property reads
        /// through ContentControl, so the template content must already exist at this point.
        /// </summary>
        public EditorWorkspace()
        {
            SaveButton.Click += SaveButtonClick;
            CancelButton.Click += CancelButton_Click;
            EditButton.Click += EditButton_Click;
            DeleteButton.Click += DeleteButton_Click;
            CopyButton.Click += CopyButton_Click;
            Loaded += OnLoaded;

            ContentControl.ExpandListButton.MouseMove += HandleExpandListButtonMouseMove;
            ContentControl.ExpandListButton.Click += HandleExpandListButtonClick;
        }

        #region Properties

        #region Controls

        #region StockControlProperties

        /// <summary>
        /// Three hosts for the list. The CollectionEditor setter puts the editor into the one
        /// matching its DisplayType, and the visibility methods show only that one.
        /// </summary>
        internal ContentPresenter CollectionEditorLeftContainer =>
            ContentControl.CollectionEditorLeftContainer;

        internal ContentPresenter CollectionEditorTopContainer =>
            ContentControl.CollectionEditorTopContainer;

        internal ContentPresenter CollectionEditorCenterContainer =>
            ContentControl.CollectionEditorCenterContainer;

        internal ContentPresenter EditorFormContainer => ContentControl.EditorFormContainer;

        internal RadTransitionControl RightPanel => ContentControl.RightPanel;

        internal Popup RightPanelPopup => ContentControl.RightPopupContainer;

        internal Grid LayoutRoot => ContentControl.LayoutRoot;

        internal Grid LicenseExpirationOverlay => ContentControl.LicenseExpirationOverlay;

        internal TextBlock LicenseExpirationOverlayText =>
            ContentControl.LicenseExpirationOverlayText;

        public Border DocumentHost => ContentControl.DocumentHost;

        public Border StatusBar => ContentControl.StatusBar;

        internal ItemsControl BrokenRulesList => ContentControl.BrokenRulesList;

        public Border ReadOnlyStatus => ContentControl.ReadOnlyStatus;

        public StackPanel Toolbar => ContentControl.Toolbar;

        public RadButton SaveButton => ContentControl.SaveButton;

        public RadButton DeleteButton => ContentControl.DeleteButton;

        public RadButton CopyButton => ContentControl.CopyButton;

        public RadButton TestButton => ContentControl.TestButton;

        public RadButton CancelButton => ContentControl.CancelButton;

        internal Grid EditButtonGrid => ContentControl.EditButtonGrid;

        internal Viewbox EditButtonContainer => ContentControl.EditButtonContainer;

        public RadButton EditButton => ContentControl.EditButton;

        internal ToolTip EditToolTip => ContentControl.EditToolTip;

        public RadSplitContainer RightPaneSplitContainer => ContentControl.RightPaneSplitContainer;

        public RadPaneGroup RightPaneGroup => ContentControl.RightPaneGroup;

        internal ScrollViewer LicenseWarningPane => ContentControl.LicenseWarningPane;

        internal TextBlock LicenseWarningText => ContentControl.LicenseWarningText;

        public RadBusyIndicator BusyIndicator => ContentControl.BusyIndicator;

        #endregion StockControlProperties

        #endregion Controls

        #endregion Properties

        #region Methods

        /// <summary>
        /// True only in edit mode, when the DataContext is an IWin911ViewModel reporting CanCancel.
        /// In view mode it is false even if the view model holds changes.
        /// </summary>
        public bool HasChanges =>
            Mode == DisplayMode.Edit && DataContext is IWin911ViewModel vm && vm.CanCancel;

        /// <summary>
        /// Leaves an open edit through the normal cancel path, so the user is asked to confirm if
        /// there are unsaved changes, and then refreshes the list.
        /// </summary>
        public virtual void Reset()
        {
            if (ViewModel != null && Mode == DisplayMode.Edit)
            {
                CancelButton_Click(null, null);
            }

            CollectionEditor?.Refresh();
        }

        /// <summary>
        /// Selects the record with the given id once the list is ready, in two timer-driven phases.
        /// First it waits until the selector's view model is initialised, then until its collection
        /// is fully loaded. If the selector's model is not an IWin911BusinessObjectCollection,
        /// nothing is selected and the callback is never called.
        /// </summary>
        public void SetCurrentSelection(Guid id, EventHandler<EventArgs> callback)
        {
            // Resetting here gives each request the full retry budget, which both phases share.
            _timerCount = 0;
            GetCollectionVm((sender, args) =>
            {
                if (!(((IViewModel)sender).Model is IWin911BusinessObjectCollection model))
                {
                    return;
                }

                SetCurrentSelection(id, model, callback);
            });
        }

        /// <summary>
        /// Checks IsViewModelInitialized and, if the view model is not ready, schedules itself
        /// again after 500 ms. System.Threading.Timer fires on a pool thread, so the retry is sent
        /// back to the UI thread through the Dispatcher before it touches any controls. A period of
        /// Timeout.Infinite makes each timer fire only once.
        /// </summary>
        private void GetCollectionVm(EventHandler<System.EventArgs> callback)
        {
            DisposeTimer();
            if (CollectionEditor.CollectionSelector.IsViewModelInitialized)
            {
                callback.Invoke(CollectionEditor.CollectionSelector.DataContext, System.EventArgs.Empty);
            }
            else
            {
                // The post-increment compares before counting. With a count of 0 the check is 1500
                // > 0 and the count becomes 1; the 1501st check sees 1500 > 1500 fail and stops
                // polling.
                if (MAX_TIMER_COUNT > _timerCount++)
                {
                    _timer = new Timer(_ =>
                            Dispatcher.InvokeAsync(() => GetCollectionVm(callback)),
                        null, 500, Timeout.Infinite);
                }
                else
                {
                    _timerCount = 0;
                }
            }
        }

        /// <summary>
        /// Selection is attempted only on a full collection, so the id is looked up among all
        /// records; until then polling continues on the same budget. The callback runs even if
        /// TrySelectItem returns false.
        /// </summary>
        private void SetCurrentSelection(Guid id, IWin911BusinessObjectCollection model,
            EventHandler<EventArgs> callback)
        {
            DisposeTimer();
            if (model.IsFullCollection)
            {
                CollectionEditor.TrySelectItem(id);
                callback.Invoke(this, EventArgs.Empty);
            }
            else
            {
                CreateTimer(id, model, callback);
            }
        }

        /// <summary>
        /// Disposing stops a pending tick. The field keeps the disposed instance until a new timer
        /// replaces it or Dispose clears it.
        /// </summary>
        private void DisposeTimer()
        {
            _timer?.Dispose();
        }

        private void CreateTimer(Guid id, IWin911BusinessObjectCollection model,
            EventHandler<EventArgs> callback)
        {
            if (MAX_TIMER_COUNT > _timerCount++)
            {
                _timer = new Timer(_ =>
                        Dispatcher.InvokeAsync(() => SetCurrentSelection(id, model, callback)),
                    null, 500, Timeout.Infinite);
            }
            else
            {
                _timerCount = 0;
            }
        }

        #endregion Methods

        #region Collection Editor

        /// <summary>
        /// An editor form that is always editable forces edit mode on the whole workspace.
        /// </summary>
        public bool IsAlwaysEdit => _editorForm is {IsAlwaysEditMode: true};

        public DisplayMode Mode
        {
            get => _mode;
            set
            {
                // An always-edit form overrides any requested value, so setting View is ignored.
                // ReflectMode then pushes the result to the list, the form and the buttons.
                _mode = IsAlwaysEdit ? DisplayMode.Edit : value;
                ReflectMode();
            }
        }

        /// <summary>
        /// Swapping the editor detaches the old one's change and collapse handlers before wiring
        /// the new one, so an old list can no longer replace the current view model.
        /// </summary>
        public ICollectionEditor CollectionEditor
        {
            get => _collectionEditor;
            set
            {
                if (_collectionEditor != null)
                {
                    // ensure old event handler is removed
                    _collectionEditor.ModelChanged -= CollectionEditorModelChanged;
                    _collectionEditor.ModelChanging -= CollectionEditorModelChanging;
                    _collectionEditor.Collapse -= CollectionEditorCollapse;
                }

                _collectionEditor = value;

                // Runs before the null check, so removing the editor also hides every list host
                // and restores the full-width layout.
                SetCollectionEditorVisibility();

                if (_collectionEditor == null)
                {
                    return;
                }

                _collectionEditor.Navigation = this;

                // Places the editor in the host for its DisplayType. Left also moves the main area
                // beside the list and applies the current collapsed state; Center and Top give the
                // main area the full width.
                switch (_collectionEditor.DisplayType)
                {
                    case DisplayLocationType.Left:
                        CollectionEditorLeftContainer.Content = value;
                        SetUpLeftSelector();
                        break;

                    case DisplayLocationType.Center:
                        CollectionEditorCenterContainer.Content = value;
                        SetUpSelector();
                        break;

                    case DisplayLocationType.Top:
                        CollectionEditorTopContainer.Content = value;
                        SetUpSelector();
                        break;

                    default:
                        throw new ArgumentException("Unknown display type");
                }

                _collectionEditor.ModelChanged += CollectionEditorModelChanged;
                _collectionEditor.ModelChanging += CollectionEditorModelChanging;
                _collectionEditor.Collapse += CollectionEditorCollapse;
                _collectionEditor.Mode = Mode;
                // ItemsRefreshed is handled only once: its handler unsubscribes itself after it
                // binds the expander header.
                _collectionEditor.ItemsRefreshed += CollectionCollectionEditorItemsRefreshed;

                // Invalidations raised by the list are passed on to this workspace's own
                // subscribers with the original sender.
                if (_collectionEditor is IInvalidateWorkspaces invalidateWorkspaces)
                {
                    invalidateWorkspaces.WorkspacesInvalidated += (sender, args) =>
                        WorkspacesInvalidated(sender, args);
                }
            }
        }

        /// <summary>
        /// Left layout: the main area moves to column 3 with a span of 1, next to the list.
        /// ApplyLeftCollapsedState then widens it if the list is already collapsed.
        /// </summary>
        private void SetUpLeftSelector()
        {
            ContentControl.CollectionEditorLeftContainerExpander.Visibility = Visibility.Visible;

            Grid.SetColumn(ContentControl.MainContainer, 3);
            Grid.SetColumnSpan(ContentControl.MainContainer, 1);

            ApplyLeftCollapsedState();
        }

        /// <summary>
        /// Layout without a left list: the expander is hidden, and the main area starts at column 0
        /// and spans four columns.
        /// </summary>
        private void SetUpSelector()
        {
            ContentControl.CollectionEditorLeftContainerExpander.Visibility = Visibility.Collapsed;

            Grid.SetColumn(ContentControl.MainContainer, 0);
            Grid.SetColumnSpan(ContentControl.MainContainer, 4);
        }

        /// <summary>
        /// Binds the left expander's header to the selector's DisplayName, falling back to a
        /// generic collection label when the binding cannot resolve. Only a selector that is a
        /// UserControl supplies the DataContext used as the binding source.
        /// </summary>
        private void CollectionCollectionEditorItemsRefreshed(object sender, System.EventArgs e)
        {
            _collectionEditor.ItemsRefreshed -= CollectionCollectionEditorItemsRefreshed;

            if (_collectionEditor.CollectionSelector is not UserControl userControl)
            {
                return;
            }

            var binding = new Binding("DisplayName")
            {
                Source = userControl.DataContext,
                Mode = BindingMode.OneWay,
                FallbackValue = StringResources.Label_Collection
            };

            ContentControl.CollectionEditorLeftContainerExpander.SetBinding(
                HeaderedContentControl.HeaderProperty, binding);
        }

        /// <summary>
        /// Setting the form also places it in its container. An always-edit form switches the whole
        /// workspace to Edit through Mode, which reaches the form via ReflectMode; any other form
        /// simply adopts the current mode.
        /// </summary>
        public IEditorForm EditorForm
        {
            get => _editorForm;
            set
            {
                _editorForm = value;
                EditorFormContainer.Content = value;

                if (_editorForm == null)
                {
                    return;
                }

                if (_editorForm.IsAlwaysEditMode)
                {
                    Mode = DisplayMode.Edit;
                }
                else
                {
                    _editorForm.Mode = Mode;
                }
            }
        }

        #endregion Collection Editor

        #region ViewModel Controls

        /// <summary>
        /// Turning the list off hides every host. Turning it back on shows the host that matches
        /// the current editor.
        /// </summary>
        protected bool HasCollectionEditor
        {
            get => _hasCollectionEditor;
            set
            {
                if (_hasCollectionEditor == value)
                {
                    return; // no changes
                }

                _hasCollectionEditor = value;
                SetCollectionEditorVisibility();
            }
        }

        /// <summary>
        /// Called when the editor or HasCollectionEditor changes. Unlike
        /// ApplyCollectionEditorVisibility, which only toggles hosts when the view model changes,
        /// it also sets the layout.
        /// </summary>
        private void SetCollectionEditorVisibility()
        {
            // 1. Hide everything
            CollectionEditorLeftContainer.Visibility = Visibility.Collapsed;
            CollectionEditorTopContainer.Visibility  = Visibility.Collapsed;
            CollectionEditorCenterContainer.Visibility = Visibility.Collapsed;

            ContentControl.CollectionEditorLeftContainerExpander.Visibility = Visibility.Collapsed;

            // 2. Make left container column only
            if (_collectionEditor == null || !HasCollectionEditor)
            {
                SetUpSelector();
                return;
            }

            // 3. Display Collection Editor where needed
            switch (_collectionEditor.DisplayType)
            {
                case DisplayLocationType.Left:
                    CollectionEditorLeftContainer.Visibility = Visibility.Visible;
                    SetUpLeftSelector();
                    break;

                case DisplayLocationType.Center:
                    CollectionEditorCenterContainer.Visibility = Visibility.Visible;
                    SetUpSelector();
                    break;

                case DisplayLocationType.Top:
                    CollectionEditorTopContainer.Visibility = Visibility.Visible;
                    SetUpSelector();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Assigning a view model moves save, property-change and broken-rules tracking from the
        /// old one to the new one. It then updates the left list's collapsed state, the DataContext
        /// and the list visibility, and notifies ViewModel and HasViewModel.
        /// </summary>
        protected IWin911ViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                if (_viewModel != null)
                {
                    _viewModel.ContentSaved -= ViewModelContentSaved;
                    _viewModel.PropertyChanged -= HandleViewModelPropertyChanged;
                    _viewModel.IsUiNotifiedForBrokenRulesChanges = false;
                    _viewModel.IsModelBrokenRulesTracked = false;
                }

                _viewModel = value;
                if (_viewModel != null)
                {
                    _viewModel.Navigation = this; // this is here to support drill downs
                    _viewModel.ContentSaved += ViewModelContentSaved;
                    _viewModel.PropertyChanged += HandleViewModelPropertyChanged;
                    _viewModel.IsUiNotifiedForBrokenRulesChanges = true;
                    _viewModel.IsModelBrokenRulesTracked = true;
                }

                // Runs before the DataContext changes, so the left list collapses or reopens
                // according to the incoming view model's dirty state.
                ReinforceLeftCollapsedState();

                DataContext = _viewModel;
                ApplyCollectionEditorVisibility();

                OnNotifyPropertyChanged(nameof(ViewModel));
                OnNotifyPropertyChanged("HasViewModel");
            }
        }

        /// <summary>
        /// Applies the dirty rule when the view model is replaced, for a left list only. Expanded
        /// and dirty: collapse and mark Dirty. Collapsed and dirty: hide any hover expander.
        /// Collapsed by the Dirty rule but now clean: reopen. Collapsed with no view model: show
        /// the expander so the list stays reachable. A Manual collapse with a clean view model is
        /// left as it is.
        /// </summary>
        private void ReinforceLeftCollapsedState()
        {
            if (CollectionEditor == null ||
                CollectionEditor.DisplayType != DisplayLocationType.Left)
            {
                return;
            }

            var isDirty = _viewModel != null && _viewModel.IsDirty;
            if (!CollectionEditor.IsCollapsed && isDirty)
            {
                _collapsedType = CollapsedType.Dirty;
                CollectionEditor.IsCollapsed = true;
            }
            else if (CollectionEditor.IsCollapsed && isDirty)
            {
                CollapseExpander();
            }
            else if (CollectionEditor.IsCollapsed &&
                     _collapsedType == CollapsedType.Dirty)
            {
                _collapsedType = CollapsedType.None;
                CollectionEditor.IsCollapsed = false;
            }
            else if (CollectionEditor.IsCollapsed && _viewModel == null)
            {
                DisplayExpander();
            }
        }

        /// <summary>
        /// A center list shares its space with the form, so it is shown only while no record is
        /// open. Left and Top lists stay visible beside the form.
        /// </summary>
        private void ApplyCollectionEditorVisibility()
        {
            // 1. Hide everything
            CollectionEditorLeftContainer.Visibility = Visibility.Collapsed;
            CollectionEditorTopContainer.Visibility = Visibility.Collapsed;
            CollectionEditorCenterContainer.Visibility = Visibility.Collapsed;

            if (!HasCollectionEditor)
            {
                return;
            }

            // 2. Display Collection Editor where needed
            switch (CollectionEditor.DisplayType)
            {
                case DisplayLocationType.Left:
                    CollectionEditorLeftContainer.Visibility = Visibility.Visible;
                    break;

                case DisplayLocationType.Center:
                    if (_viewModel == null)
                    {
                        CollectionEditorCenterContainer.Visibility = Visibility.Visible;
                    }

                    break;

                case DisplayLocationType.Top:
                    CollectionEditorTopContainer.Visibility = Visibility.Visible;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// An always-edit form keeps the list in View, so browsing is not held in the form's
        /// permanent edit mode; otherwise the list and the form share Mode. Save and cancel appear
        /// only in Edit, and the edit button appears only outside it.
        /// </summary>
        protected virtual void ReflectMode()
        {
            // 1. Update Collection Editor & EditorForm
            if (HasCollectionEditor)
            {
                CollectionEditor.Mode =
                    IsAlwaysEdit ? DisplayMode.View : Mode;
            }

            if (EditorForm != null)
            {
                EditorForm.Mode = Mode;
            }

            // 2. Update Buttons
            SaveButton.Visibility =
                Mode == DisplayMode.Edit ? Visibility.Visible : Visibility.Collapsed;
            CancelButton.Visibility =
                Mode == DisplayMode.Edit ? Visibility.Visible : Visibility.Collapsed;
            EditButtonGrid.Visibility =
                Mode == DisplayMode.Edit ? Visibility.Collapsed : Visibility.Visible;

            UpdateCopyButton();
            UpdateDeleteButton();
        }

        /// <summary>
        /// ViewModel?.IsNew == false is false both for a new record and when there is no view
        /// model. Copy therefore shows only for a saved record with copying enabled.
        /// </summary>
        private void UpdateCopyButton()
        {
            if (ViewModel?.IsNew == false && HasCopyButton)
            {
                CopyButton.Visibility = Visibility.Visible;
            }
            else
            {
                CopyButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Same rule as copy: delete shows only for an existing record with deletion enabled.
        /// </summary>
        private void UpdateDeleteButton()
        {
            if (ViewModel?.IsNew == false && HasDeleteButton)
            {
                DeleteButton.Visibility = Visibility.Visible;
            }
            else
            {
                DeleteButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The equality guard keeps the Click handler subscribed at most once. The constructor adds
        /// it while the flag is true, setting false removes it and hides and disables the button,
        /// and setting true adds it back.
        /// </summary>
        protected bool HasCopyButton
        {
            get => _hasCopyButton;
            set
            {
                if (_hasCopyButton == value)
                {
                    return; // no changes
                }

                _hasCopyButton = value;
                if (_hasCopyButton)
                {
                    CopyButton.Click += CopyButton_Click;
                    CopyButton.IsEnabled = true;
                }
                else
                {
                    CopyButton.Click -= CopyButton_Click;
                    CopyButton.IsEnabled = false;
                    CopyButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Mirrors HasCopyButton for the delete button and its handler.
        /// </summary>
        protected bool HasDeleteButton
        {
            get => _hasDeleteButton;
            set
            {
                if (_hasDeleteButton == value)
                {
                    return; // no changes
                }

                _hasDeleteButton = value;
                if (_hasDeleteButton)
                {
                    DeleteButton.Click += DeleteButton_Click;
                    DeleteButton.IsEnabled = true;
                }
                else
                {
                    DeleteButton.Click -= DeleteButton_Click;
                    DeleteButton.IsEnabled = false;
                    DeleteButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        #endregion ViewModel Controls

        #region Events

        /// <summary>
        /// e.Item true means the list collapsed. A collapse caused by the dirty rule keeps its
        /// Dirty mark, so it can be reopened automatically later. Any other collapse counts as
        /// Manual, and expanding clears the mark.
        /// </summary>
        private void CollectionEditorCollapse(object sender, BusinessCore.EventArguments.EventArgs<bool> e)
        {
            if (e.Item)
            {
                if (_collapsedType != CollapsedType.Dirty)
                {
                    _collapsedType = CollapsedType.Manual;
                }
            }
            else
            {
                _collapsedType = CollapsedType.None;
            }

            ApplyLeftCollapsedState();
        }

        /// <summary>
        /// Switches the left layout between collapsed and expanded. The expand button's visibility
        /// records the current state, so repeated calls do nothing. Collapsed: the expand button
        /// shows, the expander hides, and the main area starts at column 1 spanning three.
        /// Expanded: the hover handler is removed, the expander returns, and the main area goes
        /// back to column 3.
        /// </summary>
        private void ApplyLeftCollapsedState()
        {
            if (CollectionEditor.IsCollapsed)
            {
                if (ContentControl.ExpandListButton.Visibility == Visibility.Visible)
                {
                    return;
                }

                ContentControl.ExpandListButton.Visibility = Visibility.Visible;
                ContentControl.CollectionEditorLeftContainerExpander.Visibility = Visibility.Collapsed;
                Grid.SetColumn(ContentControl.MainContainer, 1);
                Grid.SetColumnSpan(ContentControl.MainContainer, 3);
            }
            else
            {
                if (ContentControl.ExpandListButton.Visibility == Visibility.Collapsed)
                {
                    return;
                }

                ContentControl.MainContainer.MouseMove -= HandleMainContainerMouseMove;
                ContentControl.ExpandListButton.Visibility = Visibility.Collapsed;
                ContentControl.CollectionEditorLeftContainerExpander.Visibility = 
                    Visibility.Visible;
                Grid.SetColumn(ContentControl.MainContainer, 3);
                Grid.SetColumnSpan(ContentControl.MainContainer, 1);
            }
        }

        /// <summary>
        /// Collapses the left list and marks it Dirty whenever IsDirty becomes true on the current
        /// view model. It does nothing when there is no list, when the list is already collapsed,
        /// or when the CSLA object is marked deleted.
        /// </summary>
        private void HandleViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsDirty" || ViewModel == null || !ViewModel.IsDirty)
            {
                return;
            }

            if (CollectionEditor == null || CollectionEditor.IsCollapsed)
            {
                return;
            }

            if (ViewModel?.Model is BusinessBase businessBase && businessBase.IsDeleted)
            {
                return;
            }

            _collapsedType = CollapsedType.Dirty;
            CollectionEditor.IsCollapsed = true;
        }

        /// <summary>
        /// Clicking expand always reopens the list and clears any collapse reason, whether dirty or
        /// manual.
        /// </summary>
        private void HandleExpandListButtonClick(object sender, RoutedEventArgs e)
        {
            _collapsedType = CollapsedType.None;
            CollectionEditor.IsCollapsed = false;
        }

        /// <summary>
        /// Hovering the expand button shows the list over the main area without changing the
        /// layout.
        /// </summary>
        private void HandleExpandListButtonMouseMove(object sender, MouseEventArgs e)
        {
            DisplayExpander();
        }

        private void HandleMainContainerMouseMove(object sender, MouseEventArgs e)
        {
            CollapseExpander();
        }

        /// <summary>
        /// Hides the hovering expander and stops listening for mouse moves; the list itself stays
        /// collapsed.
        /// </summary>
        private void CollapseExpander()
        {
            ContentControl.MainContainer.MouseMove -= HandleMainContainerMouseMove;
            if (CollectionEditor.IsCollapsed)
            {
                ContentControl.CollectionEditorLeftContainerExpander.Visibility =
                    Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows the expander over a collapsed list and arms a mouse-move handler on the main area,
        /// so moving back into it hides the list again. Removing the handler before adding it keeps
        /// a single subscription however often the button is hovered.
        /// </summary>
        private void DisplayExpander()
        {
            if (CollectionEditor.IsCollapsed &&
                ContentControl.CollectionEditorLeftContainerExpander.Visibility !=
                Visibility.Visible)
            {
                ContentControl.MainContainer.MouseMove -= HandleMainContainerMouseMove;
                ContentControl.MainContainer.MouseMove += HandleMainContainerMouseMove;
                ContentControl.CollectionEditorLeftContainerExpander.Visibility =
                    Visibility.Visible;
            }
        }

        #endregion Events

        #region Event Subscribers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LicenseExpirationOverlayText.Text = StringResources.Text_LicenseExpired;
        }

        /// <summary>
        ///     Occurs when a navigation link is clicked.
        /// </summary>
        public event EventHandler<NavigationLinkClickEventArgs> NavigationRequested;

        /// <summary>
        ///     Provides a means for us to alert any event subscribers that the event
        ///     has taken place
        /// </summary>
        public void OnNavigationRequested(NavigationLinkClickEventArgs e)
        {
            NavigationRequested?.Invoke(this, e);
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnNotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged

        #region INavigationControl

        /// <summary>
        /// Empty hook for derived workspaces.
        /// </summary>
        public virtual void OnNavigatedTo()
        {
        }

        #endregion INavigationControl

        #region // Model command event handlers

        /// <summary>
        /// An async void bridge from the ContentSaved event to the overridable Task method.
        /// </summary>
        private async void ViewModelContentSaved(object sender, SavedEventArgs e)
        {
            await ViewModel_ContentSaved(sender, e);
        }

        /// <summary>
        /// Handles the end of a save started by SaveButton_Click and clears the busy indicator on
        /// every path. On error it logs the exception and shows the user only the text inside the
        /// first pair of parentheses, when there is any.
        /// </summary>
        protected virtual async Task ViewModel_ContentSaved(object sender, SavedEventArgs e)
        {
            if (e.Error != null)
            {
                var objectName =
                    e.NewObject == null ? string.Empty : e.NewObject.GetType().Name;
                Logger.Log(LogType.Debug, 0, 903,
                    $"Unable to save {objectName}, Following Error occurred : {Environment.NewLine} {e.Error}");
                var errorMessage = e.Error.Message;
                // Example: for "Save failed (Name is required)", start is 12 and end is 29, so
                // Substring(13, 16) gives "Name is required". A message without "(" or without a
                // later ")" is shown whole, and "()" gives an empty string, so the whole message
                // is used then too.
                var start = e.Error.Message.IndexOf('(');
                if (start != -1)
                {
                    var end = e.Error.Message.IndexOf(')', start);
                    if (end != -1)
                    {
                        errorMessage = e.Error.Message.Substring(start + 1, end - start - 1);
                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            errorMessage = e.Error.Message;
                        }
                    }
                }

                DialogHelper.DisplayDialog(StringResources.Error_CannotSave, errorMessage,
                    DialogStyle.Error);
            }
            else
            {
                // The saved record's id is read before the list is awaited, so reselection targets
                // the record that was saved. If the refreshed list no longer contains it, the form
                // is hidden and the view model cleared. Without a list, the form just returns to
                // View.
                var currentItemId = ((IWin911BusinessObject)ViewModel.Model).Id;
                if (HasCollectionEditor)
                {
                    await CollectionEditor.ItemSaved();
                    if (!CollectionEditor.TrySelectItem(currentItemId))
                    {
                        DocumentHost.Visibility = Visibility.Collapsed;
                        ViewModel = null;
                    }
                }

                Mode = DisplayMode.View;
            }

            BusyIndicator.IsBusy = false;
        }

        #endregion // Model command event handlers

        #region CollectionEditor Events

        /// <summary>
        /// ModelChanging and ModelChanged bracket the list's loading of a record, and the busy
        /// indicator covers the gap between them.
        /// </summary>
        protected virtual void CollectionEditorModelChanging(object sender, System.EventArgs e)
        {
            BusyIndicator.IsBusy = true;
        }

        /// <summary>
        /// Takes the selected record's view model: new CSLA objects open in Edit and existing ones
        /// in View. The document area shows only while a view model is present. Mode is set after
        /// ViewModel, so the copy and delete buttons reflect the new record.
        /// </summary>
        protected virtual void CollectionEditorModelChanged(object sender,
            ModelEventArgs e)
        {
            BusyIndicator.IsBusy = false;
            ViewModel = e.ViewModel;
            if (ViewModel != null)
            {
                Mode = ViewModel.Model is BusinessBase businessObject && businessObject.IsNew
                    ? DisplayMode.Edit
                    : DisplayMode.View;
            }

            DocumentHost.Visibility =
                ViewModel == null ? Visibility.Collapsed : Visibility.Visible;
        }

        #endregion CollectionEditor Events

        #region Control Events

        #region Button Events

        /// <summary>
        /// An async void bridge so the click event can await the overridable Task method.
        /// </summary>
        private async void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            await SaveButton_Click(sender, e);
        }

        /// <summary>
        /// The busy indicator set here is cleared by ViewModel_ContentSaved, which receives the
        /// save result through the ContentSaved event.
        /// </summary>
        protected virtual async Task SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null)
            {
                Logger.LogException(
                    new ArgumentException(StringResources.Message_NullVM),
                    0, 903);
                return;
            }

            BusyIndicator.IsBusy = true;
            await ViewModel.SaveModelAsync();
        }

        /// <summary>
        /// Without a view model, the click is logged and ignored. With no changes, the edit ends at
        /// once. Otherwise the user must confirm, and only an explicit true result cancels, so
        /// closing the prompt keeps the edit.
        /// </summary>
        protected virtual void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null)
            {
                Logger.LogException(
                    new ArgumentException(StringResources.Message_NullVM),
                    0, 903);
                return;
            }

            if (!ViewModel.HasChanges)
            {
                DoCancel(sender);
                return;
            }

            DialogHelper.PromptUser(StringResources.Message_ConfirmCancel, (o, eventArgs) =>
            {
                if (eventArgs.DialogResult != true) // default action is CANCEL
                {
                    return;
                }

                DoCancel(sender);
            });
        }

        /// <summary>
        /// A new record or a center list discards the view model through ClearViewModel. Otherwise
        /// a dirty record goes to ResetViewModel, and a clean one is left alone; viewModelIsDirty
        /// is captured before either call. The document area is hidden when no view model is left
        /// or the list is centered, so the list takes the space again, and the workspace returns to
        /// View.
        /// </summary>
        protected virtual void DoCancel(object sender)
        {
            BusyIndicator.IsBusy = true;

            var businessBase = ViewModel.Model as BusinessBase;
            var viewModelIsDirty = ViewModel.HasChanges;
            if ((businessBase != null && businessBase.IsNew) ||
                CollectionEditor.DisplayType == DisplayLocationType.Center)
            {
                CollectionEditor.ClearViewModel();
            }
            else if (viewModelIsDirty)
            {
                CollectionEditor.ResetViewModel();
            }

            if (ViewModel == null ||
                CollectionEditor.DisplayType == DisplayLocationType.Center)
            {
                DocumentHost.Visibility = Visibility.Collapsed;
            }

            Mode = DisplayMode.View;
            BusyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Enters edit mode only when a record is open; otherwise the click is logged and ignored.
        /// </summary>
        protected virtual void EditButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null)
            {
                Logger.LogException(
                    new ArgumentException(StringResources.Message_NullVM),
                    0, 903);
                return;
            }

            Mode = DisplayMode.Edit;
        }

        /// <summary>
        /// The collection editor carries out the copy. A missing view model is logged and the click
        /// ignored.
        /// </summary>
        private void CopyButton_Click(object sender, RoutedEventArgs args)
        {
            if (ViewModel == null)
            {
                Logger.LogException(
                    new ArgumentException(StringResources.Message_NullVM),
                    0, 903);
                return;
            }

            _collectionEditor.CopyButtonClick(sender, args);
        }

        /// <summary>
        /// A record that was never saved is just cleared from the list. Deleting a stored record is
        /// delegated to the collection editor and awaited.
        /// </summary>
        private async void DeleteButton_Click(object sender, RoutedEventArgs args)
        {
            if (ViewModel == null)
            {
                Logger.LogException(
                    new ArgumentException(StringResources.Message_NullVM),
                    0, 903);
                return;
            }

            if (ViewModel.Model is BusinessBase businessBase && businessBase.IsNew)
            {
                CollectionEditor.ClearViewModel();
                return;
            }

            await _collectionEditor.DeleteButtonClick(sender, args);
        }

        protected virtual void ForwardButton_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion Button Events

        #endregion

        /// <summary>
        /// Raises WorkspacesInvalidated with a null list of workspace names.
        /// </summary>
        public void OnWorkspacesInvalidated()
        {
            OnWorkspacesInvalidated(null); // forward to next layout up the chain
        }

        public void OnWorkspacesInvalidated(IEnumerable<string> invalidatedWorkspaces)
        {
            // forward to next layout up the chain
            WorkspacesInvalidated(this, new InvalidatedWorkspacesEventArgs(invalidatedWorkspaces));
        }

        #endregion Event Subscribers

        /// <summary>
        /// The docked right panel and the popup work independently. Each Display call replaces that
        /// host's content and shows it, and each Close call drops the content and hides it.
        /// </summary>
        public void DisplayRightPanel(UserControl view)
        {
            RightPanel.Content = view;
            ContentControl.RightPanelContainer.Visibility = Visibility.Visible;
        }

        public void CloseRightPanel()
        {
            RightPanel.Content = null;
            ContentControl.RightPanelContainer.Visibility = Visibility.Collapsed;
        }

        public void DisplayRightPanelPopup(UserControl view)
        {
            RightPanelPopup.Child = view;
            RightPanelPopup.IsOpen = true;
        }

        public void CloseRightPanelPopup()
        {
            RightPanelPopup.Child = null;
            RightPanelPopup.IsOpen = false;
        }

        /// <summary>
        /// Walks the logical tree from this control's parent until it finds an enclosing
        /// EditorWorkspace, and returns null at the top of the tree. The search starts at Parent,
        /// so it never returns this workspace itself.
        /// </summary>
        protected EditorWorkspace FindWorkspaceParent()
        {
            var parent = Parent;
            while (!(parent is EditorWorkspace))
            {
                if (parent == null)
                {
                    return null;
                }

                parent = LogicalTreeHelper.GetParent(parent);
            }

            return parent as EditorWorkspace;
        }

        /// <summary>
        /// Opens the view in a separate window through DialogHelper and returns its result. By
        /// default the window can be closed and has no maximize button.
        /// </summary>
        public bool ShowDialog(string title, UserControl view, bool useMinWindowSize = false,
            bool canClose = true, bool hideMaximizeButton = true)
        {
            return DialogHelper.ShowWindow(title, view, useMinWindowSize, canClose, hideMaximizeButton);
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed cleanup only: disposing stops any pending selection poll and drops the timer, so
        /// no further poll is scheduled from it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        #endregion
    }
}
