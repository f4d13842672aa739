/*
 * Exposes one static, settable composer that any code can read or replace.
 */
namespace TELTATRA.PresentationCore.Helpers;

public static class CompositionProvider
{
    public static Interfaces.ICompose Composer { get; set; }
}
