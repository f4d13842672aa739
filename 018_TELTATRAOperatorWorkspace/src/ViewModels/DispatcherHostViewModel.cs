/*
 * Backs a settings page for the dispatcher's host and port, the colour theme and the UI language.
 * Load reads the stored endpoint and port from OperatorWorkspaceAppSettings and sets one of two
 * host flags. SelectedHost derives the host to use from those flags. Theme and culture setters
 * write to the settings and apply the change at once.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using TELTATRA.OperatorWorkspace.Helpers;

namespace TELTATRA.OperatorWorkspace.ViewModels
{
    public class DispatcherHostViewModel : BaseViewModel
    {
        #region Private Fields
        private bool _isThisComputerSelected;
        private bool _isAnotherComputerSelected;
        private string _anotherHost;
        private int _selectedPort;
        private Culture _selectedCultureCode;
        #endregion

        public DispatcherHostViewModel()
        {
            // Picks the culture whose code equals the stored language, or null if none matches.
            _selectedCultureCode = Cultures.FirstOrDefault(c => c.CultureCode.Equals(OperatorWorkspaceAppSettings.GetLanguage()));
        }

        public string SelectedHost
        {
            get
            {
                // Computed on each read and never announced through property change notifications.
                return IsThisComputerSelected ? "localhost" : AnotherHost;
            }
        }

        /// <summary>
        /// The two host flags are separate fields; nothing here clears one when the other is set,
        /// and Load sets only one of them.
        /// </summary>
        public bool IsThisComputerSelected
        {
            get
            {
                return _isThisComputerSelected;
            }
            set
            {
                SetProperty(ref _isThisComputerSelected, value);
            }
        }

        public bool IsAnotherComputerSelected
        {
            get
            {
                return _isAnotherComputerSelected;
            }
            set
            {
                SetProperty(ref _isAnotherComputerSelected, value);
            }
        }

        public string AnotherHost
        {
            get
            {
                return _anotherHost;
            }
            set
            {
                SetProperty(ref _anotherHost, value);
            }
        }

        public int SelectedPort
        {
            get
            {
                return _selectedPort;
            }
            set
            {
                SetProperty(ref _selectedPort, value);
            }
        }

        public bool IsDarkTheme
        {
            get
            {
                return PresentationCore.Resources.Win911ThemeManager.Singleton.IsDarkTheme;
            }
            set
            {
                // Acting only on an actual change matters because ToggleLightDarkMode flips the
                // mode instead of setting it to value.
                if (PresentationCore.Resources.Win911ThemeManager.Singleton.IsDarkTheme != value)
                {
                    OperatorWorkspaceAppSettings.UpdateDarkTheme(value);
                    PresentationCore.Resources.Win911ThemeManager.Singleton.ToggleLightDarkMode();
                    OnPropertyChanged(nameof(IsDarkTheme));
                }
            }
        }

        public Culture SelectedCulture
        {
            get { return _selectedCultureCode; }
            set
            {
                // Settings and the culture change only when SetProperty reports a new value.
                if (SetProperty(ref _selectedCultureCode, value))
                {
                    OperatorWorkspaceAppSettings.SaveLanguage(value.CultureCode);
                    CultureResources.ChangeCulture(new System.Globalization.CultureInfo(value.CultureCode));
                }
            }
        }

        public ObservableCollection<Culture> Cultures
        {
            get
            {
                return CultureManager.Cultures;
            }
        }

        #region Public Methods
        public override void Load()
        {
            // Set host
            var host = OperatorWorkspaceAppSettings.NavigationEndpoint;
            // The stored endpoint decides which flag is set; a non-default host is also copied
            // into AnotherHost.
            if (IsDefault(host))
            {
                IsThisComputerSelected = true;
            }
            else
            {
                AnotherHost = host;
                IsAnotherComputerSelected = true;
            }

            // Set port
            SelectedPort = OperatorWorkspaceAppSettings.NavigationPort;
        }
        #endregion

        #region helpers
        private bool IsDefault(string value)
        {
            // Invariant, case-insensitive: "LOCALHOST" counts as this computer, while a null value
            // returns false and so selects another computer with a null host.
            return string.Equals(value, "localhost", StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion
    }
}
