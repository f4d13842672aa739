/*
 * Generic repository contract for BaseModel types: save a value, fetch a default instance, and
 * expose a ModelChanged event.
 */
namespace TELTATRA.ControlCenter.WPF.DataRepository.Interfaces
{
    using TELTATRA.BusinessCore.MessageData;
    using TELTATRA.ControlCenter.WPF.DataRepository.Models;
    using System;

    public interface IBaseRepository<T> where T : BaseModel
    {
        event EventHandler ModelChanged;
        GenericResult Save(T value);
        GenericResult<T> GetDefault();
    }
}
