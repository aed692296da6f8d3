using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Inserts that keep a collection ordered by a key.
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Inserts the item before the first item with a greater key, so items with equal keys keep
        /// the order they were added in.
        /// </summary>
        public static void Insert<T, TKey>(this ObservableCollection<T> collection, T item, Func<T, TKey> key)
        {
            if (collection == null) throw new ArgumentNullException("collection");
            if (key == null) throw new ArgumentNullException("key");

            Comparer<TKey> comparer = Comparer<TKey>.Default;
            TKey itemKey = key(item);
            int index = 0;
            while (index < collection.Count && comparer.Compare(key(collection[index]), itemKey) <= 0)
                index++;

            collection.Insert(index, item);
        }

        public static void Insert<T, TKey>(this ObservableCollection<T> collection, IEnumerable<T> items, Func<T, TKey> key)
        {
            if (items == null) throw new ArgumentNullException("items");

            foreach (T item in items)
                collection.Insert(item, key);
        }
    }
}
