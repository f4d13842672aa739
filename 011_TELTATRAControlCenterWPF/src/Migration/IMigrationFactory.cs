using System.Collections.Generic;

namespace TELTATRA.ControlCenter.WPF.Migration;

public interface IMigrationFactory
{
    /// <summary>
    /// The steps above the database's current level, lowest first.
    /// </summary>
    List<IPendingMigration> GetMigration();
}
