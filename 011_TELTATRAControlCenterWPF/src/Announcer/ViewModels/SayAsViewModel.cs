/*
 * Backs an editable list of text replacements (original text, converted text, case-sensitivity
 * flag) that is loaded from and saved through SayAsRepository, imported from and exported to
 * three-column CSV files, and partly translated when the UI culture changes. Load seeds a
 * culture-specific default list when the repository returns nothing. Edits, imports, deletions and
 * culture changes all lead to ValidateModel, which fills Errors and per-item error flags, and Save
 * refuses to write while errors remain. The model's ModelChanged event is the shared hook that
 * marks the view model dirty and refreshes bindings, so the Model setter has to keep that
 * subscription on the current model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using TELTATRA.ControlCenter.WPF.Announcer.Helpers;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.ControlCenter.WPF.Helpers;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ControlCenter.WPF.Resources;
using Telerik.Windows.Controls;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace TELTATRA.ControlCenter.WPF.Announcer.ViewModels
{
    /// <summary>
    /// SayAs View Model
    /// </summary>
    public class SayAsViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Model observed by View
        /// </summary>
        private SayAs _model;

        /// <summary>
        /// Dialog object to open file
        /// </summary>
        private readonly OpenFileDialog _openFileDialog;

        /// <summary>
        /// Dialog object to save file
        /// </summary>
        private readonly SaveFileDialog _saveFileDialog;

        #endregion

        #region Properties

        /// <summary>
        /// Model observed by View
        /// </summary>
        public SayAs Model
        {
            get => _model;
            set
            {
                // Detach from the outgoing model first, so that edits to a replaced model no
                // longer mark this view model dirty or trigger validation.
                if (_model != null)
                {
                    _model.ModelChanged -= HandleModelChanged;
                }

                // SetProperty returns false when the value is unchanged; in that case no change
                // notification is raised and the method stops here.
                if (!SetProperty(ref _model, value))
                {
                    return;
                }

                if (_model != null)
                {
                    // Subscribe to the incoming model so that its ModelChanged events reach
                    // HandleModelChanged.
                    _model.ModelChanged += HandleModelChanged;
                }
            }
        }

        /// <summary>
        /// Determines that any sayas item is selected
        /// </summary>
        public bool IsAnySayAsSelected => Model?.SayAsItems != null && Model.SayAsItems.Any(i => i.Selected);

        /// <summary>
        /// SayAs Repository
        /// </summary>
        public SayAsRepository SayAsRepository { get; set; }

        /// <summary>
        /// Add Say As Item comamnd
        /// </summary>
        public ICommand AddCommand => new DelegateCommand(o => { Add(); });

        /// <summary>
        /// Delete Say As Item command
        /// </summary>
        public ICommand DeleteCommand => new DelegateCommand(o => { Delete(); });

        /// <summary>
        /// Export Say As Item command
        /// </summary>
        public ICommand ExportCommand => new DelegateCommand(o => { Export(); });

        /// <summary>
        /// Import Say As Items command
        /// </summary>
        public ICommand ImportCommand => new DelegateCommand(o => { StartImport(); });
        #endregion

        #region Constructors

        /// <summary>
        /// Creates the repository and both dialogs once; the dialogs are kept in fields and reused
        /// for every import and export, and both filter to .csv files.
        /// </summary>
        public SayAsViewModel()
        {
            SayAsRepository = new SayAsRepository();
            _openFileDialog = new OpenFileDialog { Filter = "CSV (*.csv)|*.csv", DefaultExt = "csv" };
            _saveFileDialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", DefaultExt = "csv", FileName = "SayAs.csv" };
        }

        #endregion

        #region Methods

        protected override void CultureUpdated(object sender, CultureChangeEventArg e)
        {
            // Translates only those items that still hold the untouched default texts of the
            // previous culture, then revalidates because translated texts can collide with texts
            // the user entered.
            UpdateDefaultSayAsItems(e.NewCultureInfo, e.OldCultureInfo);
            ValidateModel();
        }

        /// <summary>
        /// Load the model
        /// </summary>
        public override void Load()
        {
            // Loading runs through ExecuteAsync so the repository read in ExecuteLoadModel is
            // awaited rather than run inline.
            ExecuteAsync(() => ExecuteLoadModel());
        }

        /// <summary>
        /// Validate the model
        /// </summary>
        public override void ValidateModel()
        {
            // Errors is rebuilt from scratch on every call, so messages from an earlier run never
            // linger once a problem has been corrected.
            Errors.Clear();

            if (Model?.SayAsItems == null || !Model.SayAsItems.Any())
            {
                return;
            }

            foreach (var item in Model.SayAsItems)
            {
                // IsNullOrEmpty is used here, so an item whose text is only spaces passes this
                // check but is then left out of the duplicate grouping below; each empty item adds
                // its own copy of the message, so three empty rows give three entries.
                if (string.IsNullOrEmpty(item.OriginalText))
                {
                    Errors.Add(ControlCenterStringResources.Error_EmptyOriginalText);
                    item.DoesOriginalTextHasError = true;
                }
                else
                {
                    // This first pass is the only place a flag is cleared; the duplicate pass can
                    // only set flags, so it must run afterwards.
                    item.DoesOriginalTextHasError = false;
                }
            }

            // Grouping uses ordinal, case-sensitive string equality. For example, items "HI", "HI"
            // and "LO" form one group of two, both "HI" items get flagged, and a single duplicate
            // message naming "HI" is added; "HI" and "hi" would not be grouped together.
            foreach (var group in Model.SayAsItems
                .Where(x => !string.IsNullOrWhiteSpace(x.OriginalText))
                .GroupBy(a => a.OriginalText))
            {
                if (group.Count() <= 1)
                {
                    continue;
                }

                foreach (var item in group)
                {
                    item.DoesOriginalTextHasError = true;
                }

                Errors.Add(string.Format(ControlCenterStringResources.Error_DuplicateOriginalText, group.Key));
            }
        }

        /// <summary>
        /// Save the model
        /// </summary>
        public override void Save()
        {
            // Validation runs right before saving so that Save never relies on flags left over
            // from an earlier edit.
            ValidateModel();

            if (HasErrors)
            {
                return;
            }

            // IsDirty is cleared only after the repository call returns, so an exception thrown by
            // Save leaves the view model marked dirty.
            SayAsRepository.Save(Model);
            IsDirty = false;

            base.Save();
        }

        /// <summary>
        /// Cancel changes
        /// </summary>
        public override void Cancel()
        {
            // Cancelling discards in-memory edits by reloading the stored model, which also resets
            // IsDirty and Errors.
            Load();

            base.Cancel();
        }

        /// <summary>
        /// Determines that selected Say As Item is changed
        /// </summary>
        public void SelectedChanged()
        {
            // IsAnySayAsSelected is a computed property with no change notification of its own, so
            // the view has to call this after it toggles an item's Selected flag.
            OnPropertyChanged(nameof(IsAnySayAsSelected));
        }

        /// <summary>
        /// Adds a new Say As Item
        /// </summary>
        public void Add()
        {
            // The new row starts flagged as an error because its original text is empty, so it
            // shows as invalid before the next validation run.
            Model.SayAsItems.Add(new SayAsItem { DoesOriginalTextHasError = true });
        }

        /// <summary>
        /// Deletes selected Say As Items
        /// </summary>
        public void Delete()
        {
            IsBusy = true;

            // When nothing is selected the collection stays as it is and IsDirty is left alone.
            if (Model.SayAsItems.Any(o => o.Selected))
            {
                // Deletion builds a new collection of the unselected items and assigns it as a
                // whole, instead of removing items from the existing collection one at a time.
                var collection = new ObservableCollection<SayAsItem>();
                foreach (var item in Model.SayAsItems.Where(o => !o.Selected).ToList())
                {
                    collection.Add(item);
                }

                Model.SayAsItems = collection;
                // IsDirty is set explicitly because assigning a new collection is not itself an
                // edit to an item.
                IsDirty = true;
            }

            IsBusy = false;
        }

        /// <summary>
        /// Selects or deselects all Say As Items
        /// </summary>
        /// <param name="isChecked">Denotes selection flag</param>
        public void SelectAll(bool isChecked)
        {
            // Each item's Selected flag is set directly, and IsAnySayAsSelected is not refreshed
            // here.
            foreach (var item in Model.SayAsItems)
            {
                item.Selected = isChecked;
            }
        }

        private async Task ExecuteLoadModel()
        {
            // Resetting the dirty state and errors first means a reload also serves as the way to
            // undo edits for Cancel.
            IsDirty = false;
            Errors.Clear();

            // The repository task is waited on inside Task.Run, so the blocking wait happens on a
            // worker thread and this method awaits only the outer task.
            var model = await Task.Run(() => SayAsRepository.GetDefault().Result);
            if (model == null)
            {
                // When nothing is stored yet, the default list is built in the current culture and
                // marked dirty so that the user is prompted to save it.
                model = new SayAs
                {
                    SayAsItems = DefaultSayAsItems(CultureManager.GetCultureInfo())
                };

                IsDirty = true;
            }

            // Model is assigned through its setter so that the ModelChanged subscription is
            // attached before validation and the property notifications run.
            Model = model;
            ValidateModel();
            AllPropertiesChanged();
        }

        private void HandleModelChanged(object sender, EventArgs e)
        {
            // Every change the model reports counts as an unsaved edit and triggers a full
            // revalidation and refresh of bindings.
            IsDirty = true;
            ValidateModel();
            AllPropertiesChanged();
        }

        private void AllPropertiesChanged()
        {
            // nameof(Model.SayAsItems) yields the plain name "SayAsItems", raised here on the view
            // model so that bindings to that name refresh as well.
            OnPropertyChanged(nameof(Model.SayAsItems));
            OnPropertyChanged(nameof(Model));
            OnPropertyChanged(nameof(IsAnySayAsSelected));
        }

        /// <summary>
        /// Read the file and save converted items to data grid
        /// </summary>
        public void StartImport()
        {
            IsBusy = true;
            try
            {
                // The import runs inside the OK/Cancel callback, and the file picker opens only
                // after the user confirms that the current list may be replaced.
                Dialog.ShowOkCancel(ControlCenterStringResources.Import, ControlCenterStringResources.ConfirmImport, async (_, args) =>
                {
                    // A null result means the confirmation dialog closed without OK or Cancel
                    // being chosen, so nothing is imported.
                    if (args.DialogResult == null)
                    {
                        return;
                    }

                    // The file picker is shown only after OK, and the import starts only if a file
                    // was actually chosen.
                    if (args.DialogResult.Value && _openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        await OpenFileAndImport(_openFileDialog.FileName);
                    }
                });

            }
            catch (Exception e)
            {
                // Exceptions raised while the confirmation dialog is being shown are logged, not
                // displayed to the user.
                Logger.LogException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OpenFileAndImport(string filePath)
        {
            try
            {
                // FileMode.Open throws FileNotFoundException, an IOException, if the file vanished
                // after it was picked, and UnauthorizedAccessException if it may not be read; both
                // are shown as an error dialog.
                using FileStream file = File.Open(filePath, FileMode.Open, FileAccess.Read);
                await Import(file);
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                // Only file-access errors are caught here; anything else thrown by Import
                // propagates to the dialog callback.
                Dialog.ShowError(exception.Message);
            }
        }
        /// <summary>
        /// The stream is read line by line as CSV. A null or unreadable stream, or a parse that
        /// yields nothing, leaves the current items untouched.
        /// </summary>
        public async Task Import(Stream fileStream)
        {
            ObservableCollection<SayAsItem> sayAsCollection = new ObservableCollection<SayAsItem>();

            //Import Process
            if (fileStream != null && fileStream.CanRead)
            {
                // ProcessFileParsing returns null when any row is rejected, so a single bad row
                // cancels the whole import.
                sayAsCollection = await ProcessFileParsing(fileStream);
            }
            else
            {
                Dialog.ShowError(ControlCenterStringResources.Error_ReadingCsvFile);
            }

            //Assign to the collection
            if (sayAsCollection != null && sayAsCollection.Any())
            {
                // Imported items replace the whole list rather than being merged into it, and
                // validation runs again on the new set.
                Model.SayAsItems = sayAsCollection;
                ValidateModel();
                AllPropertiesChanged();
            }
        }

        /// <summary>
        /// Expects a header line followed by rows of the form
        /// originalText,isCaseSensitive,convertedText. Rows are added in file order; the first
        /// invalid row shows a dialog and makes the method return null, and any exception, such as
        /// a row with fewer than three comma-separated fields, is logged and also returns null.
        /// </summary>
        private async Task<ObservableCollection<SayAsItem>> ProcessFileParsing(Stream fileStream)
        {
            bool isFirstLine = true;
            List<string> originalTextCollection = new List<string>();
            ObservableCollection<SayAsItem> sayAsCollection = new ObservableCollection<SayAsItem>();

            try
            {
                using StreamReader reader = new StreamReader(fileStream);
                while (!reader.EndOfStream)
                {
                    // The first line read is always dropped as the header, even when it holds
                    // data, which matches the header that ProcessExport writes.
                    string line = await reader.ReadLineAsync();
                    //skip header line of the .CSV file
                    if (isFirstLine)
                    {
                        isFirstLine = false;
                        continue;
                    }

                    // Only truly empty lines are skipped, so a line that holds only spaces is
                    // parsed as a row and then fails the empty-text check.
                    if (string.IsNullOrEmpty(line))
                    {
                        continue;
                    }

                    // A plain split on commas: any field past the third is ignored, and a missing
                    // second or third field throws IndexOutOfRangeException, which the catch below
                    // turns into the import error dialog.
                    var values = line.Split(',');

                    // The untrimmed first field is checked against the trimmed texts of earlier
                    // rows. For example, rows "HI,true,a" and "HI,false,b" are rejected on the
                    // second row as a duplicate of "HI".
                    if (!IsItemValid(values[0], originalTextCollection))
                    {
                        return null;
                    }

                    var sayAsItem = new SayAsItem
                    {
                        //Trim word(s) in case extra empty space is added
                        OriginalText = values[0].Trim(),
                        IsCaseSensitive = ConvertToBool.GetBool(values[1]),
                        ConvertedText = values[2].Trim(),
                        Selected = false,
                        DoesOriginalTextHasError = false
                    };
                    sayAsCollection.Add(sayAsItem);
                    // The trimmed original text is recorded so that later rows can be checked
                    // against it for duplicates.
                    originalTextCollection.Add(sayAsItem.OriginalText);
                }

                return sayAsCollection;
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                Dialog.ShowError(ControlCenterStringResources.Error_ImportingSayAsItems);
                return null;
            }
        }

        /// <summary>
        /// Shows the matching error dialog before returning false, so the caller only has to stop.
        /// The duplicate check is an exact, case-sensitive match against the list.
        /// </summary>
        private bool IsItemValid(string original, List<string> originalTextCollection)
        {
            if (string.IsNullOrEmpty(original))
            {
                Dialog.ShowError(ControlCenterStringResources.Error_EmptyOriginalText);
                return false;
            }

            if (originalTextCollection.Contains(original))
            {
                Dialog.ShowError(string.Format(ControlCenterStringResources.Error_DuplicateOriginalText, original));
                return false;
            }

            return true;
        }

        #endregion

        #region Export Functions

        /// <summary>
        /// Execute export, save converted items to .csv file
        /// </summary>
        public void Export()
        {
            ExecuteAsync(() => ProcessExport());
        }

        private async Task ProcessExport()
        {
            try
            {
                // Cancelling the save dialog ends the export silently, without building the CSV
                // text.
                System.Windows.Forms.DialogResult result = _saveFileDialog.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                ObservableCollection<SayAsItem> sayAsItems = Model.SayAsItems;
                var csvBuilder = new StringBuilder();
                bool isFirstRow = true;
                foreach (SayAsItem item in sayAsItems)
                {
                    // The header is written together with the first item, so an empty list
                    // produces an empty file with no header line.
                    if (isFirstRow)
                    {
                        string header = $"OriginalText,IsCaseSensitive,ConvertedText";
                        csvBuilder.AppendLine($"{header}");
                        isFirstRow = false;
                    }

                    // Fields are written as they are, and the bool is written as "True" or
                    // "False", giving the same three-column layout that ProcessFileParsing reads
                    // back.
                    csvBuilder.AppendLine($"{item.OriginalText},{item.IsCaseSensitive},{item.ConvertedText}");
                }

                string filename = _saveFileDialog.FileName;

                //write to file
                var isSuccess = !string.IsNullOrWhiteSpace(filename);
                // isSuccess carries the outcome through both checks, so the confirmation is shown
                // only when there is a file name and the write succeeded.
                if (isSuccess)
                {
                    isSuccess = await SuccessfulWriteToFile(csvBuilder, filename);
                }

                if (isSuccess)
                {
                    // The file name is placed on its own line inside the localized download
                    // message.
                    Dialog.Show(ControlCenterStringResources.Label_Export, string.Format(ControlCenterStringResources.Message_Downloaded, $"\n{filename}"));
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                Dialog.ShowError(ControlCenterStringResources.Error_ExportingSayAs);
            }
        }

        /// <summary>
        /// Writes the whole text in one call, creating or overwriting the file at the given path.
        /// Any failure is shown as an error dialog and reported as false, so the caller skips its
        /// success message.
        /// </summary>
        private async Task<bool> SuccessfulWriteToFile(StringBuilder stringBuilder, string filePath)
        {
            try
            {
                using StreamWriter streamWriter = new StreamWriter(filePath);
                await streamWriter.WriteAsync(stringBuilder.ToString());
                return true;
            }
            catch (Exception e)
            {
                Dialog.ShowError(e.Message);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Returns default list SayAs
        /// </summary>
        private ObservableCollection<SayAsItem> DefaultSayAsItems(CultureInfo cultureInfo)
        {

            // Sixteen default entries, each resolved from a pair of resource keys in the given
            // culture; only the SayAs_HI entry is case-sensitive. UpdateDefaultSayAsItems rebuilds
            // this same list in the old culture to recognise untouched defaults, so the keys here
            // and that matching must stay in step.
            return new ObservableCollection<SayAsItem>
            {
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_OriginalTeltatra"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_ConvertedTeltatra"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText =  GetTextBasedOnCulture(cultureInfo, "SayAs_ALM"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_ALM_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_CFN"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_CFN_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText =  GetTextBasedOnCulture(cultureInfo, "SayAs_COMM"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_COMM_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_COS"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_COS_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_DEV"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_DEV_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_DSC"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_DSC_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_HI"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_HI_Converted"),
                    IsCaseSensitive = true,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_HIHI"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_HIHI_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_HighHigh"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_HighHigh_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_LO"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_LO_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText =  GetTextBasedOnCulture(cultureInfo, "SayAs_LOLO"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_LOLO_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_MAJDEV"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_MAJDEV_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_MINDEV"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_MINDEV_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText =  GetTextBasedOnCulture(cultureInfo, "SayAs_ROC"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_ROC_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                },
                new SayAsItem
                {
                    OriginalText = GetTextBasedOnCulture(cultureInfo, "SayAs_RTN"),
                    ConvertedText = GetTextBasedOnCulture(cultureInfo, "SayAs_RTN_Converted"),
                    IsCaseSensitive = false,
                    Selected = false
                }

            };
        }

        private void UpdateDefaultSayAsItems(CultureInfo newCulture, CultureInfo oldCulture)
        {
            // A culture change that arrives before any model has been loaded is logged and
            // ignored.
            if (Model == null)
            {
                Logger.Log(LogType.Warning, LoggingEventId.None,
                    $"Ignoring update default SayAs items request. SayAs Model is null or empty.");
                return;
            }

            if (newCulture == null || oldCulture == null)
            {
                Logger.Log(LogType.Warning, LoggingEventId.None,
                    $"New selected culture or previous culture is null or empty. Ignoring the update request for Default SayAs items.");
                return;
            }

            // Rebuilding the defaults in the old culture shows which texts the items held before
            // the switch; only model items whose original and converted texts both still match
            // exactly are translated, so rows the user edited keep their text.
            ObservableCollection<SayAsItem> sayAsItems = DefaultSayAsItems(oldCulture);
            // The old culture's resource entries are read once here and reused for the reverse
            // lookup of every matched item.
            List<System.Collections.DictionaryEntry> entries = GetStringResourceEntries(oldCulture);
            foreach (SayAsItem sayAsItem in sayAsItems)
            {
                var item =
                    Model.SayAsItems.FirstOrDefault(s => s.OriginalText == sayAsItem.OriginalText &&
                                                         s.ConvertedText == sayAsItem.ConvertedText);
                if (item != null)
                {
                    UpdateTextBasedOnCulture(newCulture, item, entries);
                }
            }
        }

        private List<System.Collections.DictionaryEntry> GetStringResourceEntries(CultureInfo oldCultureInfo)
        {
            try
            {
                // A separate ResourceManager for the same base name is used because a whole
                // ResourceSet is needed for the value-to-key lookup, not single strings.
                ResourceManager resourceManager = new ResourceManager("TELTATRA.ControlCenter.WPF.Resources.ControlCenterStringResources",
                    GetType().Assembly);

                // With createIfNotExists and tryParents both true, the set is loaded on demand and
                // may come from a parent culture. On failure an empty list is returned, so every
                // later lookup misses and only a warning is logged.
                return resourceManager.GetResourceSet(oldCultureInfo, true, true).OfType<System.Collections.DictionaryEntry>()
                    .ToList();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return new List<System.Collections.DictionaryEntry>();
            }
        }

        private void UpdateTextBasedOnCulture(CultureInfo newCultureInfo, SayAsItem oldSayAsItem, List<System.Collections.DictionaryEntry> entries)
        {
            // Reverse lookup from value to key; when several keys share the same value, the first
            // one found wins. DictionaryEntry is a struct, so a miss yields a default entry whose
            // Key is null, which is what the check below tests.
            var entry = entries.FirstOrDefault(e => e.Value.ToString() == oldSayAsItem.OriginalText);
            if (entry.Key != null)
            {
                // For example, an item whose text equals the old culture's value for SayAs_HI gets
                // the new culture's value for SayAs_HI.
                oldSayAsItem.OriginalText = GetTextBasedOnCulture(newCultureInfo, entry.Key.ToString());
            }
            else
            {
                Logger.Log(LogType.Warning, LoggingEventId.None,
                    $"Unable to update original text for {oldSayAsItem.OriginalText} to new culture text: {newCultureInfo.EnglishName}.");
            }

            // The converted text is looked up on its own, so one of the two texts can be
            // translated even when the other one is not found.
            entry = entries.FirstOrDefault(e => e.Value.ToString() == oldSayAsItem.ConvertedText);
            if (entry.Key != null)
            {
                oldSayAsItem.ConvertedText = GetTextBasedOnCulture(newCultureInfo, entry.Key.ToString());
            }
            else
            {
                Logger.Log(LogType.Warning, LoggingEventId.None,
                    $"Unable to update converted text for {oldSayAsItem.ConvertedText} to new culture text: {newCultureInfo.EnglishName}.");
            }
        }

        private string GetTextBasedOnCulture(CultureInfo cultureInfo, string stringKey)
        {
            try
            {
                // ResourceManager.GetString returns null when the key is missing, and that null is
                // passed on to the caller; only exceptions are replaced by an empty string.
                return ControlCenterStringResources.ResourceManager.GetString(stringKey, cultureInfo);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, LoggingEventId.None, $"Error trying to get string from Strings resource for Key: {stringKey} for culture: {cultureInfo.EnglishName} ");
                return string.Empty;
            }
        }
    }
}
