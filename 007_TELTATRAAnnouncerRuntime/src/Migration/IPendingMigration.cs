namespace TELTATRA.Announcer.Runtime.Migration
{
    using TELTATRA.Core.WPF.Contracts;

    public interface IPendingMigration
    {
        ILogger Logger { get; set; }
        void MigrateUp();
    }
}
