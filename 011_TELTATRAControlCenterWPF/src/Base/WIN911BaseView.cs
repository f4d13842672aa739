using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Base
{
    /// <summary>
    /// Base of the Control Center's views.
    /// </summary>
    public class WIN911BaseView : UserControl
    {
    }
}
