/*
 * Stores ColumnSettings layouts through the base repository, in the "ColumnSettings" collection.
 */
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    public class ColumnSettingsRepository : BaseRepository<ColumnSettings>
    {
        public override string ModelName { get; } = "ColumnSettings";
    }
}
