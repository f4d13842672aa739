/*
 * Chip visual that keeps an arrow cursor and shows its remove button only while hovered.
 */
using System.Windows;
using System.Windows.Input;

namespace TELTATRA.PresentationCore.Controls.RichText;

/// <summary>
/// Template for a <see cref="AttributeInlineContainer"/>.
/// </summary>
public partial class AttributeTemplate
{
    public AttributeTemplate()
    {
        InitializeComponent();

        ForceCursor = true;
        Cursor = Cursors.Arrow;

        // Hidden keeps the button's space in layout, so the chip's width stays unchanged as the
        // button appears and disappears.
        RemoveButton.Visibility = Visibility.Hidden;
    }

    protected override void OnMouseEnter(MouseEventArgs e)
    {
        base.OnMouseEnter(e);

        RemoveButton.Visibility = Visibility.Visible;
    }

    protected override void OnMouseLeave(MouseEventArgs e)
    {
        base.OnMouseLeave(e);

        RemoveButton.Visibility = Visibility.Hidden;
    }
}
