/*
 * View model for the single info settings record, adding a language list, a Belarusian language
 * switch and a light/dark theme switch on top of the shared base. RefreshVM looks up the record by
 * id and creates one if none exists, saving it first when it is valid, then loads it through the
 * base overloads. After each refresh LanguageChanged is cleared and the license-related properties
 * are announced again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Navigation.Business.Info;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.Navigation.UI.WPF.Resources;
using TELTATRA.PresentationCore;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.Licensing;
using TELTATRA.PresentationCore.Resources;
using TELTATRA.PresentationCore.ViewModels;

namespace TELTATRA.Navigation.UI.WPF.Info
{
    public class InfoEditVM : Win911ObjectViewModelBase<InfoEditVM, InfoEdit, LicenseView>
    {
        /// <summary>
        /// Static, so the list is built once and shared by every instance until ToggleBelarusian
        /// replaces it.
        /// </summary>
        private static ObservableCollection<string> _cultureInfos = new ObservableCollection<string>();
        public string VersionString => "2021 R2";

        public string PhoneNumber => "+1 555 010 0100 x3";

        public string Url => "https://helpdesk.example/";


        public bool LanguageChanged { get; set; }

        public ObservableCollection<string> CultureInfos
        {
            get
            {
                // Filled lazily on first read; while the language list is empty it is rebuilt on
                // each read.
                if (!_cultureInfos.Any())
                {
                    var cultureInfos = CultureManager.GetSystemUiLanguageNames();
                    foreach (var cultureInfo in cultureInfos)
                        _cultureInfos.Add(cultureInfo);
                }

                return _cultureInfos;
            }
            private set => _cultureInfos = value;
        }

        /// <summary>
        /// Flips the culture manager's flag and replaces the shared list with a freshly built one
        /// rather than editing it, then raises the change so bindings pick up the new collection.
        /// </summary>
        public void ToggleBelarusian()
        {
            CultureManager.IncludeBelarusian = !CultureManager.IncludeBelarusian;

            var cultureInfos = new ObservableCollection<string>();
            foreach (var name in CultureManager.GetSystemUiLanguageNames())
                cultureInfos.Add(name);

            CultureInfos = cultureInfos;
            OnPropertyChanged(nameof(CultureInfos));
        }

        public bool IsDarkTheme
        {
            get => Win911ThemeManager.Singleton.IsDarkTheme;
            set
            {
                // The theme manager only offers a toggle, so it is called only when the requested
                // value differs; otherwise a repeated set would flip the theme back.
                if (Win911ThemeManager.Singleton.IsDarkTheme == value)
                    return;

                Win911ThemeManager.Singleton.ToggleLightDarkMode();
                OnPropertyChanged(nameof(IsDarkTheme));
            }
        }

        public override LicenseInfoBase<LicenseView> ModuleLicenseInfo => LicenseInfo.Singleton;

        public static bool CanDelete => false;

        /// <summary>
        /// Loads a new instance of the Business Object for the View Model.
        /// </summary>
        /// <returns>Indicator of whether the object is populated successfully.</returns>
        public override async Task<GenericResult> RefreshVM()
        {
            // Guid.Empty makes the lookup miss unless a record with an empty id exists, which
            // leads to creating one.
            return await RefreshVM(Guid.Empty);
        }

        /// <summary>
        /// Search failures are returned as they are. A new object that is invalid is loaded unsaved
        /// so the user can correct it, while a valid one is saved and the saved copy is loaded.
        /// Exceptions are logged and returned as a failed result rather than thrown.
        /// </summary>
        public override async Task<GenericResult> RefreshVM(Guid id)
        {
            try
            {
                // first get the collection of items for the view
                var result = await InfoEditCollection.SearchAsync(new[] { id });
                if (!result.Succeeded) return result;

                var existingInfo = result.Result?.FirstOrDefault(i => i.Id == id);

                if (existingInfo != null)
                    return await RefreshVM(existingInfo);
                
                var createResult = await InfoEdit.CreateAsync(Guid.Empty);

                if (!createResult.Succeeded) return createResult;

                if (createResult.Result.IsValid)
                {
                    var savedResult = await createResult.Result.SaveAsync();

                    return await RefreshVM(savedResult);
                }

                return await RefreshVM(createResult.Result);
            }
            catch (Exception exception)
            {
                Logger.Log(LogType.Error, 0, $"Error creating Info Edit Object {exception}");
                return new GenericResult(exception);
            }
            finally
            {
                // Runs on every path, so a reload always clears the pending language flag that the
                // workspace reads after saving.
                LanguageChanged = false;
                OnPropertyChanged(nameof(HasSerialNumber));
                OnPropertyChanged(nameof(SerialNumber));
                OnPropertyChanged(nameof(LicenseLevel));
            }
        }
    }
}
