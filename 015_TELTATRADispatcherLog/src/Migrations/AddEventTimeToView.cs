/*
 * Redefines the vNotificationContact view created by AddViews so it also returns EventTime, with
 * the same filters; rollback restores the earlier column list.
 */
namespace TELTATRA.Dispatcher.Log.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddEventTimeToView : DbMigration
    {
        public override void Up()
        {
            // EventTime becomes the first column, so any reader that relies on column position
            // sees every other column shifted by one.
            Sql(@"ALTER VIEW [dbo].[vNotificationContact] AS
                SELECT 
                	EventTime,
                	[Connection] AS Contact, 
                	NotifierType, 
                	NotificationEvents.Id AS Id, 
                	CAST(Warning AS int) AS isWarning, 
                	CAST([Error] AS int) AS isError
                FROM NotificationEvents
                WHERE [Connection] <> ' ()'
                AND EventCategory <> 'Dispatching'");
        }
        
        public override void Down()
        {
            // This must match the definition in AddViews exactly, or rolling back leaves a view
            // that differs from the one created there.
            Sql(@"ALTER VIEW vNotificationContact AS
                SELECT 
                    [Connection] AS Contact, 
                    NotifierType, 
                    NotificationEvents.Id AS Id, 
                    CAST(Warning AS int) AS isWarning, 
                    CAST([Error] AS int) AS isError
                FROM NotificationEvents
                WHERE [Connection] <> ' ()'
                AND EventCategory <> 'Dispatching'");
        }
    }
}
