/*
 * Finds the DAL factory by its type name: the name a business object carries (DalFactoryType), else
 * the "DalFactoryType" application setting. Each factory type is created once and reused.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using TELTATRA.BusinessCore.DataAccess.Interfaces;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DataAccess
{
    public static class DalFactoryFactory
    {
        public const string DalFactoryTypeKey = "DalFactoryType";

        private static readonly ConcurrentDictionary<string, IDalFactory> Factories = new ConcurrentDictionary<string, IDalFactory>();

        /// <summary>
        /// The module's settings; when set, they name the default DAL factory.
        /// </summary>
        public static IAppSettings AppSettings { get; set; }

        /// <summary>
        /// Returns the DAL factory of the given assembly-qualified type name (or of the default), or null when there is none.
        /// </summary>
        public static IDalFactory GetFactory(string dalFactoryName = null)
        {
            if (string.IsNullOrEmpty(dalFactoryName))
            {
                dalFactoryName = AppSettings?.TryGetValue<string>(DalFactoryTypeKey, null) ?? ConfigurationManager.AppSettings[DalFactoryTypeKey];
            }

            if (string.IsNullOrEmpty(dalFactoryName))
            {
                return null;
            }

            return Factories.GetOrAdd(dalFactoryName, name =>
            {
                var factoryType = Type.GetType(name);
                return factoryType == null ? null : Activator.CreateInstance(factoryType, true) as IDalFactory;
            });
        }
    }
}
