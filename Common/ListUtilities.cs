using System;
using System.Collections.Generic;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Extension methods for collections.
    /// </summary>
    public static class ListUtilities
    {
        /// <summary>
        /// Adds each item to the collection, in order.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Replaces the content of the collection with the items.
        /// </summary>
        public static void ClearAndAddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            collection.Clear();
            collection.AddRange(items);
        }

        /// <summary>
        /// Runs the action for each item.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            foreach (var item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// Gets the value of the key, first adding the one that <paramref name="create"/> makes when the key is missing.
        /// </summary>
        public static TValue GetWithInit<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException(nameof(dictionary));
            }

            if (create == null)
            {
                throw new ArgumentNullException(nameof(create));
            }

            TValue value;
            if (!dictionary.TryGetValue(key, out value))
            {
                value = create();
                dictionary.Add(key, value);
            }

            return value;
        }
    }
}
