/*
 * Edits one saved column layout (a name, a column list, field filters and sort settings) behind a
 * save dialog. The constructor snapshots the model's name, columns, filters and sorts. After that,
 * each ModelChanged event marks the view model dirty and validates it again. SaveView suggests a
 * name for views that are not custom and shows the dialog. It then either saves the edited model
 * in place or saves a copy under a new Id, puts the wrapped model back to its snapshot, and hands
 * back a new view model for the copy. Rename saves only a new name, together with the snapshotted
 * columns.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.ControlCenter.WPF.Enums;
using TELTATRA.ControlCenter.WPF.Resources;
using System.ComponentModel;

using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Enumerations;
using Telerik.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Monitor
{
    public class ColumnSettingsViewModel : BaseViewModel
    {
        private readonly ColumnSettingsRepository _columnSettingsRepository = new ColumnSettingsRepository();

        /// <summary>
        /// Names the user may not pick; ValidateModel checks them with an exact, case-sensitive
        /// match, unlike the uniqueness check.
        /// </summary>
        private readonly IReadOnlyList<string> _invalidNames;
        /// <summary>
        /// Not readonly because a successful Rename moves the baseline to the new name; cancelled
        /// or failed saves put Model.Name back to this value.
        /// </summary>
        private string _originalName;
        /// <summary>
        /// Stored as a copy, so in-place edits to the model's column list leave the snapshot
        /// unchanged.
        /// </summary>
        private readonly IReadOnlyList<string> _originalColumns;
        /// <summary>
        /// Filters and sort settings are held by reference rather than copied, so restoring them
        /// brings back these same objects.
        /// </summary>
        private readonly List<DataRepository.Models.FieldFilterSetting> _originalFieldFilters;
        private readonly Dictionary<string, ListSortDirection> _originalSortSettings;
        private ColumnSettings _model;

        public ColumnsConfigurationType ConfigurationType { get; }

        public ColumnSettings Model
        {
            get
            {
                return _model;
            }
            set
            {
                // Remove subscription to model
                if (_model != null)
                {
                    _model.ModelChanged -= HandleModelChanged;
                }

                // If set operation failed then return early 
                if (!SetProperty(ref _model, value, propertyName: nameof(Model)))
                {
                    return;
                }

                // Add subscription to model
                if (_model != null)
                {
                    _model.ModelChanged += HandleModelChanged;
                }
            }
        }

        /// <summary>
        /// A new DelegateCommand is built on every read of this property.
        /// </summary>
        public System.Windows.Input.ICommand RenameCommand => new DelegateCommand(o => Rename());

        /// <summary>
        /// The model must not be null, because its name and columns are read first. The snapshots
        /// are taken before Model is assigned, and assigning Model last subscribes to its changes.
        /// </summary>
        public ColumnSettingsViewModel(ColumnSettings model, IReadOnlyList<string> invalidNames, ColumnsConfigurationType configurationType)
        {
            _invalidNames = invalidNames;
            _originalName = model.Name;
            _originalColumns = model.Columns.ToList();
            _originalFieldFilters = model.FieldFilters;
            _originalSortSettings = model.FieldSortSettings;
            ConfigurationType = configurationType;
            Model = model;
        }

        /// <summary>
        /// Returns a failed result with an empty message when the dialog is cancelled, and the
        /// repository's result when saving fails. Otherwise it returns a view model for what was
        /// saved: this one for an in-place save, or a new one wrapping the copy.
        /// </summary>
        public GenericResult<ColumnSettingsViewModel> SaveView()
        {
            // Suggest a name for this view
            SetSuggestedName();

            var status = DialogHelper.ShowWindow(ControlCenterStringResources.Label_SaveCurrentView, new SaveColumnConfigurationView(this), promptClose: false);
            if (!status)
            {
                Model.Name = _originalName;
                return new GenericResult<ColumnSettingsViewModel>(false, string.Empty);
            }

            // Case is ignored, so renaming "Shift" to "shift" counts as the same view and saves in
            // place.
            bool createNew = !string.Equals(_originalName, Model.Name, StringComparison.OrdinalIgnoreCase);

            ColumnSettings model = Model;

            // A copy with a fresh Id is saved when the name changed or the view is not a custom
            // one, so the stored entry under the old name stays as it was. For example, a custom
            // view "Shift" saved as "Night" becomes a new entry.
            if (createNew || ConfigurationType != ColumnsConfigurationType.CustomView)
            {
                model = new ColumnSettings
                {
                    Id = Guid.NewGuid(),
                    Columns = Model.Columns.ToList(),
                    Name = Model.Name,
                    FieldFilters = Model.FieldFilters,
                    FieldSortSettings = Model.FieldSortSettings
                };
            }

            var result = _columnSettingsRepository.Save(model);

            if (!result.Succeeded)
            {
                // Only the name is rolled back here; edited columns, filters and sorts stay on the
                // model, and IsDirty is left as it is.
                Model.Name = _originalName;

                DialogHelper.DisplayDialog(ControlCenterStringResources.Label_Error, $"Failed to save: {result.Error}", DialogStyle.Exclamation);
                return new GenericResult<ColumnSettingsViewModel>(result);
            }

            // This is a reference comparison, true exactly when a copy was made above.
            bool returnNewModel = model != Model;

            // The edits now live in the copy, so the wrapped model returns to its snapshot.
            if (returnNewModel)
            {
                Model.Name = _originalName;

                Model.Columns = _originalColumns.ToList();
                Model.FieldFilters = _originalFieldFilters;
                Model.FieldSortSettings = _originalSortSettings;
            }

            IsDirty = false;

            if (returnNewModel)
            {
                // The new view model is CustomView, so its next save goes in place unless the name
                // changes.
                return new GenericResult<ColumnSettingsViewModel>(new ColumnSettingsViewModel(model, _invalidNames, ColumnsConfigurationType.CustomView));
            }

            return new GenericResult<ColumnSettingsViewModel>(this);
        }

        /// <summary>
        /// Saves a record with the model's Id, the new name and the snapshotted columns; current
        /// column edits, filters and sorts are not included. IsDirty is restored on every path.
        /// </summary>
        private void Rename()
        {
            bool originalDirty = IsDirty;

            var status = DialogHelper.ShowWindow(ControlCenterStringResources.Label_SaveCurrentView, new SaveColumnConfigurationView(this), promptClose: false);
            if (!status)
            {
                Model.Name = _originalName;
                IsDirty = originalDirty;
                return;
            }

            var result = _columnSettingsRepository.Save(new ColumnSettings
            {
                Id = Model.Id,
                Columns = _originalColumns.ToList(),
                Name = Model.Name
            });

            if (result.Succeeded)
            {
                // The new name becomes the baseline that later cancels and failures restore.
                _originalName = Model.Name;
            }
            else
            {
                Model.Name = _originalName;
                DialogHelper.DisplayDialog(ControlCenterStringResources.Label_Rename, $"Failed to rename: {result.Error}", DialogStyle.Exclamation);
            }

            IsDirty = originalDirty;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so Errors holds at most one message.
        /// The order is: empty name, no columns, length, a clash with another stored view, then the
        /// invalid-names list.
        /// </summary>
        public override void ValidateModel()
        {
            Errors.Clear();

            if (string.IsNullOrWhiteSpace(Model?.Name))
            {
                Errors.Add("Name can not be empty");
                return;
            }

            if (Model?.Columns == null || !Model.Columns.Any())
            {
                Errors.Add("At least one column must be selected");
                return;
            }

            // A 32-character name passes; a 33-character name fails.
            if (Model?.Name.Length > 32)
            {
                Errors.Add("Name can not be greater than 32 characters long");
                return;
            }

            // This reads every stored view on each validation. If the result has no list, the
            // uniqueness check is skipped; a view with the same Id does not count as a clash.
            var existing = _columnSettingsRepository.GetAll().Result;
            var existingModel = existing?.FirstOrDefault(i => string.Equals(i.Name, Model.Name, StringComparison.OrdinalIgnoreCase) && i.Id != Model.Id);
            if (existingModel != null)
            {
                Errors.Add("Name must be unique");
                return;
            }

            if (_invalidNames.Contains(Model.Name))
            {
                Errors.Add("Name is not valid, provide a different name");
            }
        }

        /// <summary>
        /// Runs on every model change, and each run queries the repository through ValidateModel.
        /// </summary>
        private void HandleModelChanged(object sender, System.EventArgs e)
        {
            IsDirty = true;
            ValidateModel();
        }

        /// <summary>
        /// Picks the lowest "Custom View N" name not used by another stored view, ignoring case.
        /// For example, with "Custom View 1" and "custom view 2" stored, the name becomes "Custom
        /// View 3".
        /// </summary>
        private void SetSuggestedName()
        {   // Suggested name only applicable to default and if we don't know the current name
            if (ConfigurationType == ColumnsConfigurationType.CustomView)
            {
                return;
            }

            var columns = _columnSettingsRepository.GetAll();
            if (!columns.Succeeded || columns.Result == null)
            {
                // When the read fails or has no list, this name is used without checking.
                Model.Name = "Custom View 1";
                return;
            }

            int count = 1;
            // The loop ends because a finite list cannot use every number.
            while (true)
            {
                string name = $"Custom View {count}";
                var result = columns.Result.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase) && i.Id != Model.Id);

                if (result == null)
                {
                    Model.Name = name;
                    break;
                }

                count++;
            }
        }
    }
}
