/*
 * Extension methods that append each item of a sequence to a collection, or each key/value pair to
 * a dictionary, one Add call at a time. A null source does nothing.
 */
using System.Collections.Generic;

namespace QuadaRo.Shared.Collections
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> me, IEnumerable<T> collection)
        {
            if (collection == null) { return; }

            foreach (var item in collection)
            {
                me.Add(item);
            }
        }

        public static void AddRange<TK, TV>(this IDictionary<TK, TV> me, IEnumerable<KeyValuePair<TK, TV>> dictionary)
        {
            if (dictionary == null) { return; }

            foreach (var item in dictionary)
            {
                // IDictionary.Add throws on a key that is already present, so a duplicate stops
                // the copy partway and keeps the pairs added before it.
                me.Add(item.Key, item.Value);
            }
        }
    }
}
