using Csla;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Business
{
	/// <summary>
	/// Class that inherits <see cref="Win911ChildBase{T}" />
	/// </summary>
	/// <typeparam name="T"></typeparam>
	[Serializable]
	public abstract class Win911ChildObjectBase<T> : Win911ChildBase<T>, IWin911SingleParentBusinessObject
		where T : Win911ChildObjectBase<T>
	{
		/// <summary>
		/// The parent id property
		/// </summary>
		public static PropertyInfo<Guid> ParentIdProperty { get; } = RegisterProperty<Guid>(c => c.ParentId, StringResources.FriendlyName_ParentIdProperty, Guid.Empty);

		/// <summary>
		/// Gets or sets the parent identifier property value.
		/// </summary>
		public Guid ParentId { get => GetProperty(ParentIdProperty); set => SetProperty(ParentIdProperty, value); }
	}
}
