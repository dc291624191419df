using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Two null lists are equal; otherwise both must hold equal items in the same order.
        /// </summary>
        public static bool Equals<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (ReferenceEquals(first, second))
                return true;

            if (first == null || second == null)
                return false;

            return first.SequenceEqual(second);
        }

        /// <summary>
        /// A new list of clones of the items; null stays null.
        /// </summary>
        public static List<T> Clone<T>(this List<T> list) where T : ICloneable
        {
            return list?.Select(item => item == null ? item : (T)item.Clone()).ToList();
        }

        /// <summary>
        /// The item as a sequence of one.
        /// </summary>
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default;
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// The index of the first item that matches, or -1.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                    return index;
                index++;
            }

            return -1;
        }

        /// <summary>
        /// The index of the last item that matches, or -1.
        /// </summary>
        public static int LastIndexOf<T>(this IList<T> source, Func<T, bool> predicate)
        {
            for (var index = source.Count - 1; index >= 0; index--)
            {
                if (predicate(source[index]))
                    return index;
            }

            return -1;
        }

        /// <summary>
        /// True when every item of the source is among the given items.
        /// </summary>
        public static bool ContainsOnly<T>(this IEnumerable<T> source, IEnumerable<T> items)
        {
            return source.All(items.Contains);
        }

        /// <summary>
        /// Moves the item one place towards the start; false when it is first or not in the
        /// collection.
        /// </summary>
        public static bool UpElement<T>(this ObservableCollection<T> collection, T item)
        {
            var index = collection.IndexOf(item);
            if (index <= 0)
                return false;

            collection.Move(index, index - 1);
            return true;
        }

        /// <summary>
        /// Moves the item one place towards the end; false when it is last or not in the
        /// collection.
        /// </summary>
        public static bool DownElement<T>(this ObservableCollection<T> collection, T item)
        {
            var index = collection.IndexOf(item);
            if (index < 0 || index >= collection.Count - 1)
                return false;

            collection.Move(index, index + 1);
            return true;
        }
    }
}
