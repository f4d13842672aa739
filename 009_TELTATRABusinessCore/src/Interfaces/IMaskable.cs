/*
 * Exposes a mask as a string.
 */
namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IMaskable
    {
        string Mask { get; }
    }
}
