/*
 * Settings contract with a security flag and a typed lookup that takes a fallback value.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IBaseSettings
    {
        bool IsSecure { get; }
        T TryGetValue<T>(string key, T defaultValue);
    }
}
