/*
 * Adds an optional text Area column to Strategies; rolling back drops the column and any areas
 * stored in it.
 */
namespace TELTATRA.Dispatcher.Log.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class LogAlarmArea : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Strategies", "Area", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Strategies", "Area");
        }
    }
}
