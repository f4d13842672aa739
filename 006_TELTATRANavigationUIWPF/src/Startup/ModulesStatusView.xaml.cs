using System.Windows.Controls;

namespace TELTATRA.Navigation.UI.WPF.Startup
{
   /// <summary>
   ///    Interaction logic for ModulesStatusView.xaml
   /// </summary>
   public partial class ModulesStatusView : UserControl
   {
      public ModulesStatusView()
      {
         this.InitializeComponent();
      }
   }
}
