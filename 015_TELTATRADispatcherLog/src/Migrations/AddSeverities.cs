/*
 * Adds a required integer Severity and an optional text NativeSeverity column to Strategies, and
 * rollback removes both.
 */
namespace TELTATRA.Dispatcher.Log.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddSeverities : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Strategies", "Severity", c => c.Int(nullable: false));
            AddColumn("dbo.Strategies", "NativeSeverity", c => c.String());
        }
        
        public override void Down()
        {
            // Drops the columns in the reverse order that Up adds them.
            DropColumn("dbo.Strategies", "NativeSeverity");
            DropColumn("dbo.Strategies", "Severity");
        }
    }
}
