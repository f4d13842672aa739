using System;
using System.Collections.Generic;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Interfaces
{
    /// <summary>
    /// A LiteDB collection of one model type; ModelChanged fires after any save or delete.
    /// </summary>
    public interface IBaseRepository<T> where T : BaseModel
    {
        event EventHandler ModelChanged;
        GenericResult Save(T value);
        GenericResult Delete(Guid id);
        GenericResult<List<T>> GetAll();
        GenericResult<T> GetDefault();
    }
}
