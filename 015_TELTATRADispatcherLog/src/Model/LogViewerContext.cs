using System.Data.Entity;
using Microsoft.Extensions.Configuration;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using Alarm = TELTATRA.Dispatcher.Log.Model.Alarm;

namespace TELTATRA.Dispatcher.Log.Model
{
    public class LogViewerContext : DbContext
    {
        private static readonly IAppSettings AppSettings = new AppSettings(null, null);
        /// <summary>
        /// The model name for this context
        /// </summary>
        public const string LogViewerModelName = nameof(LogViewerContext);

        /// <summary>
        /// Gets or sets the Alarms collection in the database.
        /// </summary>
        public virtual DbSet<Alarm> Alarms { get; set; }

        /// <summary>
        /// Gets or sets the AckEvents collection in the database.
        /// </summary>
        public virtual DbSet<AckEvent> AckEvents { get; set; }

        /// <summary>
        /// Gets or sets the AlarmStates collection in the database.
        /// </summary>
        public virtual DbSet<AlarmState> AlarmStates { get; set; }

        /// <summary>
        /// Gets or sets the LabelDetails collection in the database.
        /// </summary>
        public virtual DbSet<LabelDetail> LabelDetails { get; set; }

        /// <summary>
        /// Gets or sets the Labels collection in the database.
        /// </summary>
        public virtual DbSet<Label> Labels { get; set; }

        /// <summary>
        /// Gets or sets the NotificationEvents collection in the database.
        /// </summary>
        public virtual DbSet<NotificationEvent> NotificationEvents { get; set; }

        /// <summary>
        /// Gets or sets the Strategies collection in the database.
        /// </summary>
        public virtual DbSet<Strategy> Strategies { get; set; }

        /// <summary>
        /// Gets or sets the StrategyEvents collection in the database.
        /// </summary>
        public virtual DbSet<StrategyEvent> StrategyEvents { get; set; }

        /// <summary>
        /// Gets or sets the TacticEvents collection in the database.
        /// </summary>
        public virtual DbSet<TacticEvent> TacticEvents { get; set; }

        /// <summary>
        /// Gets or sets the Tactics collection in the database.
        /// </summary>
        public virtual DbSet<Tactic> Tactics { get; set; }

        /// <summary>
        /// Instantiate a new LogViewerContext without Database initialization.
        /// </summary>
        public LogViewerContext() : base(AppSettings.Configuration.GetConnectionString("LogViewerContext"))
        {
        }

        /// <summary>
        /// A LogViewerContext database connection, with database initializer.
        /// </summary>
        /// <param name="connectionString"></param>
        public LogViewerContext(string connectionString) : base(connectionString)
        {
        }

        /// <summary>
        /// The model builder for this context.
        /// </summary>
        /// <param name="modelBuilder"></param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {

            base.OnModelCreating(modelBuilder);
        }
            
        
    }
}
