using System.Globalization;
using System.Threading;
using TELTATRA.OperatorWorkspace.Resources;

namespace TELTATRA.OperatorWorkspace.Helpers
{
    public static class CultureResources
    {
        public static void ChangeCulture(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            StringResources.Culture = culture;
        }
    }
}
