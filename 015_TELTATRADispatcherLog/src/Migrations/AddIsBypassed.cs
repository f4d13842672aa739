/*
 * Adds a required IsBypassed flag to AlarmStates, with existing rows set to false; Down drops the
 * column and loses the stored values.
 */
namespace TELTATRA.Dispatcher.Log.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddIsBypassed : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.AlarmStates", "IsBypassed", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.AlarmStates", "IsBypassed");
        }
    }
}
