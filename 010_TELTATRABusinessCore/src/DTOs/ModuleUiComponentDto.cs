/*
 * Carries details of a UI component that belongs to a module. It is built on the CSLA
 * managed-field base, so each value lives in a registered property slot and not in a backing
 * field. Each public property reads its slot with ReadProperty and writes it with LoadProperty.
 * The same type also carries DataContract attributes so it can travel through a DataContract
 * serializer.
 */
using System;
using System.Runtime.Serialization;
using Csla;
using TELTATRA.BusinessCore.BusinessObjects;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.DTOs
{
    [Serializable, DataContract]
    public class ModuleUiComponentDto: CslaDto<ModuleUiComponentDto>, IModuleUIComponentDto
    {
        /// <summary>
        /// RegisterProperty from the base class registers each slot against this DTO type, and the
        /// string must match the property name.
        /// </summary>
        public static PropertyInfo<ModuleInformation> ModuleInformationProperty { get; } =
            RegisterProperty<ModuleInformation>("ModuleInformation");

        [DataMember(Order = 1)]
        public ModuleInformation ModuleInformation
        {
            get { return ReadProperty(ModuleInformationProperty); }
            // LoadProperty stores the value directly, without running CSLA business rules or
            // changing the object's edit state.
            set { LoadProperty(ModuleInformationProperty, value); }
        }

        /// <summary>
        /// The slot holds a string, not a Version, and the property converts in both directions.
        /// </summary>
        public static PropertyInfo<string> VersionProperty { get; } = RegisterProperty<string>("Version");

        [DataMember(Order = 2)]
        public Version Version
        {
            // A stored "1.2.3" becomes Version 1.2.3. A null or empty string gives null. A string
            // that Version cannot parse throws when this getter runs.
            get { var version = ReadProperty(VersionProperty); return string.IsNullOrEmpty(version) ? null : new Version(version); }
            // A null Version is stored as a null string, so reading it back gives null again.
            set { LoadProperty(VersionProperty, value?.ToString()); }
        }

        public static PropertyInfo<string> FileNameProperty = RegisterProperty<string>("FileName");

        [DataMember(Order = 3)]
        public string FileName
        {
            get { return ReadProperty(FileNameProperty); }
            set { LoadProperty(FileNameProperty, value); }
        }

        public static PropertyInfo<string> TypeProperty = RegisterProperty<string>("Type");

        [DataMember(Order = 4)]
        public string Type
        {
            get { return ReadProperty(TypeProperty); }
            set { LoadProperty(TypeProperty, value); }
        }

        public static PropertyInfo<string> RelativePathProperty = RegisterProperty<string>("RelativePath");

        [DataMember(Order = 5)]
        public string RelativePath
        {
            get { return ReadProperty(RelativePathProperty); }
            set { LoadProperty(RelativePathProperty, value); }
        }

        public static PropertyInfo<bool> UseGuiServiceProperty = RegisterProperty<bool>("UseGuiService");

        [DataMember(Order = 6)]
        public bool UseGuiService
        {
            get { return ReadProperty(UseGuiServiceProperty); }
            set { LoadProperty(UseGuiServiceProperty, value); }
        }
    }
}
