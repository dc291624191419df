using System;
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class SafeToDictionaryExtensions
    {
        /// <summary>
        /// Like ToDictionary, but a key that comes again keeps its first element instead of
        /// throwing.
        /// </summary>
        public static Dictionary<TKey, TElement> SafeToDictionary<TSource, TKey, TElement>(this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector, Func<TSource, TElement> elementSelector, IEqualityComparer<TKey> comparer = null)
        {
            var result = new Dictionary<TKey, TElement>(comparer);
            foreach (var item in source)
                result.TryAdd(keySelector(item), elementSelector(item));
            return result;
        }
    }
}
