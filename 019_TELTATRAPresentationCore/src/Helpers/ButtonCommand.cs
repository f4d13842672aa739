/*
 * Describes one button as bindings for its enabled state, caption and command, plus its alignment.
 */
using System.Windows.Data;

namespace TELTATRA.PresentationCore.Helpers;

public class ButtonCommand
{
    public Binding IsEnabled { get; set; }
    public Binding Text { get; set; }
    public Binding Command { get; set; }
    public ButtonAlignment Alignment { get; set; }
}
