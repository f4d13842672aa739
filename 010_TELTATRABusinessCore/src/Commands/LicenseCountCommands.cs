/*
 * Counts the licence checks compare with their limits, read through the data access layer that
 * the licence's DalFactoryType names: the number of stored objects of a collection, and the
 * modules that are registered.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Csla;
using TELTATRA.BusinessCore.BusinessObjects;
using TELTATRA.BusinessCore.DataAccess;
using TELTATRA.BusinessCore.DataAccess.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;

namespace TELTATRA.BusinessCore.Commands
{
    [Serializable]
    public class GetBusinessObjectTotalCountCommand : Win911CommandAsync<GetBusinessObjectTotalCountCommand>
    {
        /// <summary>
        /// Setters are private, so these inputs can only be set inside the setup lambda passed to
        /// ExecuteAsync.
        /// </summary>
        public string CollectionName { get; private set; }
        public string DalFactoryType { get; private set; }
        public bool VerifySourceInfo { get; private set; }
        public string SystemName { get; private set; }

        /// <summary>
        /// The number of stored objects; -1 when the collection's DAL could not be found.
        /// </summary>
        public long TotalRecordCount { get; private set; } = -1;

        public static Task<GenericResult<GetBusinessObjectTotalCountCommand>> ExecuteAsync(string collectionName, string dalFactoryType, bool verifySourceInfo, string systemName) =>
            ExecuteAsync(command =>
            {
                command.CollectionName = collectionName;
                command.DalFactoryType = dalFactoryType;
                command.VerifySourceInfo = verifySourceInfo;
                command.SystemName = systemName;
            });

        protected override async Task PerformExecuteAsync()
        {
            var factory = DalFactoryFactory.GetFactory(DalFactoryType);
            // A missing factory or DAL is not an error here: the command succeeds and
            // TotalRecordCount keeps -1.
            if (factory == null || !factory.TryGetListDalByName(CollectionName, out var dal))
            {
                return;
            }

            // Empty criteria ask the DAL for all stored objects of the collection.
            TotalRecordCount = Count(await dal.Search(new SearchCriteria<object>()));
        }

        /// <summary>
        /// A null result counts 0, a reader counts its remaining rows by reading to the end without
        /// disposing it, a collection uses Count, other sequences are enumerated, and any single
        /// object counts as 1; a list of three items gives 3.
        /// </summary>
        internal static long Count(object data)
        {
            switch (data)
            {
                case null:
                    return 0;
                case IDataReader reader:
                {
                    long count = 0;
                    while (reader.Read()) count++;
                    return count;
                }

                case ICollection collection:
                    return collection.Count;
                case IEnumerable items:
                    return items.Cast<object>().LongCount();
                default:
                    return 1;
            }
        }
    }

    [Serializable]
    public class GetModulesInformationCommand : Win911CommandAsync<GetModulesInformationCommand>
    {
        /// <summary>
        /// Unlike the count command, a missing DAL makes this one throw, which ExecuteAsync reports
        /// as a failed result.
        /// </summary>
        public string DalFactoryType { get; private set; }

        public List<ModuleInformation> Modules { get; private set; } = new List<ModuleInformation>();

        public static Task<GenericResult<GetModulesInformationCommand>> ExecuteAsync(string dalFactoryType) =>
            ExecuteAsync(command => command.DalFactoryType = dalFactoryType);

        protected override async Task PerformExecuteAsync()
        {
            var factory = DalFactoryFactory.GetFactory(DalFactoryType);
            // The DAL is looked up under the name "ModuleInformationCollection".
            if (factory == null || !factory.TryGetListDalByName(nameof(ModuleInformation) + "Collection", out var dal))
            {
                throw new ArgumentException("No data access layer for the module information");
            }

            // A result of any other type leaves Modules as the empty list.
            if (await dal.Search(new SearchCriteria<ModuleInformation>()) is IEnumerable<ModuleInformation> modules)
            {
                Modules = modules.ToList();
            }
        }
    }
}
