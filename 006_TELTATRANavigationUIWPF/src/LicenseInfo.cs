/*
 * Exposes the navigation license through a single shared instance; the private constructor
 * prevents other instances.
 */
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.PresentationCore.Licensing;

namespace TELTATRA.Navigation.UI.WPF
{
   public class LicenseInfo : LicenseInfoBase<LicenseView>
   {
      /// <summary>
      /// Formats the license's serial number as a string.
      /// </summary>
      public string SerialNumber => License.SerialNumber.ToString();

      private LicenseInfo()
      {
      }
      
      private static readonly LicenseInfo _instance = new LicenseInfo();
      public static LicenseInfo Singleton => _instance;
   }
}
