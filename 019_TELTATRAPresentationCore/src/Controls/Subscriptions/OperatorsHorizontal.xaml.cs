/*
 * Code-behind for the horizontal operator layout; it only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Controls.Subscriptions
{
	public partial class OperatorsHorizontal : UserControl
	{
		public OperatorsHorizontal()
		{
			InitializeComponent();
		}
	}
}
