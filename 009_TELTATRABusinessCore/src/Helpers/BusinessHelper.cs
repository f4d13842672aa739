/*
 * Static helpers that route business objects to and from the data access layer and move values
 * between objects by reflection. The fetch, search, paging, insert, update and delete methods each
 * resolve an IDalFactory by an optional name, ask it for the DAL matching the generic types and
 * forward the call. The read methods log failures before rethrowing them; the write methods let
 * exceptions propagate unlogged. TryLoadFromDataReader fills a business object from reader columns
 * named like its properties, converting each value through TrySetProperty. CreateDTO copies
 * same-named members from a business object into a new DTO, and the rest discover a type's static
 * IPropertyInfo registrations or spot child business-object properties.
 */
using TELTATRA.BusinessCore.Extensions;

using Resources = TELTATRA.StringResourceCore.Resources.StringResources;

namespace TELTATRA.BusinessCore.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Mail;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;

    using SearchCriteria;

    using BusinessCore.Business;
    using BusinessCore.DataAccess;
    using BusinessCore.DataAccess.Interfaces;
    using BusinessCore.Interfaces;
    using BusinessCore.MessageData;

    using Csla;
    using Csla.Core;
    using Csla.Data;

    public static class BusinessHelper
    {
        /// <summary>
        ///     Cache flags for consistency and better maintainability about the correct way of retrieving Fields and Properties
        ///     from target objects
        /// </summary>
        public static readonly BindingFlags Flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        /// <summary>
        ///     Cache flags for consistency and better maintainability about the correct way of retrieving all Public Properties
        ///     from target objects
        /// </summary>
        public static readonly BindingFlags AllPublicPropertiesFlags = BindingFlags.Public | BindingFlags.Instance;

        /// <summary>
        ///     Cache flags for consistency and better maintainability about the correct way of retrieving all static, public
        ///     Fields from target objects
        /// </summary>
        public static readonly BindingFlags PublicStaticFieldFlags =
            BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        #region Method Definitions

        /// <summary>
        /// Collects the IPropertyInfo instances a type exposes through public static fields and
        /// properties, reading each value with GetValue(null) because the members are static; by
        /// default members inherited from base types are included.
        /// </summary>
        public static IEnumerable<IPropertyInfo> GetBusinessIPropertyInfos(Type obj, bool flattenHierarchy = true)
        {
            BindingFlags flags = PublicStaticFieldFlags;

            if (!flattenHierarchy)
            {
                // PublicStaticFieldFlags always contains FlattenHierarchy, so this XOR clears that
                // bit and restricts the search to members declared on obj itself.
                flags ^= BindingFlags.FlattenHierarchy;
            }

            // A member qualifies when its declared type implements an interface named exactly
            // IPropertyInfo (the lookup is case-sensitive); the field and property passes use the
            // same test.
            List<IPropertyInfo> fieldPropertyInfos = obj.GetFields(flags)
                .Where(field => field.FieldType.GetInterface("IPropertyInfo", false) != null)
                .Select(p => (IPropertyInfo)p.GetValue(null)).ToList();

            List<IPropertyInfo> publicPropertyInfos = obj.GetProperties(flags)
                .Where(property => property.PropertyType.GetInterface("IPropertyInfo", false) != null)
                .Select(p => (IPropertyInfo)p.GetValue(null)).ToList();

            // Merges fields into the property list by Name, so a static property wins over a
            // static field that registers the same name; for example a property and a field both
            // named "Status" yield one entry, taken from the property.
            foreach (IPropertyInfo info in fieldPropertyInfos)
            {
                if (!publicPropertyInfos.Exists(x => x.Name == info.Name))
                {
                    publicPropertyInfos.Add(info);
                }
            }

            return publicPropertyInfos;
        }

        public static IEnumerable<PropertyInfo> GetBusinessPropertyInfos(Type obj, bool flattenHierarchy = true)
        {
            // Maps each registration to the instance property of the same name; Type.GetProperty
            // returns null when no such property exists, so the sequence can contain null entries,
            // and this lookup runs lazily on enumeration.
            return GetBusinessIPropertyInfos(obj, flattenHierarchy).Select(o => obj.GetProperty(o.Name));
        }

        /// <summary>
        /// True only when the property's type implements IBusinessObject, which is the same test
        /// TryLoadFromDataReader uses to skip child objects; null yields false.
        /// </summary>
        public static bool IsBusinessObject(PropertyInfo info)
        {
            if (null == info)
            {
                return false;
            }

            List<Type> interfaces = new List<Type>(info.PropertyType.GetInterfaces());

            return interfaces.Contains(typeof(IBusinessObject));
        }

        /// <summary>
        ///     Determines if the given object instance can be considered a valid Teltatra Business Object
        /// </summary>
        /// <param name="obj">The object to check</param>
        public static void ValidateBusinessObject(IWin911BusinessObject obj)
        {
            if (null == obj)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // Returns normally only for a non-null object whose IsValid is true; callers rely on
            // the exception to stop further work.
            if (!obj.IsValid)
            {
                throw new ArgumentException("The provided Business Object instance of " + obj.GetType().Name +
                    " is marked as invalid.");
            }
        }

        /// <summary>
        /// Returns the DAL result as an untyped object, so callers must cast it to the expected
        /// type.
        /// </summary>
        public static async ValueTask<object> Fetch<T>(SearchCriteriaBase criteria, string dalFactoryName = null)
            where T : class, IWin911BusinessObject
        {
            try
            {
                IDalFactory factory = DalFactoryFactory.GetFactory(dalFactoryName);

                IFetchDal dal = factory.CreateDal<T, IFetchDal>();

                // This exception is raised inside the try, so it is logged by the catch below
                // before being rethrown to the caller.
                if (dal == null)
                {
                    throw new ArgumentException("Could not create instance of IFetchDal for object " +
                        typeof(T).Name + "!");
                }

                object obj = await dal.Fetch(criteria);

                return obj;
            }
            catch (Exception ex)
            {
                ex.LogException(0, (int)WIN911Exception.GeneralLogException);
                // A bare throw rethrows the original exception with its stack trace intact after
                // logging.
                throw;
            }

            return null;
        }

        /// <summary>
        /// Runs a criteria search through the list DAL for the collection/item type pair; failures,
        /// including a missing factory or DAL, are logged together with the criteria before being
        /// rethrown.
        /// </summary>
        public static async ValueTask<object> Search<TCollection, TObject>(SearchCriteriaBase criteria,
            string dalFactoryName = null) where TCollection : class, IWin911BusinessObjectCollection
            where TObject : class, IWin911BusinessObject
        {
            try
            {
                IDalFactory factory = GetDalFactory(dalFactoryName);

                IListDal<TCollection, TObject> dal = factory.GetListDal<TCollection, TObject>();

                if (dal == null)
                {
                    throw new ArgumentException("Could not create instance of ListDal for object " + typeof(TObject).Name +
                        "!");
                }

                object returnValue = await dal.Search(criteria);

                return returnValue;
            }
            catch (Exception ex)
            {
                // Builds a readable dump of the criteria for the log: one line per criterion with
                // its property name, then one tab-indented line per value, where a null value
                // prints the label with nothing after it.
                StringBuilder builder = new StringBuilder();

                foreach (SearchCriterion searchCriterion in criteria.Criteria)
                {
                    builder.AppendLine("Criterion Type: " + searchCriterion.PropertyInfo.Name);

                    foreach (object value in searchCriterion.Value)
                    {
                        builder.AppendLine("\t" + Resources.Label_Value + (value?.ToString()));
                    }
                }

                // The ArgumentException only carries the criteria text and wraps the real error as
                // inner exception for logging; the original exception, not this wrapper, is what
                // reaches the caller.
                new ArgumentException(builder.ToString(), ex).LogException(0, (int)WIN911Exception.GeneralLogException);
                throw;
            }

            return null;
        }

        /// <summary>
        /// Chosen by overload resolution when the criteria's static type is PagedCriteria; it uses
        /// the top-level list DAL.
        /// </summary>
        public static async ValueTask<object> FetchPage<TCollection, TObject>(PagedCriteria criteria,
            string dalFactoryName = null) where TCollection : class, IWin911BusinessObjectCollection
            where TObject : class, IWin911BusinessObject
        {
            try
            {
                IDalFactory factory = GetDalFactory(dalFactoryName);

                IListDal<TCollection, TObject> dal = factory.GetListDal<TCollection, TObject>();

                if (dal == null)
                {
                    throw new ArgumentException("Could not create instance of ListDal for object " + typeof(TObject).Name +
                        "!");
                }

                object returnValue = await dal.Fetch(criteria);

                return returnValue;
            }
            catch (Exception ex)
            {
                ex.LogException(0, (int)WIN911Exception.GeneralLogException);
                throw;
            }
        }

        /// <summary>
        /// The ChildPagedCriteria overload uses the child list DAL instead, otherwise following the
        /// same resolve, check, fetch, log-and-rethrow sequence.
        /// </summary>
        public static async ValueTask<object> FetchPage<TCollection, TObject>(ChildPagedCriteria criteria,
            string dalFactoryName = null) where TCollection : class, IWin911BusinessObjectCollection
            where TObject : class, IWin911BusinessObject
        {
            try
            {
                IDalFactory factory = GetDalFactory(dalFactoryName);

                IChildListDal<TCollection, TObject> dal = factory.GetChildListDal<TCollection, TObject>();

                if (dal == null)
                {
                    throw new ArgumentException("Could not create instance of ListDal for object " + typeof(TObject).Name +
                        "!");
                }

                object returnValue = await dal.Fetch(criteria);

                return returnValue;
            }
            catch (Exception ex)
            {
                ex.LogException(0, (int)WIN911Exception.GeneralLogException);
                throw;
            }
        }

        /// <summary>
        /// Copies reader columns into same-named writable properties of targetObject and returns
        /// true only when every candidate property was set; each property not set is reported in
        /// skippedProperties with the value that could not be applied, or null.
        /// </summary>
        public static bool TryLoadFromDataReader<T>(T targetObject, SafeDataReader reader,
            out Dictionary<PropertyInfo, object> skippedProperties) where T : Win911BusinessBase<T>
        {
            // The out dictionary is created first so callers always get a non-null instance, empty
            // when the reader is null.
            skippedProperties = new Dictionary<PropertyInfo, object>();

            if (null != reader)
            {
                // Candidate properties come from the GetFilteredProperties extension relative to
                // BusinessBase<T>, using all public instance properties including inherited ones.
                IEnumerable<PropertyInfo> properties = typeof(T).GetFilteredProperties(typeof(BusinessBase<T>),
                    AllPublicPropertiesFlags);

                foreach (PropertyInfo property in properties)
                {
                    // Read-only properties are ignored entirely and never appear in
                    // skippedProperties.
                    if (property.CanWrite)
                    {
                        List<Type> interfaces = new List<Type>(property.PropertyType.GetInterfaces());

                        if (!interfaces.Contains(typeof(IBusinessObject)))
                        {
                            try
                            {
                                // The column is looked up by the property name; a missing column
                                // or a setter that throws lands in the catch below.
                                object value = reader.GetValue(property.Name);

                                if (!TrySetProperty(targetObject, property, value))
                                {
                                    skippedProperties.Add(property, value);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Failures are only logged at Verbose level; the property is
                                // recorded with a null value, and the indexer assignment avoids a
                                // duplicate-key error.
                                Logger.Log(LogType.Verbose, 0, (int)LogEvent.GENERALMESSAGE,
                                    "The following exception occured on setting value: " + ex);
                                skippedProperties[property] = null;
                            }
                        }
                        else
                        {
                            // Child business objects cannot be read from a flat row, so they are
                            // always reported as skipped with no value.
                            skippedProperties.Add(property, null);
                        }
                    }
                }

                // Example: five writable properties where one is a child business object give one
                // skipped entry, so the result is false even though the other four were set.
                return skippedProperties.Count == 0;
            }

            return false;
        }

        /// <summary>
        /// Write operations resolve an IEditDal for T and delegate; unlike the read helpers they
        /// have no catch, so DAL errors reach the caller unlogged.
        /// </summary>
        public static async ValueTask DoInsert<T>(T objectToInsert, string dalFactoryName = null)
            where T : Win911BusinessBase<T>
        {
            IDalFactory factory = GetDalFactory(dalFactoryName);

            IEditDal<T> dal = factory.GetEditDal<T>();

            if (dal == null)
            {
                throw new ArgumentException("Could not create instance of EditDal for object " + typeof(T).Name + "!");
            }

            await dal.Insert(objectToInsert);
        }

        public static async ValueTask DoInsert<T>(IEnumerable<T> objectsToInsert, string dalFactoryName = null)
            where T : Win911BusinessBase<T>
        {
            IDalFactory factory = GetDalFactory(dalFactoryName);

            IEditDal<T> dal = factory.GetEditDal<T>();

            if (dal == null)
            {
                throw new ArgumentException("Could not create instance of EditDal for object " + typeof(T).Name + "!");
            }

            await dal.Insert(objectsToInsert);
        }

        public static async ValueTask DoUpdate<T>(T objectToUpdate, string dalFactoryName = null) where T : Win911BusinessBase<T>
        {
            IDalFactory factory = GetDalFactory(dalFactoryName);

            IEditDal<T> dal = factory.GetEditDal<T>();

            if (dal == null)
            {
                throw new ArgumentException("Could not create instance of EditDal for object " + typeof(T).Name + "!");
            }

            await dal.Update(objectToUpdate);
        }

        public static async ValueTask DoUpdate<T>(IEnumerable<T> objectToUpdate, string dalFactoryName = null)
            where T : Win911BusinessBase<T>
        {
            IDalFactory factory = GetDalFactory(dalFactoryName);

            IEditDal<T> dal = factory.GetEditDal<T>();

            if (dal == null)
            {
                throw new ArgumentException("Could not create instance of EditDal for object " + typeof(T).Name + "!");
            }

            await dal.Update(objectToUpdate);
        }

        public static async ValueTask DoDelete<T>(SearchCriteriaBase criteria, string dalFactoryName = null)
            where T : Win911BusinessBase<T>
        {
            IDalFactory factory = GetDalFactory(dalFactoryName);

            IEditDal<T> dal = factory.GetEditDal<T>();

            if (dal == null)
            {
                throw new ArgumentException("Could not create instance of EditDal for object " + typeof(T).Name + "!");
            }

            await dal.Delete(criteria);
        }

        /// <summary>
        /// Shared factory lookup for all DAL calls except Fetch; a null factory becomes a
        /// TargetException rather than a later null dereference.
        /// </summary>
        private static IDalFactory GetDalFactory(string dalFactoryName)
        {
            IDalFactory factory = DalFactoryFactory.GetFactory(dalFactoryName);

            if (factory == null)
            {
                throw new TargetException("Could not obtain DAL Factory");
            }

            return factory;
        }

        /// <summary>
        /// Returns false without touching the object when the property is null or the value cannot
        /// be converted; exceptions thrown by the setter itself are not caught here.
        /// </summary>
        public static bool TrySetProperty<T>(T targetObject, PropertyInfo property, object value)
        {
            bool failed = false;

            if (null == property)
            {
                failed = true;
            }
            else
            {
                // A null value is assigned directly without conversion.
                if (null == value)
                {
                    property.SetValue(targetObject, null, null);
                }
                else
                {
                    // Non-null values are converted to the property's declared type first, for
                    // example a database integer assigned to an enum or long property, and the
                    // property keeps its old value when conversion fails.
                    if (ObjectConverter.TryConvertObjectToType(value, property.PropertyType, out object convertedValue))
                    {
                        property.SetValue(targetObject, convertedValue, null);
                    }
                    else
                    {
                        failed = true;
                    }
                }
            }

            return !failed;
        }

        /// <summary>
        /// Creates a TInterface DTO by copying same-named members from the business object; DTO
        /// members with no matching property or public field on the object keep their default
        /// values.
        /// </summary>
        public static T CreateDTO<T, TInterface>(IWin911BusinessObject bo)
            where T : TInterface, new()
            where TInterface : IDtoBase
        {
            if (null == bo)
            {
                throw new ArgumentNullException(nameof(bo));
            }

            T dto = new T();

            // GetProperties on an interface type returns only the members declared by that
            // interface, not those of interfaces it extends.
            foreach (PropertyInfo prop in typeof(TInterface).GetProperties())
            {
                PopulateDTOProperty<T, TInterface>(bo, dto, prop);
            }

            // This second pass picks up the IDtoBase members that the first pass does not see;
            // when TInterface is IDtoBase itself they are copied twice with the same result.
            foreach (PropertyInfo prop in typeof(IDtoBase).GetProperties())
            {
                PopulateDTOProperty<T, TInterface>(bo, dto, prop);
            }

            return dto;
        }

        /// <summary>
        ///     Copies the value of a given property from the source object into the same property of the supplied dto.
        /// </summary>
        /// <param name="bo">The source object containing the value.</param>
        /// <param name="dto">The PropertyDTO containing the property to populate.</param>
        /// <param name="prop">The property whose name identifies the value to copy into the dto.</param>
        private static void PopulateDTOProperty<T, TInterface>(IWin911BusinessObject bo, T dto, PropertyInfo prop)
            where T : TInterface, new() where TInterface : IDtoBase
        {
            // Looks the name up on the concrete DTO type and on the runtime type of the business
            // object, so members added by derived types are found.
            PropertyInfo dtoProperty = typeof(T).GetProperty(prop.Name);

            PropertyInfo objectProperty = bo.GetType().GetProperty(prop.Name);

            if (null != dtoProperty)
            {
                if (null != objectProperty)
                {
                    dtoProperty.SetValue(dto, objectProperty.GetValue(bo, null), null);
                }
                else
                {
                    // When the business object has no property of that name, a public instance
                    // field of the same name is used instead; with neither, the DTO member is left
                    // unchanged.
                    FieldInfo objectField = bo.GetType().GetField(prop.Name);

                    if (
                        (null != objectField))
                    {
                        dtoProperty.SetValue(dto, objectField.GetValue(bo), null);
                    }
                }
            }
        }

        #endregion
    }
}
