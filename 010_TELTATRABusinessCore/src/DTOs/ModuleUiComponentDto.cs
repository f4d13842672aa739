using System;
using System.Runtime.Serialization;
using Csla;
using TELTATRA.BusinessCore.BusinessObjects;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.DTOs
{
    [Serializable, DataContract]
    public class ModuleUiComponentDto: CslaDto<ModuleUiComponentDto>
    {
        public static PropertyInfo<ModuleInformation> ModuleInformationProperty { get; } =
            RegisterProperty<ModuleInformation>("ModuleInformation");

        [DataMember(Order = 1)]
        public ModuleInformation ModuleInformation
        {
            get { return ReadProperty(ModuleInformationProperty); }
            set { LoadProperty(ModuleInformationProperty, value); }
        }

        public static PropertyInfo<string> VersionProperty { get; } = RegisterProperty<string>("Version");

        [DataMember(Order = 2)]
        public Version Version
        {
            get { return new Version(ReadProperty(VersionProperty)); }
            set { LoadProperty(VersionProperty, value.ToString()); }
        }

        public static PropertyInfo<string> FileNameProperty = RegisterProperty<string>("FileName");

        [DataMember(Order = 3)]
        public string FileName
        {
            get { return ReadProperty(FileNameProperty); }
            set { LoadProperty(FileNameProperty, value); }
        }
    }
}
