/*
 * Builds LogViewerContext's Entity Framework 6 model without a database, from the entity types of
 * its DbSet properties, and writes it out as EDMX. The storage section of that EDMX is then
 * searched for each table and column that the log queries and views read, so a mapping change that
 * drops one fails here.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using TELTATRA.Dispatcher.Log.Model;
using Xunit;

namespace TELTATRA.Dispatcher.Log.Tests
{
    public class LogModelTests
    {
        [Fact]
        public void The_model_builds_without_a_database_and_maps_what_011_and_the_views_read()
        {
            // The entity types LogViewerContext exposes as DbSets, built as EF builds the context's model.
            var builder = new DbModelBuilder();
            foreach (var set in typeof(LogViewerContext).GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>)))
                builder.RegisterEntityType(set.PropertyType.GetGenericArguments()[0]);
            // The provider name and manifest token let the model be built with no connection.
            var model = builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008"));

            var edmx = new StringWriter();
            using (var writer = XmlWriter.Create(edmx))
                EdmxWriter.WriteEdmx(model, writer);
            // Only the storage model holds table and column names.
            var storage = XDocument.Parse(edmx.ToString()).Descendants().First(e => e.Name.LocalName == "StorageModels");
            string[] Columns(string table)
            {
                // Finds the entity set mapped to the table, takes the type name after its last
                // dot, and lists that entity type's property names as the columns.
                var type = storage.Descendants().Single(e => e.Name.LocalName == "EntitySet" && (string)e.Attribute("Table") == table).Attribute("EntityType").Value.Split('.').Last();
                return storage.Descendants().Single(e => e.Name.LocalName == "EntityType" && (string)e.Attribute("Name") == type)
                    .Elements().Where(e => e.Name.LocalName == "Property").Select(e => (string)e.Attribute("Name")).ToArray();
            }

            // Tables and columns read by 011's LINQ and SQL and by the views of the AlarmExtensions migration.
            var read = new Dictionary<string, string[]>
            {
                ["Alarms"] = new[] { "Id", "StrategyId", "SubSystem", "SourceType", "SourceName", "AlarmName", "ConditionName", "AlarmLifetimeId" },
                ["Strategies"] = new[] { "Id", "AlarmId", "StartTime" },
                ["AlarmStates"] = new[] { "StrategyId", "AlarmId", "EventDateTime", "State" },
                ["NotificationEvents"] = new[] { "Id", "EventTime", "StrategyId", "Connection", "NotifierType", "EventCategory", "Warning", "Error" },
            };
            foreach (var table in read)
                Assert.Empty(table.Value.Except(Columns(table.Key)));
        }
    }
}
