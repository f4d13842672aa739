/*
 * Adds a required IsSuppressed flag to AlarmStates, with existing rows set to false; rolling back
 * drops the column and its values.
 */
namespace TELTATRA.Dispatcher.Log.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Added_Suppression_Support : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.AlarmStates", "IsSuppressed", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.AlarmStates", "IsSuppressed");
        }
    }
}
