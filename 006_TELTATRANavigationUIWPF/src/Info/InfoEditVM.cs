/*
 * View model for the Info screen. It exposes license details, the UI language list, a light/dark
 * theme switch and a customer-care expiration label derived from the model's code. RefreshVM loads
 * the InfoEdit record with the given id, or creates one (and saves it when valid) if none matches.
 * It fills license properties from LicenseInfo.Singleton and, on every path, resets
 * LanguageChanged and recomputes the expiration label. ModelPropertyChanged recomputes the label
 * whenever the model's CustomerCareCode changes. The language list lives in a static collection
 * shared by all instances.
 */
using Csla;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ContractsCore.Enumerations;
using TELTATRA.Navigation.Business.Info;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.PresentationCore;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Serialization;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Licensing;
using TELTATRA.PresentationCore.Resources;
using TELTATRA.PresentationCore.ViewModels;
using Telerik.Windows.Controls;


namespace TELTATRA.Navigation.UI.WPF.Info

{
    public class InfoEditVM : Win911ObjectViewModelBase<InfoEditVM, InfoEdit, LicenseView>

    {
        private string _customerCareExpiration;
        public string VersionString => "2025 SP1";
        public string PhoneNumber => "+1 555 010 0100 x4";
        public string Url => "https://supportdesk.example/";
        /// <summary>
        /// Set by the edit form when the language selection changes, and read by the workspace
        /// after a save to decide on the restart prompt. RefreshVM clears it.
        /// </summary>
        public bool LanguageChanged { get; set; }

        /// <summary>
        /// Static, so every InfoEditVM instance shares one list and a toggle made in one instance
        /// is seen by later ones.
        /// </summary>
        private static ObservableCollection<string> _cultureInfos = new ObservableCollection<string>();
        public ObservableCollection<string> CultureInfos
        {
            get
            {
                // Filled lazily on first read. If the culture manager returns no names, the fill
                // is retried on every read.
                if (!_cultureInfos.Any())
                {
                    foreach (var name in CultureManager.GetSystemUiLanguageNames())
                    {
                        _cultureInfos.Add(name);
                    }
                }

                return _cultureInfos;
            }
            private set => _cultureInfos = value;
        }

        public void ToggleBelarusian()
        {
            // The flag is flipped before the list is rebuilt, so the new list reflects the new
            // setting.
            CultureManager.IncludeBelarusian = !CultureManager.IncludeBelarusian;
            var ObservableCollection = new ObservableCollection<string>();
            foreach (var s in CultureManager.GetSystemUiLanguageNames())
            {
                ObservableCollection.Add(s);
            }

            // A new collection replaces the shared one instead of being edited in place. The
            // explicit notification below makes bindings re-read the property.
            CultureInfos = ObservableCollection;
            
            OnPropertyChanged(nameof(CultureInfos));
        }

        public bool IsDarkTheme
        {
            get => Win911ThemeManager.Singleton.IsDarkTheme;

            set
            {
                // ToggleLightDarkMode flips the theme instead of setting it, so it is only called
                // when the requested value differs from the current one.
                if (Win911ThemeManager.Singleton.IsDarkTheme != value)
                {
                    Win911ThemeManager.Singleton.ToggleLightDarkMode();
                    OnPropertyChanged(nameof(IsDarkTheme));
                }
            }
        }

        /// <summary>
        /// False when there is no serial number or when ProcessCustomerCareExpiration has cleared
        /// the label.
        /// </summary>
        public bool HasCustomerCareExpiration => Model.HasSerialNumber && !string.IsNullOrEmpty(CustomerCareExpiration);

        public string CustomerCareExpiration
        {
            get => _customerCareExpiration;
            // Raises no notification itself; ProcessCustomerCareExpiration raises both dependent
            // property changes after assigning.
            set => _customerCareExpiration = value;
        }

        /// <summary>
        /// Compares the customer care expiration date to the valid range of dates we want to accept.
        /// </summary>
        private void ProcessCustomerCareExpiration()
        {
            var date = InfoHelper.GetCustomerCareCodeExpireDate(Model.CustomerCareCode);
            // Both bounds are strict and relative to now. A date three years ahead, or a code that
            // yields no date, clears the label.
            if (date.HasValue && date.Value > DateTime.Now.AddYears(-2) && date.Value < DateTime.Now.AddYears(2))
            {
                // "D" is the long date pattern of the current culture.
                CustomerCareExpiration = date.Value.ToString("D");
            }
            else
            {
                CustomerCareExpiration = string.Empty;
            }

            OnPropertyChanged(nameof(CustomerCareExpiration));
            OnPropertyChanged(nameof(HasCustomerCareExpiration));
        }

        #region Backed Properties

        private string _serialNumber;
        public string SerialNumber
        {
            get => _serialNumber;
            set => SetProperty(ref _serialNumber, value);
        }

        private String _licenseLevel;
        public String LicenseLevel
        {
            get => _licenseLevel;
            set => SetProperty(ref _licenseLevel, value);
        }

