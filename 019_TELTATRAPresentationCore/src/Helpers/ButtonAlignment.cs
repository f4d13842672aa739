/*
 * The side a button is aligned to; Left is the default value, 0.
 */
namespace TELTATRA.PresentationCore.Helpers;

public enum ButtonAlignment
{
    Left,
    Right
}
