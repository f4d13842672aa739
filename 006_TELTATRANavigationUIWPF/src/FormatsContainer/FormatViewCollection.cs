namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Threading.Tasks;
  using TELTATRA.BusinessCore.EventArguments;
  using TELTATRA.BusinessCore.Extensions;
  using TELTATRA.BusinessCore.Interfaces;
  using TELTATRA.BusinessCore.MessageData;

  using TELTATRA.Navigation.Strings.Resources;

  using Csla;

  /// <summary>
  /// Format view collection.
  /// </summary>
  [Serializable]
  public class FormatViewCollection : ObservableCollection<IFormatView>, IWin911BusinessObjectCollection
  {
    #region Overridden Properties

    public int Identity { get; }

    public bool RaiseListChangedEvents { get; set; }

    public bool IsFullCollection { get; set; }

    event EventHandler<PageCompletedEventArgs> IWin911BusinessObjectCollection.FetchCompleted
    {
      add { }
      remove { }
    }
    event EventHandler<PageCompletedEventArgs> IWin911BusinessObjectCollection.PageCompleted
    {
      add { }
      remove { }
    }

    public string DalFactoryType { get; }

    #endregion

    #region Constructors

    /// <summary>
    /// Create a new collection
    /// </summary>
    public FormatViewCollection()
    {
      // Use factory methods and do not use direct creation.
    }

    #endregion

    #region Compare and Sort methods

    /// <summary>
    /// Compares objects.
    /// </summary>
    /// <param name="obj">The value to compare with.</param>
    /// <returns>Zero if the specified value is equal to this instance; otherwise a non-zero value.</returns>
    public int CompareTo(object obj)
    {
      return ReferenceEquals(this, obj) ? 0 : CompareTo(obj as FormatViewCollection);
    }

    /// <summary>
    /// Compares to another collection
    /// </summary>
    /// <param name="other">The collection to compare to.</param>
    /// <returns>Zero if the specified collection is equal to this instance; otherwise a non-zero value.</returns>
    public virtual int CompareTo(FormatViewCollection other)
    {
      if (other == null)
      {
        return 1;
      }

      var count = Count - other.Count;

      return count != 0 ? count : this.Any(obj => other.All(o => o.CompareTo(obj) != 0)) ? 1 : 0;
    }

    #endregion

    #region MobileFormatter overrides

    /// <summary>
    /// Gets the current object state data.
    /// </summary>
    /// <param name="info">Object containing the data.</param>
    public void GetState(Csla.Serialization.Mobile.SerializationInfo info)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Gets the current object child data.
    /// </summary>
    /// <param name="info">Object containing the data.</param>
    /// <param name="formatter">Object that serializes.</param>
    public void GetChildren(Csla.Serialization.Mobile.SerializationInfo info,
      Csla.Serialization.Mobile.MobileFormatter formatter)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Set the object state using the data.
    /// </summary>
    /// <param name="info">Object containing the data.</param>
    public void SetState(Csla.Serialization.Mobile.SerializationInfo info)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Set the object child data.
    /// </summary>
    /// <param name="info">Object containing the data.</param>
    /// <param name="formatter">Object that serializes.</param>
    public void SetChildren(Csla.Serialization.Mobile.SerializationInfo info,
      Csla.Serialization.Mobile.MobileFormatter formatter)
    {
      throw new NotSupportedException();
    }

    #endregion

    public Task<GenericResult<IWin911BusinessObjectCollection>> FetchAllAsync() => throw new NotSupportedException();

    public Task<GenericResult<IWin911BusinessObjectCollection>> AppendNewItemsAsync(DateTime newerThan, List<Guid> deletedIds,
      IWin911BusinessObjectCollection existingCollection) => throw new NotSupportedException();

    public Task<GenericResult<IWin911BusinessObjectCollection>> SearchAsync(IEnumerable<Guid> ids) => throw new NotSupportedException();

    public Task RefreshAsync() => throw new NotSupportedException();

    public Task RefreshAsync(List<Guid> ids) => throw new NotSupportedException();

    public Task<GenericResult> FetchAllPagedAsync(int startPage = 0, Guid? parentId = null, int? pageSize = null) => throw new NotSupportedException();

    public Task<GenericResult> FetchFirstPageAsync(Guid? parentId = null, int? pageSize = null) => throw new NotSupportedException();

    public void StopPagedFetch() => throw new NotSupportedException();

    #region Private Methods

    [Create]
    [RunLocal]
    protected Task Create(System.Collections.Generic.IEnumerable<IFormatView> collection)
    {
      foreach (var item in collection)
        Add(item);

      return Task.CompletedTask;
    }

    #endregion
  }
}
