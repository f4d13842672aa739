/*
 * Single parameterless method that returns a connection string.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IConnectionStringProvider
    {
        string ModifyConnectionString();
    }
}
