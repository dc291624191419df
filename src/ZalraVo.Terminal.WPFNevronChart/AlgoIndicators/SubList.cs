/*
 * Copy-on-write list. Readers take Items, a span over the current array, without locking. Writers
 * serialise on a lock, build a new array and publish it with Volatile.Write, so a reader still
 * iterating an older array is unaffected by later changes.
 */
using System;
using System.Threading;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators
{
    internal class SubList<T> where T : class
    {
        private readonly object _lock = new object();
        private T[] _subs = Array.Empty<T>();

        public ReadOnlySpan<T> Items => _subs;

        public void AddSub(T sub)
        {
            lock (_lock)
            {
                var curItems = _subs;
                var length = curItems.Length;
                var newItems = new T[length + 1];

                for (int i = 0; i < length; i++)
                    newItems[i] = curItems[i];

                newItems[length] = sub;

                Volatile.Write(ref _subs, newItems);
            }
        }

        public void RemoveSub(T sub)
        {
            lock (_lock)
            {
                var curItems = _subs;
                // Matching is by reference, not Equals, and a sub that is not present leaves the
                // array untouched.
                if (!Array.Exists(curItems, item => ReferenceEquals(item, sub)))
                    return;

                var length = curItems.Length;
                var newItems = new T[length - 1];

                int j = 0;
                for (int i = 0; i < length; i++)
                {
                    var item = curItems[i];

                    if (!ReferenceEquals(item, sub))
                    {
                        newItems[j] = item;
                        j++;
                    }
                }

                Volatile.Write(ref _subs, newItems);
            }
        }
    }
}
