/*
 * Generic data access over an Entity Framework context type, where each public call creates its
 * own short-lived context and disposes it before returning. Inserts, updates and deletes change
 * the tracked entities and then save through CommitChanges when autoCommit is true. Searches turn
 * a list of search criteria into a parameterized WHERE clause and append it to a SELECT over the
 * entity's table. That table name comes from the model's entity set, found by type name and cached
 * per entity type.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Text;
using Csla.Core;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.SearchCriteria;

namespace TELTATRA.DataCore.EF
{
    public static class DataLayer<TContext> where TContext : DbContext, new()
    {
        private const string SELECT_QUERY = "SELECT * FROM {0}{1}{2}";

        /// <summary>
        /// Cache of entity set names keyed by entity type. Because the class is generic, each
        /// TContext gets its own dictionary. An empty name is cached as well when no set matches.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, string> EntityNames
            = new ConcurrentDictionary<Type, string>();
        /// <summary>
        /// Inserts a new enitity into the context for committing
        /// </summary>
        /// <typeparam name="TDto"></typeparam>
        /// <param name="autoCommit">if false, it is up to the caller to insure SaveChanges is called.</param>
        /// <param name="newEntities"></param>
        public static async ValueTask Insert<TDto>(IEnumerable<TDto> newEntities, bool autoCommit = true)
            where TDto : class
        {
            // Each entity is added to the set and so becomes Added. The rows are written only when
            // CommitChanges runs.
            using (var context = new TContext())
            {
                var dbSet = context.Set<TDto>();
                foreach (var dto in newEntities)
                {
                    dbSet.Add(dto);
                }
                if (autoCommit)
                    await CommitChanges(context);
            }
        }
        public static async ValueTask Insert<TDto>(TDto newEntity, bool autoCommit = true)
            where TDto : class
        {
            await Insert(new TDto[] { newEntity }, autoCommit);
        }

        /// <summary>
        /// Fetches the entities from a dynamically created SQL query based upon 
        /// the <param name="criteria"></param> provided.
        /// </summary>
        /// <typeparam name="TDto"></typeparam>
        /// <param name="criteria"></param>
        public static async ValueTask<IEnumerable<TDto>> Search<TDto>
            (IEnumerable<SearchCriterion> criteria)
            where TDto : Win911EntityBase
        {
            // The WHERE text and its parameters are built before any context exists. When there
            // are no parameter values, the WHERE text is dropped and every row of the table is
            // returned.
            var query = CreateSearchQuery(criteria,out SqlParameter[] parameters);
            using (TContext context = new TContext())
            {
                var selectQuery = GetSelectQuery<TDto>(context);
                try
                {
                    var list = parameters is not null && parameters.Any()
                        ? await context.Database.SqlQuery<TDto>(selectQuery + query, parameters.ToArray()).ToListAsync()
                        : await context.Database.SqlQuery<TDto>(selectQuery).ToListAsync();
                    return list;

                }
                catch (Exception ex)
                {
                    // Any failure, including SQL errors, is rethrown as an ArgumentException whose
                    // message carries the full query text, with the original exception kept as the
                    // inner one.
                    throw new ArgumentException($"Error Executing Query: {selectQuery}{query}", ex);
                }
            }

        }

        public static async ValueTask<TDto> Fetch<TDto>
            (IEnumerable<SearchCriterion> criteria, bool isUnique=false)
            where TDto : Win911EntityBase
        {
            var results = await Search<TDto>(criteria);
            // With isUnique, SingleOrDefault throws if the search returns more than one row.
            // Otherwise the first row in the database's order is taken.
            return isUnique?results.SingleOrDefault():results.FirstOrDefault();
        }

        public static async ValueTask<TDto> FetchById<TDto>(object id, string idPropertyName="Id")
            where TDto : Win911EntityBase
        {
                
                using TContext context = new TContext();
                // FindAsync looks up the entity by the model's primary key, so the id must match
                // that key's type. It returns null when no row matches.
                return await context.Set<TDto>().FindAsync(id);
        }

        public static async ValueTask<IEnumerable<TDto>> FetchPage<TDto>(int offset, int count) where TDto : Win911EntityBase
        {
            using (var context = new TContext())
            {
                try
                {
                    // The offset is a page index, not a row count. For example, offset 2 with
                    // count 10 skips 20 rows and returns rows 21 to 30. Ordering by CreatedDate
                    // keeps the pages stable from one call to the next.
                    var list = await context.Set<TDto>()
                        .OrderBy(o => o.CreatedDate)
                        .Skip(offset * count)
                        .Take(count)
                        .ToListAsync();
                    return list;
                }
                catch (Exception ex)
                {
                    // The exception is logged and then rethrown unchanged, so the caller still
                    // sees the original error.
                    Logger.LogException(ex, 0, 902);
                    throw;
                }

            }

        }

        public static async ValueTask<IEnumerable<TDto>> FetchPage<TDto>(Guid parentId, int offset, int count) where TDto : Win911ChildEntityBase
        {
            using (var context = new TContext())
            {
                try
                {
                    // Same paging as the overload above, limited to the children whose ParentId
                    // matches.
                    var list = await context.Set<TDto>()
                        .Where(o => o.ParentId==parentId)
                        .OrderBy(o => o.CreatedDate)
                        .Skip(offset * count)
                        .Take(count)
                        .ToListAsync();
                    return list;
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, 0, 902);
                    throw;
                }

            }

        }

        public static async ValueTask Update<TDto>(IEnumerable<TDto> updatedEntities, bool autoCommit = true)
            where TDto : Win911EntityBase
        {
            using (var context = new TContext())
            {
                var entityName = GetSetName<TDto>(context);
                var objContext = ((IObjectContextAdapter)context).ObjectContext;
                foreach (var newEntity in updatedEntities)
                {
                    // The key is built from the key values of the incoming object.
                    // TryGetObjectByKey loads the stored row into this fresh context. An entity
                    // with no matching row is skipped without any error.
                    var key = objContext.CreateEntityKey(entityName, newEntity);
                    if (objContext.TryGetObjectByKey(key, out object oldEntity))
                    {
                        // ApplyCurrentValues copies the incoming scalar values onto the loaded
                        // entity, so only the properties that differ are marked modified and
                        // saved.
                        objContext.ApplyCurrentValues(entityName, newEntity);
                    }
                }
                if (autoCommit)
                    await CommitChanges(context);
            }
        }

        public static async ValueTask Update<TDto>(TDto updatedEntity, bool autoCommit = true)
            where TDto : Win911EntityBase
        {
            await Update(new TDto[] { updatedEntity }, autoCommit);
        }


        public static async ValueTask Delete<TDto>(IEnumerable<Guid> condemnedEntityIds, bool autoCommit = true)
            where TDto : Win911EntityBase
        {
            using (var context = new TContext())
            {
                var setName = GetSetName<TDto>(context);
                var objContext = (context as IObjectContextAdapter)?.ObjectContext;
                // EntityKey needs the entity set name qualified by the container, as in
                // Container.SetName. The key property is assumed to be named Id.
                var containerName = objContext.DefaultContainerName + "." + setName;
                objContext.CreateObjectSet<TDto>(setName);
                foreach (var condemnedId in condemnedEntityIds)
                {
                    try
                    {
                        var key = new EntityKey(containerName, "Id", condemnedId);
                        // GetObjectByKey loads the row or throws if it does not exist. That
                        // exception is caught below, so a missing id is logged and the remaining
                        // ids are still deleted.
                        var condemnedEntity = objContext.GetObjectByKey(key);
                        objContext.DeleteObject(condemnedEntity);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex, 0, 902);
                    }
                }
                if (autoCommit)
                    await CommitChanges(context);
            }
        }

        public static async ValueTask Delete<TDto>
            (IEnumerable<SearchCriterion> criteria, bool autoCommit = true)
            where TDto : Win911EntityBase
        {
            var prop = typeof(TDto).GetProperty("Id");
            // Each match's Id is read by reflection and unboxed to Guid, so a TDto whose Id is not
            // a Guid fails at this cast. The sequence is lazy and is enumerated inside the
            // id-based Delete.
            var results = (await Search<TDto>(criteria))
                .Select(dto => prop.GetValue(dto, null))
                .Cast<Guid>();
            await Delete<TDto>(results, autoCommit);
        }

        public static async ValueTask Delete<TDto>(Guid condemnedEntity, bool autoCommit = true)
            where TDto : Win911EntityBase
        {
            Logger.LogTrace(0, 902);
            await Delete<TDto>(new Guid[] { condemnedEntity }, autoCommit);
        }

        public static async ValueTask<int> RecordCount<TDto>() where TDto : Win911EntityBase
        {
            using (var context = new TContext())
            {
                return await RecordCount<TDto>(context);
            }
        }

        private static async ValueTask<int> RecordCount<TDto>(TContext context) where TDto : Win911EntityBase
        {
            return await context.Set<TDto>().CountAsync();
        }

        /// <summary>
        /// Creates a search query in the form of:
        /// WHERE (Id = @Id0) AND (StartDate = @StartDate0 OR StartDate = @StartDate1) ...
        /// </summary>
        /// <param name="criteria"></param>
        /// <param name="parameters">referenced parameters to be sent with message</param>
        /// <returns></returns>
        private static string CreateSearchQuery
            (IEnumerable<SearchCriterion> criteria, out SqlParameter[] parameters)
        {
            var criteriaList = criteria as IList<SearchCriterion> ?? criteria.ToList();

            // Counts the values of all criteria together, since each value becomes one SQL
            // parameter. The array is sized to that total.
            var paramCount = criteriaList.SelectMany(c => (MobileList<object>)c.Value).Count();
            parameters = new SqlParameter[paramCount];

            //A query for a single value must use the single where clause
            //instead of the first value of the list of WHERE criteria.
            if (paramCount == 1)
            {
                // When exactly one value exists across all criteria, a plain single-comparison
                // WHERE is produced instead of grouped clauses.
                return CreateSearchQueryForOneParameter(criteriaList, parameters);
            }

            var clauses = new List<string>();
            var paramPosition = 0;
            // Criteria with empty value lists are skipped, so they add neither a clause nor a
            // parameter.
            foreach (var criterion in criteriaList.Where(c => ((MobileList<object>)c.Value).Any()))
            {
                var list = new List<string>();
                for (var i = 0; i < ((IList)criterion.Value).Count; i++)
                {
                    // Parameter names are the property name plus the value's index within its
                    // criterion. For example, StartDate values [a, b] become @StartDate0 and
                    // @StartDate1.
                    var name = $"{ criterion.PropertyInfo.Name }{i}";
                    var param = new SqlParameter(name, ((IList)criterion.Value)[i]);
                    // paramPosition runs across all criteria, so parameters fill the array in the
                    // same order the clauses list them.
                    parameters[paramPosition] = param;
                    paramPosition++;
                    list.Add($"{criterion.PropertyInfo.Name} {criterion.Operator} @{name}");
                }
                // The values of one criterion are OR-ed inside parentheses. For example,
                // (StartDate = @StartDate0 OR StartDate = @StartDate1).
                clauses.Add($"({ string.Join (" OR ", list) })");
            }

            var where = FormatWhere(clauses);
            return $" WHERE {where}";
        }

        private static string CreateSearchQueryForOneParameter(IEnumerable<SearchCriterion> criteria, SqlParameter[] parameters)
        {
            // Picks the first criterion that has any value. With paramCount equal to 1, that is
            // the one criterion holding the single value.
            var criterion = criteria.FirstOrDefault(c => ((IList)c.Value).Count > 0);
            if (criterion == null)
                return string.Empty;

            var parameterName = criterion.PropertyName + "0";
            parameters[0] = new SqlParameter(parameterName, ((IList)criterion.Value)[0]);
            return $" WHERE {criterion.PropertyName} {criterion.Operator} @{parameterName}";

        }

        private static string FormatWhere(IList<string> clauses)
        {
            // A single clause is returned as is. With no clauses, FirstOrDefault gives null.
            if (clauses.Count <= 1)
                return clauses.FirstOrDefault();

            var builder = new StringBuilder();
            builder.Append('(');
            // The clauses are joined with AND, and each gets another pair of parentheses. Id =
            // @Id0 and StartDate = @StartDate0 give ((Id = @Id0)) AND ((StartDate = @StartDate0)).
            builder.Append(string.Join(") AND (", clauses));
            builder.Append(')');
            return builder.ToString();
        }

        /// <summary>
        /// Resolves the entity set name for an entity
        /// </summary>
        /// <typeparam name="TDto"></typeparam>
        public static string EntitySetName<TDto>(TContext context)
            where TDto : Win911EntityBase
        {
            // We must find the container name
            var objContext = ((IObjectContextAdapter)context).ObjectContext;
            // Searches the conceptual model's default container for a set whose element type has
            // the same simple name as TDto. The namespace is ignored and the first match wins.
            var entitySetBase = objContext.MetadataWorkspace.GetEntityContainer(
                objContext.DefaultContainerName, DataSpace.CSpace)
                .BaseEntitySets.FirstOrDefault(o =>
                    o.ElementType.Name == typeof(TDto).Name);

            if (entitySetBase != null)
                return entitySetBase.Name;

            return string.Empty;
        }

        public static async ValueTask CommitChanges(TContext context)
        {
            try
            {
                // DetectChangesBeforeSave picks up property edits made outside EF tracking.
                // AcceptAllChangesAfterSave resets the entity states once the save succeeds.
                if (context is not null)
                    await ((IObjectContextAdapter)context).ObjectContext.SaveChangesAsync(SaveOptions.DetectChangesBeforeSave | SaveOptions.AcceptAllChangesAfterSave);
            }
            catch (Exception ex)
            {
                Logger.LogException(new ArgumentException("EF DataLayer failed to save changes. ", ex), 0, 902);
                // The detailed error is only in the logged exception. The rethrown
                // ArgumentException carries a generic message and no inner exception.
                throw new ArgumentException("An error was encountered while saving. Check the AppServer's event log for detailed information.");
            }
        }

        private static string GetSelectQuery<TDto>
            (TContext context)
            where TDto : Win911EntityBase
        {
            var selectSetName = GetSetName<TDto>(context);
            var dbName = $"[{context.Database.Connection.Database}]";
            // With a database named Sales and a set named Orders, this yields SELECT * FROM
            // [Sales].dbo.Orders. Only the database name is bracketed.
            var selectQuery = string.Format(SELECT_QUERY, dbName, ".dbo.", selectSetName);
            return selectQuery;
        }

        static string GetSetName<TDto>
            (TContext context)
            where TDto : Win911EntityBase
        {
            // Model metadata is read only on the first call for a type. Later calls use the cached
            // name, even when they come from a different context instance.
            if (EntityNames.TryGetValue(typeof(TDto), out string result))
            {
                return result;
            }
            result = EntitySetName<TDto>(context);
            // If two threads look up the same type at once, both compute the same name and the
            // later write simply replaces the earlier one.
            EntityNames.AddOrUpdate(typeof(TDto), result, (type1, s) => result);
            return result;
        }
    }
}
