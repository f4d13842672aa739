// Stand-in for Telerik UI for WPF (not served here): how a selector reaches its items view.
namespace Telerik.Windows.Controls.Primitives
{
    public interface ISelectorInteraction
    {
        bool IsDefaultCollectionView { get; }
    }
}
