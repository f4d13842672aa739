using System;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Core.FieldManager;

namespace TELTATRA.BusinessCore.BusinessObjects
{
    /// <summary>
    /// Dto based on csla that can be serialised with - for example SOAP
    /// Csla objects cannot be serialized with system.runtime.serialization.DataContractSerializer.
    /// Csla objects are however, serializable and for that reason, the Dtos are inheriting from this base class.
    /// (Note that csla serialization is not serializable for all objects in one go, and Dtos provide that functionality)
    ///
    /// This class is intended to be abstract because it does not support serializing anything but Csla types. Csla types
    /// need to be explicitly registered to support serialization.
    /// </summary>
    [Serializable]
    public abstract class CslaDto<TDto> : ManagedObjectBase
    {
        protected static PropertyInfo<TP> RegisterProperty<TP>(string propertyName)
        {
            return RegisterProperty<TP>(typeof(TDto), PropertyInfoFactory.Factory.Create<TP>(typeof(TDto), propertyName));
        }

        protected CslaDto()
        {

        }
    }
}