        private string _subscriptionExpirationDateTime;
        public string SubscriptionExpirationDateTime
        {
            get => _subscriptionExpirationDateTime;
            set => SetProperty(ref _subscriptionExpirationDateTime, value);
        }

        private bool _isSubscriptionLicense;
        public bool IsSubscriptionLicense
        {
            get => _isSubscriptionLicense;
            set => SetProperty(ref _isSubscriptionLicense, value);
        }
        
        private SystemMessageType _licenseMessageType;
        public SystemMessageType LicenseMessageType
        {
            get => _licenseMessageType;
            set => SetProperty(ref _licenseMessageType, value);
        }
        #endregion


        private void SetLicenseProperties()
        {
            LicenseLevel = GetLicenseLevel();
            SerialNumber = LicenseInfo.Singleton.SerialNumber;

            IsSubscriptionLicense = LicenseInfo.Singleton.IsSubscriptionLicense;
            // The subscription date is formatted with the current culture's short date pattern.
            var shortDatePattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            SubscriptionExpirationDateTime = LicenseInfo.Singleton.SubscriptionExpirationDate.ToString(shortDatePattern);
            
            LicenseMessageType = SubscriptionLicenseHelper.GetLicenseMessageType(IsSubscriptionLicense, ModuleLicenseInfo.RemainingSubscriptionPeriod);
        }

        /// <summary>
        /// Checks run in order: the GE and AVEVA license types win over demo, and demo wins over
        /// product tiers. A blank serial number reports Demo whatever tier is set. A tier not
        /// listed gives the localized unknown label.
        /// </summary>
        private String GetLicenseLevel()
        {
            if (ModuleLicenseInfo.IsGELicenseType) return "GE";

            if (ModuleLicenseInfo.IsGalletoLicenseType) return "AVEVA";

            if (ModuleLicenseInfo.IsDemo) return "Demo";
            if (string.IsNullOrWhiteSpace(LicenseInfo.Singleton.SerialNumber)) return "Demo";

            var proType = ModuleLicenseInfo.ProductTiers;
            if (proType == ProductTierType.Ultimate) return "Ultimate";
            if (proType == ProductTierType.Professional) return "Pro";
            if (proType == ProductTierType.Basic) return "Basic";
            if (proType == ProductTierType.Aquaculture) return "Aquaculture";

            return NavigationStringResources.Label_Unkown;
        }

        /// <summary>
        /// Points the base view model at the same LicenseInfo singleton that the property setters
        /// read directly.
        /// </summary>
        public override LicenseInfoBase<LicenseView> ModuleLicenseInfo => LicenseInfo.Singleton;
        public static bool CanDelete => false;

        
        /// <summary>
        /// The parameterless refresh searches for Guid.Empty.
        /// </summary>
        public override async Task<GenericResult> RefreshVM() => await RefreshVM(Guid.Empty);

        public override async Task<GenericResult> RefreshVM(Guid id)
        {
            try
            {
                var searchResult = await Win911BusinessListBase<InfoEditCollection, InfoEdit>.SearchAsync(new[] { id });
                if (!searchResult.Succeeded)
                {
                    // A failed search is returned unchanged, and license properties are not set on
                    // this path.
                    return searchResult;
                }

                // Only an item whose Id equals the requested id is used; otherwise model stays
                // null and a new record is created below.
                var model = searchResult.Result?.FirstOrDefault(i => i.Id == id);

                // Runs before the found/create branch, so license properties are set whenever the
                // search succeeds, even if creation later fails.
                SetLicenseProperties();

                if (model != null)
                {
                    // The stored culture code is written to program data before the model is
                    // bound.
                    CultureManagerProgramData.SaveCultureToProgramData(model.CultureCode);
                    return await RefreshVM(model);
                }

                var createResult = await InfoEdit.CreateAsync(Guid.Empty);
                if (!createResult.Succeeded)
                {
                    return createResult;
                }

                // A valid new record is saved first and the saved result is bound. An invalid one
                // is bound unsaved, so the user can correct it in the form.
                if (createResult.Result.IsValid)
                {
                    var saveResult = await createResult.Result.SaveAsync();
                    return await RefreshVM(saveResult);
                }

                return await RefreshVM(createResult.Result);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and returned as a failed GenericResult, so callers check
                // Succeeded rather than catching.
                Logger.Log(LogType.Error, 0, "Error creating Info Edit Object " + ex);
                return new GenericResult(ex);
            }
            finally
            {
                // Runs on every path, including early failure returns, so a restart prompt only
                // reflects language changes made after the last load.
                LanguageChanged = false;
                OnPropertyChanged(nameof(Model.HasSerialNumber));

                // The expiration label is recomputed even after a failure, from whatever Model the
                // view model holds at that point.
                ProcessCustomerCareExpiration();
            }
        }

        protected override void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelPropertyChanged(sender, e);
            // Only CustomerCareCode needs extra work here; every other change is handled by the
            // base call alone.
            switch (e.PropertyName)
            {
                case nameof(Model.CustomerCareCode):
                    ProcessCustomerCareExpiration();
                    break;
               
            }
        }
    }

}
