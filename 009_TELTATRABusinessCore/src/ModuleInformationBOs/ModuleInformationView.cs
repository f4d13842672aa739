/*
 * Read-only counterpart of the editable module object, with the same properties set only through
 * LoadProperty, plus search matching. IsSearchMatch treats its argument as a filter. A null filter
 * matches everything, and each filter field matches when it is unset or equal to this object's
 * value. The ModuleInformation overload compares SubSystem with PeerGroup and ModuleVersion with
 * Version. Service entries are loaded by Id in LoadSkippedProperties, as in the editable object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Csla;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.ModuleInformationBOs
{
    [Serializable]
    public class ModuleInformationView : Win911ReadOnlyBase<ModuleInformationView>
    {
        #region Properties
        
        public static PropertyInfo<ServiceInformationEditCollection> ServiceInformationsProperty { get; } = RegisterProperty<ServiceInformationEditCollection>(c => c.ServiceInformations);
        public ServiceInformationEditCollection ServiceInformations
        {
            get => GetProperty(ServiceInformationsProperty);
            // Read-only CSLA bases offer LoadProperty instead of SetProperty. With the setter
            // private, values come only from loading inside this class.
            private set => LoadProperty(ServiceInformationsProperty, value);
        }
        
        public static PropertyInfo<string> SystemProperty { get; } = RegisterProperty<string>(c => c.System);
        public string System
        {
            get => GetProperty(SystemProperty);
            private set => LoadProperty(SystemProperty, value);
        }
        
        public static PropertyInfo<string> SubSystemProperty { get; } = RegisterProperty<string>(c => c.SubSystem);
        public string SubSystem
        {
            get => GetProperty(SubSystemProperty);
            private set => LoadProperty(SubSystemProperty, value);
        }

        public static PropertyInfo<string> TypeProperty { get; } = RegisterProperty<string>(c => c.Type);
        public string Type
        {
            get => GetProperty(TypeProperty);
            private set => LoadProperty(TypeProperty, value);
        }

        public static PropertyInfo<string> ModuleFriendlyNameProperty { get; } = RegisterProperty<string>(c => c.ModuleFriendlyName);
        public string ModuleFriendlyName
        {
            get => GetProperty(ModuleFriendlyNameProperty);
            private set => LoadProperty(ModuleFriendlyNameProperty, value);
        }

        public static PropertyInfo<ModuleGroupType> ModuleGroupTypeProperty { get; } = RegisterProperty<ModuleGroupType>(c => c.ModuleGroupType);
        public ModuleGroupType ModuleGroupType
        {
            get => GetProperty(ModuleGroupTypeProperty);
            private set => LoadProperty(ModuleGroupTypeProperty, value);
        }

        public static PropertyInfo<Version> ModuleVersionProperty { get; } = RegisterProperty<Version>(c => c.ModuleVersion);
        public Version ModuleVersion
        {
            get => GetProperty(ModuleVersionProperty);
            private set => LoadProperty(ModuleVersionProperty, value);
        }

        #endregion

        /// <summary>
        /// Example: a filter with System "A" and every other field null or empty matches any view
        /// whose System is "A". A set filter value must equal this object's value under ordinal,
        /// case-sensitive string comparison.
        /// </summary>
        public bool IsSearchMatch(ModuleInformation other)
        {
            return (other == null || (
                MatchesOrIsUnset(System, other.System) &&
                MatchesOrIsUnset(SubSystem, other.PeerGroup) &&
                MatchesOrIsUnset(Type, other.Type) &&
                MatchesOrIsUnset(ModuleVersion, other.Version)
                ));
        }
        
        /// <summary>
        /// Applies the same rule against another view, field by field. In both overloads, friendly
        /// name and group type are never compared.
        /// </summary>
        public bool IsSearchMatch(ModuleInformationView other)
        {
            return (other == null || (
                        MatchesOrIsUnset(System, other.System) &&
                        MatchesOrIsUnset(SubSystem, other.SubSystem) &&
                        MatchesOrIsUnset(Type, other.Type) &&
                        MatchesOrIsUnset(ModuleVersion, other.ModuleVersion)
                    ));
        }
        
        /// <summary>
        /// A null or empty filter field always matches. An empty value on this object, though,
        /// matches only a filter that leaves the field unset.
        /// </summary>
        static bool MatchesOrIsUnset(string myString, string otherProperty)
        {
            return myString == otherProperty  || string.IsNullOrEmpty(otherProperty);
        }
        
        /// <summary>
        /// Version's == compares values, not references, and two nulls are equal. A null version on
        /// this object fails any filter that sets a version.
        /// </summary>
        static bool MatchesOrIsUnset(Version myString, Version otherProperty)
        {
            return myString == otherProperty  || otherProperty == null;
        }

        /// <summary>
        /// Same child loading as the editable object: fetch by Id, throw on failure through
        /// ValidResult, then remove the name before calling the base method.
        /// </summary>
        protected override async Task LoadSkippedProperties(Dictionary<string,object> skipped)
        {
            LoadProperty(ServiceInformationsProperty, (await ServiceInformationEditCollection.FetchAsync(Id, DalFactoryType)).ValidResult);

            skipped.Remove(ServiceInformationsProperty.Name);
            await base.LoadSkippedProperties(skipped);
        }
    }

    /// <summary>
    /// List of read-only module views, adding nothing beyond its base.
    /// </summary>
    [Serializable]
    public class ModuleInformationViewCollection : Win911ReadOnlyListBase<ModuleInformationViewCollection, ModuleInformationView> { }
}
