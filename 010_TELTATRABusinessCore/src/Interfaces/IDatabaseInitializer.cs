using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Csla;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Interface to define functionality to reset a 𝐬𝐩𝐞𝐜𝐢𝐟𝐢𝐜 mid-layer database.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public interface IDatabaseInitializer
    {
        ValueTask FactoryReset();
        ValueTask MigrateToLatestDatabase();
    }
}
