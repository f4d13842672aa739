/*
 * Adds a sequence of items to an observable collection, one change notification per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TELTATRA.Extensions
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
