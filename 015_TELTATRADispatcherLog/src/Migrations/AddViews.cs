/*
 * Creates three read-only reporting views over Strategies, NotificationEvents and AlarmStates, and
 * drops them again on rollback. Up calls one helper per view, and each helper passes a CREATE VIEW
 * statement to Sql. The tables and columns these views read must already exist when this migration
 * runs.
 */
namespace TELTATRA.Dispatcher.Log.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddViews : DbMigration
    {
        public override void Up()
        {
            AddNotificationAlarmDetailsView();
            AddNotificationSourceView();
            AddNotificationContactView();
        }
        
        public override void Down()
        {
            // None of the three views reads another, so they can be dropped in any order.
            Sql("DROP VIEW vNotificationAlarmDetails");
            Sql("DROP VIEW vNotificationSource");
            Sql("DROP VIEW vNotificationContact");
        }

        private void AddNotificationAlarmDetailsView()
        {
            // The inner join leaves out events whose StrategyId matches no strategy. Each <> test
            // also leaves out rows whose Connection or EventCategory is NULL.
            string viewQuery = @"
            CREATE VIEW vNotificationAlarmDetails AS
            SELECT NotificationEvents.EventTime AS EventTime, Strategies.AlarmName AS AlarmName, Strategies.ConditionName AS Condition, NotificationEvents.[Connection] AS Contact, NotificationEvents.NotifierType AS NotifierType, NotificationEvents.Id AS Id
            FROM Strategies INNER JOIN NotificationEvents ON(Strategies.Id = NotificationEvents.StrategyId)
            WHERE NotificationEvents.[Connection] <> ' ()'
            AND NotificationEvents.EventCategory <> 'Dispatching'";

            Sql(viewQuery);
        }

        private void AddNotificationSourceView()
        {
            // AlarmName and State are unqualified, so each must exist in only one of the two
            // joined tables, or the view fails to compile.
            string viewQuery = @"
            CREATE VIEW vNotificationSource AS
            SELECT AlarmStates.EventDateTime AS EventTime, AlarmName, Strategies.ConditionName AS ConditionName
            FROM Strategies INNER JOIN AlarmStates ON (Strategies.Id = AlarmStates.StrategyId)
            WHERE[State] = 1";

            Sql(viewQuery);
        }

        private void AddNotificationContactView()
        {
            // Uses the same filters as vNotificationAlarmDetails and returns the Warning and Error
            // flags as int columns.
            string viewQuery = @"
            CREATE VIEW vNotificationContact AS
            SELECT [Connection] AS Contact, NotifierType, NotificationEvents.Id AS Id, CAST(Warning AS int) AS isWarning, CAST([Error] AS int) AS isError
            FROM NotificationEvents
            WHERE [Connection] <> ' ()'
            AND EventCategory <> 'Dispatching'";

            Sql(viewQuery);
        }
    }
}
