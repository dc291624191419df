using System;
using System.Collections.Generic;

namespace ZalraVo.Terminal.Misc.ViewModels
{
    public static class ViewModelExtensions
    {
        /// <summary>
        /// The index of the first item that matches, or -1.
        /// </summary>
        public static int FindIndex<T>(this IList<T> list, Predicate<T> match)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (match(list[i]))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Removes the matching items one by one from the end, so an observable list reports each
        /// removal; returns how many went.
        /// </summary>
        public static int RemoveAll<T>(this IList<T> list, Predicate<T> match)
        {
            var count = 0;
            for (var i = list.Count - 1; i >= 0; i--)
            {
                if (match(list[i]))
                {
                    list.RemoveAt(i);
                    count++;
                }
            }

            return count;
        }
    }
}
