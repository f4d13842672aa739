/*
 * Defines the log database schema as an Entity Framework migration in which Down exactly reverses
 * Up. Up creates nine Guid-keyed tables with Strategies at the centre. Six of them point to it
 * through a required StrategyId, and TacticEvents hangs one level lower, from Tactics. Down
 * removes foreign keys first, then indexes, then tables. The other half of the partial Initial
 * class supplies the migration Id and the Target model read from resources.
 */
namespace TELTATRA.Dispatcher.Log.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Initial : DbMigration {
        /// <summary>
        /// Every relation to Strategies is created with cascade delete. Deleting one Strategies row
        /// therefore also removes its AckEvents, AlarmStates, Labels, NotificationEvents,
        /// StrategyEvents and Tactics, and through Tactics their TacticEvents too.
        /// </summary>
        public override void Up() {
            // StrategyId is non-nullable, so an acknowledgement row can only be inserted when it
            // points at an existing Strategies row.
            CreateTable(
                "dbo.AckEvents",
                c => new {
                        Id = c.Guid(nullable: false),
                        EventDateTime = c.DateTime(nullable: false),
                        Agent = c.String(),
                        User = c.String(),
                        IsLocal = c.Boolean(nullable: false),
                        IsSystem = c.Boolean(nullable: false),
                        Message = c.String(),
                        StrategyId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Strategies", t => t.StrategyId, cascadeDelete: true)
                .Index(t => t.StrategyId);
            
            // The extra indexes on StartTime and IsArchivable let queries filter or sort runs by
            // those columns without scanning the table.
            CreateTable(
                "dbo.Strategies",
                c => new {
                        Id = c.Guid(nullable: false),
                        Name = c.String(),
                        StartTime = c.DateTime(nullable: false),
                        Description = c.String(),
                        RemoteIp = c.String(),
                        RemotePort = c.String(),
                        RemoteAgent = c.String(),
                        ExecuteUser = c.String(),
                        RemoteHost = c.String(),
                        IsArchivable = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.StartTime)
                .Index(t => t.IsArchivable);
            
            // StateType is a plain int column, and nothing here limits which values it may hold.
            CreateTable(
                "dbo.AlarmStates",
                c => new {
                        Id = c.Guid(nullable: false),
                        EventDateTime = c.DateTime(nullable: false),
                        StateType = c.Int(nullable: false),
                        StrategyId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Strategies", t => t.StrategyId, cascadeDelete: true)
                .Index(t => t.EventDateTime)
                .Index(t => t.StrategyId);
            
            // LabelDetail_Id is the only nullable foreign key, so a label may exist without a
            // detail row. Because that key has no cascade, the database rejects deleting a
            // LabelDetails row while any label still references it. LabelId is indexed but is not
            // a foreign key to any table.
            CreateTable(
                "dbo.Labels",
                c => new {
                        Id = c.Guid(nullable: false),
                        StrategyId = c.Guid(nullable: false),
                        LabelId = c.Guid(nullable: false),
                        LabelDetail_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.LabelDetails", t => t.LabelDetail_Id)
                .ForeignKey("dbo.Strategies", t => t.StrategyId, cascadeDelete: true)
                .Index(t => t.StrategyId)
                .Index(t => t.LabelId)
                .Index(t => t.LabelDetail_Id);
            
            // LabelDetails references no other table, so its rows outlive the Strategies rows
            // whose labels use them.
            CreateTable(
                "dbo.LabelDetails",
                c => new {
                        Id = c.Guid(nullable: false),
                        Order = c.Int(nullable: false),
                        GroupOrder = c.Int(nullable: false),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Only StrategyId is a foreign key here. TacticId is required and indexed, and
            // AdditionalStrategyId is optional, but no constraint checks either value against
            // Tactics or Strategies.
            CreateTable(
                "dbo.NotificationEvents",
                c => new {
                        Id = c.Guid(nullable: false),
                        Name = c.String(),
                        EventTime = c.DateTime(nullable: false),
                        GeneratedBy = c.String(),
                        Remarks = c.String(),
                        Silent = c.Boolean(nullable: false),
                        IsEscapedConsole = c.Boolean(nullable: false),
                        NotifyMessage = c.String(),
                        StrategyId = c.Guid(nullable: false),
                        AdditionalStrategyId = c.Guid(),
                        Priority = c.String(),
                        TacticId = c.Guid(nullable: false),
                        State = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Strategies", t => t.StrategyId, cascadeDelete: true)
                .Index(t => t.EventTime)
                .Index(t => t.StrategyId)
                .Index(t => t.TacticId);
            
            // Action has a maxLength of 400 because SQL Server cannot use an nvarchar(max) column
            // as an index key, and Action is indexed below. Data stays unlimited and unindexed.
            CreateTable(
                "dbo.StrategyEvents",
                c => new {
                        Id = c.Guid(nullable: false),
                        EventTime = c.DateTime(nullable: false),
                        Data = c.String(),
                        Action = c.String(maxLength: 400),
                        StrategyId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Strategies", t => t.StrategyId, cascadeDelete: true)
                .Index(t => t.EventTime)
                .Index(t => t.Action)
                .Index(t => t.StrategyId);
            
            // Tactics is deleted by cascade from Strategies and is itself the parent that
            // TacticEvents cascades from.
            CreateTable(
                "dbo.Tactics",
                c => new {
                        Id = c.Guid(nullable: false),
                        Name = c.String(),
                        StrategyId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Strategies", t => t.StrategyId, cascadeDelete: true)
                .Index(t => t.StrategyId);
            
            // IsEnd and IsSucceeded are required, so every insert must supply both. ToolId is free
            // text, not a foreign key.
            CreateTable(
                "dbo.TacticEvents",
                c => new {
                        Id = c.Guid(nullable: false),
                        EventTime = c.DateTime(nullable: false),
                        IsEnd = c.Boolean(nullable: false),
                        IsSucceeded = c.Boolean(nullable: false),
                        ToolId = c.String(),
                        TacticId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Tactics", t => t.TacticId, cascadeDelete: true)
                .Index(t => t.TacticId);
            
        }
        
        /// <summary>
        /// Foreign keys are dropped before any table, so no table is still referenced when the
        /// drops run.
        /// </summary>
        public override void Down() {
            DropForeignKey("dbo.TacticEvents", "TacticId", "dbo.Tactics");
            DropForeignKey("dbo.Tactics", "StrategyId", "dbo.Strategies");
            DropForeignKey("dbo.StrategyEvents", "StrategyId", "dbo.Strategies");
            DropForeignKey("dbo.NotificationEvents", "StrategyId", "dbo.Strategies");
            DropForeignKey("dbo.Labels", "StrategyId", "dbo.Strategies");
            DropForeignKey("dbo.Labels", "LabelDetail_Id", "dbo.LabelDetails");
            DropForeignKey("dbo.AlarmStates", "StrategyId", "dbo.Strategies");
            DropForeignKey("dbo.AckEvents", "StrategyId", "dbo.Strategies");
            // Each index is dropped by the same column list it was created on, so the generated
            // names match the ones Up produced.
            DropIndex("dbo.TacticEvents", new[] { "TacticId" });
            DropIndex("dbo.Tactics", new[] { "StrategyId" });
            DropIndex("dbo.StrategyEvents", new[] { "StrategyId" });
            DropIndex("dbo.StrategyEvents", new[] { "Action" });
            DropIndex("dbo.StrategyEvents", new[] { "EventTime" });
            DropIndex("dbo.NotificationEvents", new[] { "TacticId" });
            DropIndex("dbo.NotificationEvents", new[] { "StrategyId" });
            DropIndex("dbo.NotificationEvents", new[] { "EventTime" });
            DropIndex("dbo.Labels", new[] { "LabelDetail_Id" });
            DropIndex("dbo.Labels", new[] { "LabelId" });
            DropIndex("dbo.Labels", new[] { "StrategyId" });
            DropIndex("dbo.AlarmStates", new[] { "StrategyId" });
            DropIndex("dbo.AlarmStates", new[] { "EventDateTime" });
            DropIndex("dbo.Strategies", new[] { "IsArchivable" });
            DropIndex("dbo.Strategies", new[] { "StartTime" });
            DropIndex("dbo.AckEvents", new[] { "StrategyId" });
            // TacticEvents goes before Tactics, and both go before Strategies, matching the
            // dependency order.
            DropTable("dbo.TacticEvents");
            DropTable("dbo.Tactics");
            DropTable("dbo.StrategyEvents");
            DropTable("dbo.NotificationEvents");
            DropTable("dbo.LabelDetails");
            DropTable("dbo.Labels");
            DropTable("dbo.AlarmStates");
            // Strategies is dropped before AckEvents, which still had a key to it. This only
            // succeeds because that foreign key was already removed above.
            DropTable("dbo.Strategies");
            DropTable("dbo.AckEvents");
        }
    }
}
