/*
 * The kind of preview: Html, Text or Speech, with Html the default value, 0.
 */
namespace TELTATRA.PresentationCore.Helpers;

public enum PreviewMode
{
    Html,
    Text,
    Speech
}
