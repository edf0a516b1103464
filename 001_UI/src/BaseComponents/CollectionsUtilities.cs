/*
 * Filters a sequence lazily, yielding each element whose key has not been seen yet, so the first
 * element per key wins and the original order is kept.
 */
using System;
using System.Collections.Generic;

namespace BaseComponents
{
    public static class CollectionsUtilities
    {
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector) {
            var knownKeys = new HashSet<TKey>();
            foreach (TSource element in source) {
                if (knownKeys.Add(keySelector(element))) {
                    yield return element;
                }
            }
        }
    }
}
