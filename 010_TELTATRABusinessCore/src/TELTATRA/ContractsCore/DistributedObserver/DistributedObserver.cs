using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;

namespace TELTATRA.ContractsCore.DistributedObserver
{
    #region Enumerations
    public enum ChangeAction
    {
        InitialSnapshot,
        Add,
        Remove,
        Replace,
        Update,
        Clear,

        // Names the callers use
        Added = Add,
        Removed = Remove,
        Replaced = Replace,
        Updated = Update,
        Cleared = Clear,
        Snapshot = InitialSnapshot,
        Reset = 6,
        NotifyInPlaceUpdate = 7
    }
    #endregion
    #region Interfaces
    public delegate void DictionaryChangedEventHandler<TKey, TValue>(DictionaryChangedEvent<TKey, TValue> e);

    /// <summary>
    /// Contract definition for an observable dictionary
    /// </summary>
    /// <typeparam name="TKey">Key object type</typeparam>
    /// <typeparam name="TValue">Value object type</typeparam>
    public interface IObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Forcing or notifying a replacement in dictionary
        /// </summary>
        /// <param name="key">The key which has been updated but without replacement</param>
        void NotifyInPlaceUpdate(TKey key);

        /// <summary>
        /// Event that triggered when dictionary collection changed
        /// </summary>
        event DictionaryChangedEventHandler<TKey, TValue> OnCollectionChanged;
    }
    #endregion
}
