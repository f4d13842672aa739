using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Extensions;
using Csla;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;

namespace TELTATRA.BusinessCore.Business
{
	/// <summary>
	/// The child database object list base class
	/// </summary>
	/// <typeparam name="TCollection">The type of the t collection.</typeparam>
	/// <typeparam name="TObject">The type of the t object.</typeparam>
	[Serializable]
	public abstract class Win911ChildObjectListBase<TCollection, TObject> : Win911ChildListBase<TCollection, TObject>
		where TCollection : Win911ChildObjectListBase<TCollection, TObject>
		where TObject : Win911ChildObjectBase<TObject>
	{
		/// <summary>
		/// Fetch as an asynchronous operation.
		/// </summary>
		/// <param name="parentId">The parent object id</param>
		/// <param name="dalFactoryType">Override the standard <c>DefaultDalFactoryName</c>.</param>
		/// <returns>A <see cref="Task" /> representing the asynchronous operation.</returns>
		public static async Task<GenericResult<TCollection>> FetchAsync(Guid parentId, string? dalFactoryType = null) => await Win911ListExtension.ServerExecution(_dalFactoryType, dalFactoryType, dal => _dalFactoryType = dal, async () => await Run.Safe(async () => await DataPortal.FetchAsync<TCollection>(parentId)));

		/// <summary>
		/// Paged async fetch as an asynchronous operation.
		/// </summary>
		/// <param name="parentId">The parent object id</param>
		/// <param name="returnOn">When the server should callback for next chunk</param>
		/// <param name="pageSize">The window page size. If null, use DataPortalOverridesSettings.PageSize</param>
		/// <param name="dalFactoryType">Override the standard <c>DefaultDalFactoryName</c>.</param>
		/// <returns>A <see cref="Task" /> representing the asynchronous operation.</returns>
		public static async Task<GenericResult<TCollection>> FetchPagedAsync(Guid parentId, FetchCallbackOn returnOn = FetchCallbackOn.FetchSuccess, int? pageSize = null, string? dalFactoryType = null) => await Win911ListExtension.ServerExecution(_dalFactoryType, dalFactoryType, dal => _dalFactoryType = dal, async () => await Win911ListExtension.FetchAllAsync<TCollection>(returnOn, parentId, pageSize));

		/// <summary>
		/// Asynchronous operation to fetch a paged database objects.
		/// </summary>
		/// <param name="page">The page returned.</param>
		/// <param name="pageSize">The window page size.</param>
		/// <returns>A <see cref="Task" /> representing the asynchronous operation.</returns>
		public static async Task<GenericResult<TCollection>> GetPageAsync(int page, int pageSize) => await Run.Safe(async () => await DataPortal.FetchAsync<TCollection>(new PagedCriteria(page, pageSize)));

		#region Data Access

		/// <summary>
		/// DataPortal fetch operation
		/// </summary>
		[Fetch]
		protected async Task DataPortalFetch(Guid parentId)
		{
			await PerformFetch(parentId);
			MarkAsChild();
		}

		/// <summary>
		/// Fetch operation
		/// </summary>
		[FetchChild]
		protected async Task ChildFetch(Guid parentId)
		{
			await PerformFetch(parentId);
			MarkAsChild();
		}

		/// <summary>
		/// Performs the child data fetch
		/// </summary>
		protected virtual async Task PerformFetch(Guid parentId)
		{
			//	Supply a criteria SearchCriterion and the current class type
			var property = Win911ChildObjectBase<TObject>.ParentIdProperty;
			if (property == null)
				return;

			await base.PerformFetch(new SearchCriteria<TObject>(new SearchCriterion(property, parentId, "=")));
			MarkAsChild();
		}

		#endregion
	}
}
