using Csla;
using System;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;

namespace TELTATRA.BusinessCore.Business
{
    /// <summary>
    /// Association Child List Base Extension with two parents
    /// </summary>
    /// <typeparam name="TCollection">A concrete implementation of the target class.</typeparam>
    /// <typeparam name="TObject">A concrete implementation of the target object this list is derived from.</typeparam>
    [Serializable]
    public abstract class Win911AssociationChildListBase<TCollection, TObject> : Win911ChildListBase<TCollection, TObject>
        where TCollection : Win911AssociationChildListBase<TCollection, TObject>
        where TObject : Win911ChildBase<TObject>
    {
        /// <summary>
        /// This method creates the list.
        /// </summary>
        /// <param name="criteria">A object of type MultipleParentCriteria containing the optional parent id.</param>
        /// <returns></returns>
        protected abstract Task ChildFetch(MultipleParentCriteria criteria);

        /// <summary>
        ///     Search for a collection of objects
        /// </summary>
        /// <param name="parent1">FirstParentId</param>
        /// <param name="parent2">SecondParentId</param>
        /// <param name="dalFactoryType">The dal factory type to use.</param>
        /// <returns>A generic results objects containing the collection</returns>
        protected static async Task<GenericResult<TCollection>> SearchAsync(Guid parent1, Guid parent2, string dalFactoryType)
        {
            var result = await Win911ListExtension.ServerExecution<GenericResult<TCollection>>(_dalFactoryType, dalFactoryType, dal => _dalFactoryType = dal, () => Run.Safe(() => DataPortal.FetchAsync<TCollection>(new MultipleParentCriteria(parent1, parent2))));
            return result;
        }

        /// <summary>
        /// Fetch list associated with two parents.
        /// </summary>
        /// <param name="criteria">Multiple parent criteria.</param>
        /// <returns></returns>
        [Fetch]
        protected async Task DataPortalFetch(MultipleParentCriteria criteria)
        {
            await this.ChildFetch(criteria);
        }

        /// <summary>
        /// Top level fetch
        /// </summary>
        /// <param name="parentId1">ParentId1.</param>
        /// <param name="parentId2">ParentId2.</param>
        /// <returns></returns>
        [Fetch]
        protected async Task DataPortalFetch(Guid parentId1, Guid parentId2)
        {
            await this.DataPortalFetch(new MultipleParentCriteria(parentId1, parentId2));
            MarkAsChild();
        }

        /// <summary>
        /// Fetch children.
        /// </summary>
        /// <param name="parentId1">Parent1 Id</param>
        /// <param name="parentId2">Parent2 Id</param>
        /// <returns></returns>
        [FetchChild]
        protected async Task ChildFetch(Guid parentId1, Guid parentId2)
        {
            await this.ChildFetch(new MultipleParentCriteria(parentId1, parentId2));
        }

        /// <summary>
        ///     Create the record set record
        /// </summary>
        /// <returns></returns>
        protected override async Task PerformFetch(SearchCriteria.SearchCriteria<TObject> criteria)
        {
            await base.PerformFetch(criteria);

            MarkAsChild();
        }

        /// <summary> 
        /// Load default values for the <see cref="Win911ChildListBase{TCollection, TObject}" /> object properties.
        /// </summary>
        protected override async Task PerformCreate()
        {
            await base.PerformCreate();

            MarkAsChild();
        }
    }
}
