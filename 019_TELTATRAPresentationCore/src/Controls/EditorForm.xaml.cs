/*
 * Shows one of two supplied forms, the view form or the edit form, inside a transition container,
 * and switches between them when the display mode changes. Assigning a form or changing the mode
 * raises PropertyChanged and then calls UpdateForm to swap the shown content. The edit form's
 * DataContextChanged is tracked, and when its view model's model is loaded and IsVersion3 is true,
 * the text boxes, combo boxes, radio buttons, schedule views and syntax editors of the edit form
 * become read-only or disabled. Otherwise they are enabled again, and a flag ensures each switch
 * is applied once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls
{
    public partial class EditorForm : UserControl, IEditorForm
    {
        /// <summary>
        /// Both events start with an empty handler, so they are never null and can be raised
        /// without a null check.
        /// </summary>
        public event EventHandler EditAttemptDetected = (o, e) => { };
        public event PropertyChangedEventHandler PropertyChanged = (o, e) => { };

        private DisplayMode _mode;
        /// <summary>
        /// Records whether the controls are currently enabled, so that a repeated EnableControls or
        /// DisableControls call returns without walking the tree again.
        /// </summary>
        private bool AreControlsEnabled = true;

        private UserControl _viewForm;
        private UserControl _editForm;
        
        /// <summary>
        /// With the default of true the form always stays in Edit mode. The container shows nothing
        /// until ViewForm or EditForm is assigned, because only the setters call UpdateForm.
        /// </summary>
        public EditorForm(bool isAlwaysEditMode = true)
        {
            IsAlwaysEditMode = isAlwaysEditMode;
            _mode = IsAlwaysEditMode ? DisplayMode.Edit : DisplayMode.View;
            InitializeComponent();
        }

        public DisplayMode Mode
        {
            get
            {
                return _mode;
            }

            set
            {
                // When IsAlwaysEditMode is set, any requested mode is turned into Edit, so setting
                // View is then a no-op.
                var newMode = IsAlwaysEditMode ? DisplayMode.Edit : value;
                if (_mode == newMode) return;
                _mode = newMode;
                OnNotifyPropertyChanged();
                UpdateForm();
            }
        }

        public void OnNotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool IsAlwaysEditMode { get; }

        public UserControl ViewForm
        {
            get
            {
                return _viewForm;
            }

            set
            {
                // To avoid queuing duplicate loads, we will ignore data which we already have loaded.
                if (_viewForm == value) return;
                _viewForm = value;
                OnNotifyPropertyChanged();
                // The container content only changes if the current mode is View; otherwise the
                // new form is stored and shown on the next switch to View.
                UpdateForm();
            }
        }

        public UserControl EditForm
        {
            get
            {
                return _editForm;
            }

            set
            {
                // To avoid queuing duplicate loads, we will ignore data which we already have loaded.
                if (_editForm == value) return;
                // Moves the DataContextChanged subscription from the old form to the new one, so a
                // replaced form no longer drives the enable and disable logic.
                if (_editForm != null)
                {
                    _editForm.DataContextChanged -= OnDataContextChanged;
                    if (_editForm.DataContext is IWin911ViewModel oldVm)
                    {
                        oldVm.ModelLoaded -= OnModelLoaded;
                    }
                }

                _editForm = value;
                if (_editForm != null)
                {
                    _editForm.DataContextChanged += OnDataContextChanged;
                }

                OnNotifyPropertyChanged();
                UpdateForm();
            }
        }

        #region Private Methods

        /// <summary>
        /// Detaches from the previous view model before looking at the new one, so a model that
        /// loads later on a discarded view model cannot change the controls.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IWin911ViewModel oldVm)
            {
                oldVm.ModelLoaded -= OnModelLoaded;
            }
            if (e.NewValue is IWin911ViewModel newVM)
            {
                // The model is not loaded yet, so the decision waits for ModelLoaded. That
                // subscription stays until the DataContext moves to another view model.
                if (newVM.Model == null)
                {
                    newVM.ModelLoaded += OnModelLoaded;
                    return;
                }
                if (newVM.IsVersion3)
                {
                    DisableControls();
                } else
                {
                    EnableControls();
                }
            }
        }

        /// <summary>
        /// A sender that is not an IWin911ViewModel, or one whose IsVersion3 is false, enables the
        /// controls.
        /// </summary>
        private void OnModelLoaded(object sender, EventArgs e)
        {
            if (sender is IWin911ViewModel vm && vm.IsVersion3)
            {
                DisableControls();
            }
            else
            {
                EnableControls();
            }
        }

        /// <summary>
        /// Acts only on the logical tree of the edit form.
        /// </summary>
        private void EnableControls()
        {   
            if (AreControlsEnabled)
                return;

            AreControlsEnabled = true;

            // Select is lazy, so ToList is what actually runs the setter on every matching
            // control.
            FindLogicalChildren<RadWatermarkTextBox>(EditForm)
              .Select(x => { x.IsReadOnly = false; return x; }).ToList();

            FindLogicalChildren<RadComboBox>(EditForm)
                .Select(x => { x.IsEnabled = true; return x; }).ToList();

            FindLogicalChildren<RadRadioButton>(EditForm)
                .Select(x => { x.IsEnabled = true; return x; }).ToList();

            FindLogicalChildren<RadScheduleView>(EditForm)
                .Select(x =>
                {
                    // Putting back a plain ReadOnlyBehavior undoes the blocking
                    // CustomReadOnlyBehavior set by DisableControls.
                    x.ReadOnlyBehavior = new ReadOnlyBehavior();
                    return x;
                })
                .ToList();

            FindLogicalChildren<RadSyntaxEditor>(EditForm)
                .Select(x => { x.IsReadOnly = false; return x; }).ToList();
        }

        private void DisableControls()
        {
            if (!AreControlsEnabled)
                return;

            AreControlsEnabled = false;

            FindLogicalChildren<RadWatermarkTextBox>(EditForm)
                .Select(x => { x.IsReadOnly = true; return x; }).ToList();

            FindLogicalChildren<RadComboBox>(EditForm)
                .Select(x => { x.IsEnabled = false; return x; }).ToList();

            FindLogicalChildren<RadRadioButton>(EditForm)
                .Select(x => { x.IsEnabled = false; return x; }).ToList();

            FindLogicalChildren<RadScheduleView>(EditForm)
                .Select(x =>
                {
                    x.ReadOnlyBehavior = new CustomReadOnlyBehavior();
                    return x;
                })
                .ToList();

            FindLogicalChildren<RadSyntaxEditor>(EditForm)
                .Select(x => { x.IsReadOnly = true; return x; }).ToList();
        }

        /// <summary>
        /// Walks the logical tree depth-first and lazily, yielding a matching node before its
        /// descendants. A null root yields nothing.
        /// </summary>
        private static IEnumerable<T> FindLogicalChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                foreach (var child in LogicalTreeHelper.GetChildren(depObj))
                {
                    // Children that are not DependencyObjects, such as plain string content, are
                    // skipped and not descended into.
                    if (child is DependencyObject dependencyChild)
                    {
                        if (child is T t)
                        {
                            yield return t;
                        }
                        foreach (var childOfChild in FindLogicalChildren<T>(dependencyChild))
                        {
                            yield return childOfChild;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null ViewForm or EditForm simply clears the container for that mode.
        /// </summary>
        private void UpdateForm()
        {
            switch (Mode)
            {
                case DisplayMode.View:
                    FormContainer.Content = ViewForm;
                    break;

                case DisplayMode.Edit:
                    FormContainer.Content = EditForm;
                    break;

                default:
                    // Only reachable with a DisplayMode value other than View or Edit.
                    throw new ArgumentException(string.Format(StringResources.Message_ModeNotSupported, Mode));
            }
        }

        /// <summary>
        /// Schedule-view behaviour that refuses saving, editing, dragging, resizing and deleting
        /// appointments and editing slots, which makes the scheduler read-only.
        /// </summary>
        internal class CustomReadOnlyBehavior : ReadOnlyBehavior
        {
            public override bool CanSaveAppointment(IReadOnlySettings readOnlySettings, IOccurrence occurrence)
            {
                return false;
            }

            public override bool CanEditAppointment(IReadOnlySettings readOnlySettings, IOccurrence occurrence)
            {
                return false;
            }

            public override bool CanDragAppointment(IReadOnlySettings readOnlySettings, IOccurrence occurrence)
            {
                return false;
            }

            public override bool CanResizeAppointment(IReadOnlySettings readOnlySettings, IOccurrence occurrence)
            {
                return false;
            }

            public override bool CanDeleteAppointment(IReadOnlySettings readOnlySettings, IOccurrence occurrence)
            {
                return false;
            }

            public override bool CanEditSlot(IReadOnlySettings readOnlySettings, Slot slot)
            {
                return false;
            }
        }
        #endregion Private Methods
    }
}
