/*
 * The data access layer (DAL) contracts. A DAL factory (DalFactoryBase) creates, for each business
 * object type, the DAL object that reads and writes its data; the business bases call these
 * interfaces through BusinessHelper. A fetch or search returns the data as a data reader, as DTOs,
 * or as business objects (Win911ListHelper.LoadFromObject accepts each).
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.SearchCriteria;

namespace TELTATRA.BusinessCore.DataAccess.Interfaces
{
    public interface IDalFactory
    {
        IEditDal<T> GetEditDal<T>() where T : Win911BusinessBase<T>;

        IListDal<TCollection, TObject> GetListDal<TCollection, TObject>()
            where TCollection : class, IWin911BusinessObjectCollection
            where TObject : IWin911BusinessObject;

        IChildListDal<TCollection, TObject> GetChildListDal<TCollection, TObject>()
            where TCollection : class, IWin911BusinessObjectCollection
            where TObject : IWin911BusinessObject;

        object CreateDal<TNew>() where TNew : class;

        bool TryGetListDalByName(string collectionTypeName, out IListDal dal);
    }

    public static class DalFactoryExtensions
    {
        /// <summary>
        /// Creates the DAL of a business object type as the given DAL interface, or null when it does not implement it.
        /// </summary>
        public static TDal CreateDal<TNew, TDal>(this IDalFactory factory) where TNew : class where TDal : class =>
            factory.CreateDal<TNew>() as TDal;
    }

    /// <summary>Writes one editable business object type.</summary>
    public interface IEditDal<T>
    {
        ValueTask Insert(T item);
        ValueTask Insert(IEnumerable<T> items);
        ValueTask Update(T item);
        ValueTask Update(IEnumerable<T> items);
        ValueTask Delete(SearchCriteriaBase criteria);
    }

    /// <summary>Reads one read-only business object type.</summary>
    public interface IViewDal<T>
    {
    }

    /// <summary>Reads a single business object.</summary>
    public interface IFetchDal
    {
        ValueTask<object> Fetch(SearchCriteriaBase criteria);
    }

    /// <summary>Any list DAL: searches the stored items.</summary>
    public interface IListDal
    {
        ValueTask<object> Search(SearchCriteriaBase criteria);
    }

    /// <summary>Reads the items of a root list.</summary>
    public interface IListDal<TCollection, TObject> : IListDal
    {
        ValueTask<object> Fetch(PagedCriteria criteria);
    }

    /// <summary>Reads the items of a child list.</summary>
    public interface IChildListDal<TCollection, TObject> : IListDal
    {
        ValueTask<object> Fetch(ChildPagedCriteria criteria);
    }
}
