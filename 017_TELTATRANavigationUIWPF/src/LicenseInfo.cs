/*
 * Single shared LicenseInfo for license views; the private constructor makes Singleton the only
 * instance, used by the info view model and workspace.
 */
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.PresentationCore.Licensing;

namespace TELTATRA.Navigation.UI.WPF
{
    public class LicenseInfo : LicenseInfoBase<LicenseView>
    {
        private static readonly LicenseInfo _instance = new LicenseInfo();

        private LicenseInfo()
        { }

        public static LicenseInfo Singleton
        {
            get { return _instance; }
        }
    }
}
