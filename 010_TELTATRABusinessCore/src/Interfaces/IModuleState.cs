/*
 * Tracks module statuses through two events, one for any module's status change and one for the
 * current module, an Update whose notify flag defaults to true, add-or-get and add-or-update
 * lookups, a status list and a wait for SQL Server.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IModuleState
    {
        event System.EventHandler<EventArgs<ModuleStatus>> ModuleStatusChanged;
        event System.EventHandler<EventArgs<ModuleStatus>> CurrentModuleStatusChanged;

        ModuleInformation CurrentModule { get; }
        void Update(ModuleStatus status, bool notify = true);
        Task WaitSqlServer();
        Task<List<ModuleStatus>> GetAllModulesStatus(bool update = true);
        ModuleStatus GetOrAdd(ModuleStatus status);
        void AddOrUpdate(ModuleStatus status);
    }
}
