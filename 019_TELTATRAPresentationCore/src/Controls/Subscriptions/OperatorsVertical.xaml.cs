/*
 * Code-behind for the vertical operator layout; it only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Controls.Subscriptions
{
	public partial class OperatorsVertical : UserControl
	{
		public OperatorsVertical()
		{
			InitializeComponent();
		}
	}
}
