/*
 * Configures Entity Framework migrations for LogViewerContext with automatic migrations turned
 * off, so schema changes need explicit migration classes.
 */
namespace TELTATRA.Dispatcher.Log.Migrations
{
    using System.Data.Entity.Migrations;
    using TELTATRA.Dispatcher.Log.Model;

    public sealed class Configuration : DbMigrationsConfiguration<LogViewerContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
        }
    }
}
