namespace TELTATRA.Dispatcher.Log.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed class AlarmExtensions : DbMigration, IMigrationMetadata {
        string IMigrationMetadata.Id {
            get { return "202401092247423_AlarmExtensions"; }
        }

        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }

        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AlarmExtensions));

        public override void Up() {
            CreateTable(
                "dbo.Alarms",
                c => new {
                    Id = c.Guid(nullable: false, identity: false),
                    StrategyId = c.Guid(nullable: false, identity: false),
                    AlarmLifetimeId = c.String(),
                    SubSystem = c.String(),
                    SourceName = c.String(),
                    SourceType = c.String(),
                    AlarmName = c.String(),
                    ConditionName = c.String(),
                    Area = c.String(),
                    Class = c.String(),
                    Group = c.String(),
                    Comment = c.String(),
                    Severity = c.Int(nullable: false),
                    NativeSeverity = c.String(),
                    AlarmTime = c.DateTime(nullable: false),
                    Condition = c.String(maxLength: 64),
                    MinimumDisplayTime = c.String(),
                    AcknowledgementScheme = c.String(),
                    AckPolicyAvailable = c.Boolean(nullable: false),
                    NotificationToAccumulate = c.String(),
                    LastInstanceId = c.Guid(nullable: false),
                    TimeInAlarm = c.Int(nullable: false),
                })
                .PrimaryKey(t => t.Id)
                .Index(t => t.StrategyId);
            
            AddColumn("dbo.AckEvents", "AlarmId", c => c.Guid(nullable: false));
            AddColumn("dbo.Strategies", "AlarmId", c => c.Guid(nullable: false));
            AddColumn("dbo.AlarmStates", "AlarmId", c => c.Guid(nullable: false));
            AddColumn("dbo.AlarmStates", "Value", c => c.String());
            AddColumn("dbo.AlarmStates", "ValueType", c => c.String());
            AddColumn("dbo.AlarmStates", "Quality", c => c.String());
            AddColumn("dbo.AlarmStates", "ChangeAcked", c => c.Boolean(nullable: false));
            AddColumn("dbo.AlarmStates", "ChangeActive", c => c.Boolean(nullable: false));
            AddColumn("dbo.AlarmStates", "ChangeQuality", c => c.Boolean(nullable: false));
            AddColumn("dbo.AlarmStates", "ChangeValue", c => c.Boolean(nullable: false));
            AddColumn("dbo.AlarmStates", "ChangeSuppressed", c => c.Boolean(nullable: false));
            AddColumn("dbo.AlarmStates", "ChangeCondition", c => c.Boolean(nullable: false));
            AddColumn("dbo.Labels", "AlarmId", c => c.Guid(nullable: false));
            CreateIndex("dbo.AckEvents", "AlarmId");
            CreateIndex("dbo.Strategies", "AlarmId");
            CreateIndex("dbo.AlarmStates", "AlarmId");
            CreateIndex("dbo.Labels", "AlarmId");
            SqlResource("TELTATRA.Dispatcher.Log.Migrations.AlarmExtensions.sql");
            DropColumn("dbo.Strategies", "AlarmLifetimeId");
            DropColumn("dbo.Strategies", "SubSystem");
            DropColumn("dbo.Strategies", "SourceName");
            DropColumn("dbo.Strategies", "SourceType");
            DropColumn("dbo.Strategies", "AlarmName");
            DropColumn("dbo.Strategies", "ConditionName");
            DropColumn("dbo.Strategies", "Area");
            DropColumn("dbo.Strategies", "Severity");
            DropColumn("dbo.Strategies", "NativeSeverity");

            UpViews();
        }
        
        public override void Down() {
            AddColumn("dbo.Strategies", "NativeSeverity", c => c.String());
            AddColumn("dbo.Strategies", "Severity", c => c.Int(nullable: false));
            AddColumn("dbo.Strategies", "Area", c => c.String());
            AddColumn("dbo.Strategies", "ConditionName", c => c.String());
            AddColumn("dbo.Strategies", "AlarmName", c => c.String());
            AddColumn("dbo.Strategies", "SourceType", c => c.String());
            AddColumn("dbo.Strategies", "SourceName", c => c.String());
            AddColumn("dbo.Strategies", "SubSystem", c => c.String());
            AddColumn("dbo.Strategies", "AlarmLifetimeId", c => c.String());
            Sql(@"
            UPDATE Strategies SET
                AlarmLifetimeId = Alarms.AlarmLifetimeId,
                SubSystem = Alarms.SubSystem,
                SourceName = Alarms.SourceName,
                SourceType = Alarms.SourceType,
                AlarmName = Alarms.AlarmName,
                ConditionName = Alarms.ConditionName,
                Area = Alarms.Area,
                Severity = Alarms.Severity,
                NativeSeverity = Alarms.NativeSeverity
            FROM Strategies INNER JOIN Alarms ON (Alarms.StrategyId = Strategies.Id)");
            DropIndex("dbo.Alarms", new[] { "StrategyId" });
            DropIndex("dbo.Labels", new[] { "AlarmId" });
            DropIndex("dbo.AlarmStates", new[] { "AlarmId" });
            DropIndex("dbo.Strategies", new[] { "AlarmId" });
            DropIndex("dbo.AckEvents", new[] { "AlarmId" });
            DropColumn("dbo.Labels", "AlarmId");
            DropColumn("dbo.AlarmStates", "ChangeCondition");
            DropColumn("dbo.AlarmStates", "ChangeSuppressed");
            DropColumn("dbo.AlarmStates", "ChangeValue");
            DropColumn("dbo.AlarmStates", "ChangeQuality");
            DropColumn("dbo.AlarmStates", "ChangeActive");
            DropColumn("dbo.AlarmStates", "ChangeAcked");
            DropColumn("dbo.AlarmStates", "Quality");
            DropColumn("dbo.AlarmStates", "ValueType");
            DropColumn("dbo.AlarmStates", "Value");
            DropColumn("dbo.AlarmStates", "AlarmId");
            DropColumn("dbo.Strategies", "AlarmId");
            DropColumn("dbo.AckEvents", "AlarmId");
            DropTable("dbo.Alarms");

            DownViews();
        }

        private void AddNotificationAlarmDetailsViewUp() {
            string sql = @"
            CREATE VIEW vNotificationAlarmDetails AS
            SELECT NotificationEvents.EventTime AS EventTime, Alarms.AlarmName AS AlarmName, Alarms.ConditionName AS Condition, NotificationEvents.[Connection] AS Contact, NotificationEvents.NotifierType AS NotifierType, NotificationEvents.Id AS Id
            FROM Alarms INNER JOIN NotificationEvents ON(Alarms.StrategyId = NotificationEvents.StrategyId)
            WHERE NotificationEvents.[Connection] <> ' ()'
            AND NotificationEvents.EventCategory <> 'Dispatching'";
            this.Sql(sql);
        }

        private void AddNotificationSourceViewUp() {
            string sql = @"
            CREATE VIEW vNotificationSource AS
            SELECT AlarmStates.EventDateTime AS EventTime, AlarmName, Alarms.ConditionName AS ConditionName
            FROM Alarms INNER JOIN AlarmStates ON (Alarms.Id = AlarmStates.AlarmId)
            WHERE[State] = 1";
            this.Sql(sql);
        }
        
        private void AddNotificationAlarmDetailsViewDown() {
            string sql = @"
            CREATE VIEW vNotificationAlarmDetails AS
            SELECT NotificationEvents.EventTime AS EventTime, Strategies.AlarmName AS AlarmName, Strategies.ConditionName AS Condition, NotificationEvents.[Connection] AS Contact, NotificationEvents.NotifierType AS NotifierType, NotificationEvents.Id AS Id
            FROM Strategies INNER JOIN NotificationEvents ON(Strategies.Id = NotificationEvents.StrategyId)
            WHERE NotificationEvents.[Connection] <> ' ()'
            AND NotificationEvents.EventCategory <> 'Dispatching'";
            this.Sql(sql);
        }

        private void AddNotificationSourceViewDown() {
            string sql = @"
            CREATE VIEW vNotificationSource AS
            SELECT AlarmStates.EventDateTime AS EventTime, AlarmName, Strategies.ConditionName AS ConditionName
            FROM Strategies INNER JOIN AlarmStates ON (Strategies.Id = AlarmStates.StrategyId)
            WHERE[State] = 1";
            this.Sql(sql);
        }

        private void UpViews() {
            DropViews();
            AddNotificationAlarmDetailsViewUp();
            AddNotificationSourceViewUp();
        }

        private void DownViews() {
            DropViews();
            AddNotificationAlarmDetailsViewDown();
            AddNotificationSourceViewDown();
        }

        private void DropViews() {
            this.Sql("DROP VIEW vNotificationAlarmDetails");
            this.Sql("DROP VIEW vNotificationSource");
        }
    }
}
