/*
 * Exposes a module type as a read-only string.
 */
namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IModuleType
    {
        string Type { get; }
    }
}
