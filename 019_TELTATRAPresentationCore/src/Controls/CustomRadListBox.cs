/*
 * A RadListBox that always reports itself as using the default collection view.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Primitives;

namespace TELTATRA.PresentationCore.Controls;


public class CustomRadListBox : RadListBox, ISelectorInteraction
{
    bool ISelectorInteraction.IsDefaultCollectionView => true;
}
