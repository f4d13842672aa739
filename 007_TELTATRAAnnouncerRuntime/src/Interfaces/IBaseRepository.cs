namespace TELTATRA.Announcer.Runtime.Interfaces
{
    using TELTATRA.Announcer.Runtime.DataRepository.Models;
    using System;

    public interface IBaseRepository<T>
    {
        event EventHandler ModelChanged;
        void Save(T value);
        T GetDefault();
    }
}
