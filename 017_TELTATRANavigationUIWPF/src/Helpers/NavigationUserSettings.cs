/*
 * Keeps the theme choice and the window's size, position and maximized state as plain values, and
 * each setter goes through the base SetProperty.
 */
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.Navigation.UI.WPF.Helpers
{
    /// <summary>
    /// Holds all configuration for this project.
    /// </summary>
    public class NavigationUserSettings : UserSettingsBase
    {
        private bool _isDarkMode;
        /// <summary>
        /// Height, Width, Top and Left default to 0 and Maximized to false until they are set, so
        /// code that reads them before any value is stored sees a zero-sized window at the origin.
        /// </summary>
        private double _height;
        private double _width;
        private double _top;
        private double _left;
        private bool _maximized;

        public bool IsDarkMode
        {
            get => _isDarkMode;
            set => SetProperty(ref _isDarkMode, value);
        }

        public double Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }
        public double Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }
        public double Top
        {
            get => _top;
            set => SetProperty(ref _top, value);
        }
        public double Left
        {
            get => _left;
            set => SetProperty(ref _left, value);
        }
        public bool Maximized
        {
            get => _maximized;
            set => SetProperty(ref _maximized, value);
        }
    }
}
