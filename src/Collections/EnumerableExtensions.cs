/*
 * Runs an action on each element of a sequence in enumeration order, and throws
 * ArgumentNullException when the sequence itself is null.
 */
using System;
using System.Collections.Generic;

namespace QuadaRo.Shared.Collections
{
    public static class EnumerableExtensions
    {
        public static void ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
