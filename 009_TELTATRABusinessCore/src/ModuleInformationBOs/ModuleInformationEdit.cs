/*
 * Editable CSLA business object for one module's system, subsystem, type, friendly name, group
 * type and version, owning a child collection of service entries. Each property is registered as a
 * static PropertyInfo and accessed through GetProperty and SetProperty, so CSLA tracks changes and
 * rules for it. The overrides keep the children in step with the parent. UpdateChildAssociations
 * points each child at the parent's Id, MakeChildrenNew resets each child, PerformCreate creates
 * an empty child collection, and LoadSkippedProperties fetches the children by the parent's Id.
 */
using System;
using System.Collections.Generic;
using Csla;
using System.Security.Principal;
using System.Security.Permissions;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.Enumerations;

namespace TELTATRA.BusinessCore.ModuleInformationBOs
{
    [Serializable]
    public class ModuleInformationEdit : Win911BusinessBase<ModuleInformationEdit>
    {
        #region Properties
        
        /// <summary>
        /// The setter is private, so callers change the entries inside the collection, not the
        /// collection itself.
        /// </summary>
        public static PropertyInfo<ServiceInformationEditCollection> ServiceInformationsProperty { get; } = RegisterProperty<ServiceInformationEditCollection>(c => c.ServiceInformations);
        public ServiceInformationEditCollection ServiceInformations
        {
            get => GetProperty(ServiceInformationsProperty);
            private set => SetProperty(ServiceInformationsProperty, value);
        }

        public static PropertyInfo<string> SystemProperty { get; } = RegisterProperty<string>(c => c.System);
        public string System
        {
            get => GetProperty(SystemProperty);
            set => SetProperty(SystemProperty, value);
        }
        
        public static PropertyInfo<string> SubSystemProperty { get; } = RegisterProperty<string>(c => c.SubSystem);
        public string SubSystem
        {
            get => GetProperty(SubSystemProperty);
            set => SetProperty(SubSystemProperty, value);
        }

        public static PropertyInfo<string> TypeProperty { get; } = RegisterProperty<string>(c => c.Type);
        public string Type
        {
            get => GetProperty(TypeProperty);
            set => SetProperty(TypeProperty, value);
        }

        public static PropertyInfo<string> ModuleFriendlyNameProperty { get; } = RegisterProperty<string>(c => c.ModuleFriendlyName);
        public string ModuleFriendlyName
        {
            get => GetProperty(ModuleFriendlyNameProperty);
            set => SetProperty(ModuleFriendlyNameProperty, value);
        }

        public static PropertyInfo<ModuleGroupType> ModuleGroupTypeProperty { get; } = RegisterProperty<ModuleGroupType>(c => c.ModuleGroupType);
        public ModuleGroupType ModuleGroupType
        {
            get => GetProperty(ModuleGroupTypeProperty);
            set => SetProperty(ModuleGroupTypeProperty, value);
        }

        public static PropertyInfo<Version> ModuleVersionProperty { get; } = RegisterProperty<Version>(c => c.ModuleVersion);
        public Version ModuleVersion
        {
            get => GetProperty(ModuleVersionProperty);
            set => SetProperty(ModuleVersionProperty, value);
        }

        #endregion
        
        #region Child Object overrides
        
        /// <summary>
        /// Copies this object's Id into every child's ParentId before the base logic runs, keeping
        /// the children linked to the parent. A null collection is skipped.
        /// </summary>
        protected override void UpdateChildAssociations()
        {
            if (ServiceInformations != null)
            {
                foreach (var child in ServiceInformations)
                {
                    child.ParentId = Id;
                }
            }

            base.UpdateChildAssociations();
        }
        
        /// <summary>
        /// Passes keepAllPropertyValues on to each child, so the children are reset the same way as
        /// the parent.
        /// </summary>
        protected override void MakeChildrenNew(bool keepAllPropertyValues = false)
        {
            if (ServiceInformations != null)
            {
                foreach (var child in ServiceInformations)
                {
                    child.MakeNew(keepAllPropertyValues);
                }
            }

            base.MakeChildrenNew(keepAllPropertyValues);
        }

        /// <summary>
        /// Creates the child collection through the data portal before the base create runs, so
        /// ServiceInformations is non-null once creation completes.
        /// </summary>
        protected override async Task PerformCreate()
        {
            ServiceInformations = await DataPortal.CreateChildAsync<ServiceInformationEditCollection>();

            await base.PerformCreate();
        }

        /// <summary>
        /// Fetches the children by this object's Id and DAL factory type; ValidResult throws if the
        /// fetch did not succeed. LoadProperty stores the result without marking the object
        /// changed. The name is then removed from skipped, so only properties that are still
        /// unloaded reach the base method.
        /// </summary>
        protected override async Task LoadSkippedProperties(Dictionary<string,object> skipped)
        {
            LoadProperty(ServiceInformationsProperty, (await ServiceInformationEditCollection.FetchAsync(Id, DalFactoryType)).ValidResult);

            skipped.Remove(ServiceInformationsProperty.Name);
            await base.LoadSkippedProperties(skipped);
        }

        #endregion
    }

    /// <summary>
    /// List of editable module objects, adding nothing beyond its base.
    /// </summary>
    [Serializable]
    public class ModuleInformationEditCollection : Win911BusinessListBase<ModuleInformationEditCollection, ModuleInformationEdit> { }
}
