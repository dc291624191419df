/*
 * A bounded list used as an ordered cache. Writes take a ReaderWriterLockSlim write lock, keep the
 * item count near the constructor's cap, and raise CollectionChanged with Add, Replace or Reset
 * details after releasing the lock. The merge methods use a comparer to drop existing items that
 * overlap the incoming range, at the tail for appends and at the head for prepends. The External
 * lock methods let callers hold the lock across several calls. The mutators hide List<T> members
 * with new, so they apply only when called through a CacheItemsArray<T> reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using System.Threading;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common
{
    public class CacheItemsArray<T> : List<T>, INotifyCollectionChanged, ILockableObject
    {
        /// <summary>
        /// Guarded by the same lock as the items.
        /// </summary>
        private FeedTick _lastTick;
        private readonly int _maxCapacity;
        private readonly ThreadLocal<bool> _externalLocked = new ThreadLocal<bool>();
        private readonly ReaderWriterLockSlim _locker = new ReaderWriterLockSlim();

        /// <summary>
        /// Pre-sizes the list at 1.3 times the cap (1000 gives 1300 slots), which covers the up to
        /// 1.2-times overshoot that Add allows before trimming.
        /// </summary>
        public CacheItemsArray(int arrayCapacity)
            : base((int)(arrayCapacity * 1.3))
        {
            _maxCapacity = arrayCapacity;
        }

        /// <summary>
        /// Metadata object that can be used to store additional information about the data series.
        /// It is up the user of this class library to decide who, when and how should manage this object's lifetime.
        /// </summary>
        public object MetaData { get; set; }

        public FeedTick LastTick
        {
            get
            {
                ReadLock();
                var lt = _lastTick;
                ReadUnlock();
                return lt;
            }
            set
            {
                WriteLock();
                try
                {
                    _lastTick = value;
                }
                finally
                {
                    WriteUnlock();
                }
            }
        }

        /// <summary>
        /// Number of CollectionChanged subscribers, 0 when there are none.
        /// </summary>
        public int RefCounter
        {
            get { return CollectionChanged == null ? 0 : CollectionChanged.GetInvocationList().Count(); }
        }

        public new void Clear()
        {
            WriteLock();
            try
            {
                base.Clear();
            }
            finally
            {
                WriteUnlock();
            }

            NotifyEvent(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Appends a range that may overlap the tail. The range must be in comparer order, and it
        /// is enumerated several times, so a lazy sequence must yield the same items each time.
        /// </summary>
        public void AddRangeAndMerge(IEnumerable<T> addArray, IComparer<T> comparer)
        {
            WriteLock();
            NotifyCollectionChangedEventArgs notifyArg = null;
            try
            {
                if (addArray == null || addArray.Count() <= 0 || comparer == null)
                    return;

                // Keeps only the newest incoming items: 1200 items with a cap of 1000 drops the
                // first 200.
                if (addArray.Count() > _maxCapacity)
                {
                    var lst = addArray.ToList();
                    lst.RemoveRange(0, lst.Count - _maxCapacity);
                    addArray = lst;
                }

                var removeOverlapeedItemCounter = 0;
                // Scans back from the end and removes each existing item not less than the first
                // new item: with existing 1..10 and new items starting at 8, items 8, 9 and 10 are
                // replaced.
                for (var i = Count - 1; i >= 0; --i)
                {
                    if (comparer.Compare(addArray.First(), this[i]) > 0)
                        break;
                    ++removeOverlapeedItemCounter;
                }

                if (removeOverlapeedItemCounter > 0)
                    RemoveRange(Count - removeOverlapeedItemCounter, removeOverlapeedItemCounter);

                if (_maxCapacity < addArray.Count() + Count)
                    RemoveRange(0, addArray.Count() + Count - _maxCapacity);

                // Count here is the index where the new items will start.
                notifyArg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                    addArray.ToArray(), Count);

                base.AddRange(addArray);
            }
            finally
            {
                WriteUnlock();
            }

            // The event fires after the lock is released, and the early return raises none;
            // trimmed items get no Remove notification.
            if (notifyArg != null)
                NotifyEvent(notifyArg);
        }

        /// <summary>
        /// Like AddRangeAndMerge without overlap removal: it keeps the newest capped items and
        /// drops the oldest existing ones to fit.
        /// </summary>
        public new void AddRange(IEnumerable<T> addArray)
        {
            WriteLock();
            NotifyCollectionChangedEventArgs notifyArg = null;
            try
            {
                if (addArray == null || addArray.Count() <= 0)
                    return;

                if (addArray.Count() > _maxCapacity)
                    addArray = addArray.Skip(addArray.Count() - _maxCapacity).ToList();

                if (_maxCapacity < addArray.Count() + Count)
                    RemoveRange(0, addArray.Count() + Count - _maxCapacity);

                notifyArg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                    addArray.ToArray(), Count);
                base.AddRange(addArray);
            }
            finally
            {
                WriteUnlock();
            }

            if (notifyArg != null)
                NotifyEvent(notifyArg);
        }

        /// <summary>
        /// Prepends older items by dropping leading existing items that are not greater than the
        /// last new item, so existing 5..10 with new 1..6 gives 1..10. Nothing is trimmed to the
        /// cap.
        /// </summary>
        public void InsertAtStartRangeAndMerge(IEnumerable<T> addArray, IComparer<T> comparer)
        {
            WriteLock();
            NotifyCollectionChangedEventArgs notifyArg = null;
            try
            {
                if (addArray == null || addArray.Count() <= 0 || comparer == null)
                    return;

                var removeOverlapeedItemCounter = 0;
                for (var i = 0; i < Count; ++i)
                {
                    if (comparer.Compare(addArray.Last(), this[i]) < 0)
                        break;
                    ++removeOverlapeedItemCounter;
                }

                if (removeOverlapeedItemCounter > 0)
                    RemoveRange(0, removeOverlapeedItemCounter);

                notifyArg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                    addArray.ToArray(), 0);
                InsertRange(0, addArray);
            }
            finally
            {
                WriteUnlock();
            }

            if (notifyArg != null)
                NotifyEvent(notifyArg);
        }

        /// <summary>
        /// The scan is the same, but on overlap this keeps the last overlapping existing item and
        /// drops the last new one: existing 5..10 with new 1..6 removes the existing 5 and the new
        /// 6, leaving 1..5 then 6..10.
        /// </summary>
        public void InsertAtStartRangeAndMerge2(IEnumerable<T> addArray, IComparer<T> comparer)
        {
            WriteLock();
            NotifyCollectionChangedEventArgs notifyArg = null;
            try
            {
                if (addArray == null || addArray.Count() <= 0 || comparer == null)
                    return;

                var removeOverlapeedItemCounter = 0;
                for (var i = 0; i < Count; ++i)
                {
                    if (comparer.Compare(addArray.Last(), this[i]) < 0)
                        break;
                    ++removeOverlapeedItemCounter;
                }
                var adArrayLst = addArray.ToList();
                if (removeOverlapeedItemCounter > 0)
                {
                    adArrayLst.RemoveAt(adArrayLst.Count - 1);
                    if (removeOverlapeedItemCounter > 1)
                        RemoveRange(0, removeOverlapeedItemCounter - 1);
                }

                notifyArg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                    adArrayLst.ToArray(), 0);
                InsertRange(0, adArrayLst);
            }
            finally
            {
                WriteUnlock();
            }

            if (notifyArg != null)
                NotifyEvent(notifyArg);
        }

        /// <summary>
        /// Prepends without merging or trimming; a range longer than the cap is ignored and raises
        /// no event.
        /// </summary>
        public void InsertAtStartRange(IEnumerable<T> addArray)
        {
            WriteLock();
            NotifyCollectionChangedEventArgs notifyArg = null;
            try
            {
                if (addArray == null || addArray.Count() <= 0)
                    return;
                if (addArray.Count() > _maxCapacity)
                    return;

                notifyArg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                    addArray.ToArray(), 0);
                InsertRange(0, addArray);
            }
            finally
            {
                WriteUnlock();
            }

            if (notifyArg != null)
                NotifyEvent(notifyArg);
        }

        /// <summary>
        /// Reads take no lock. A write outside 0..Count-1 is ignored without throwing, and an
        /// in-range write raises Replace with the old and new items.
        /// </summary>
        public new T this[int idx]
        {
            get { return base[idx]; }
            set
            {
                WriteLock();
                NotifyCollectionChangedEventArgs notifyArg = null;
                try
                {
                    if (idx >= 0 && idx < Count)
                    {
                        notifyArg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                            newItem: value, oldItem: base[idx], index: idx);
                        base[idx] = value;
                    }
                }
                finally
                {
                    WriteUnlock();
                }

                if (notifyArg != null)
                    NotifyEvent(notifyArg);
            }
        }

        public new void Add(T item)
        {
            WriteLock();
            NotifyCollectionChangedEventArgs notifyArg = null;
            try
            {
                // Trims only once Count exceeds 1.2 times the cap: with a cap of 1000 the list
                // reaches 1201, then the next Add cuts it back to 1000 and appends.
                TruncateArrays(_maxCapacity);

                notifyArg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new[] { item }, Count);
                base.Add(item);
            }
            finally
            {
                WriteUnlock();
            }

            if (notifyArg != null)
                NotifyEvent(notifyArg);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void NotifyEvent(NotifyCollectionChangedEventArgs notifyArg)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, notifyArg);
        }

        private void TruncateArrays(int maxLen)
        {
            // Removes from the front, the oldest end, down to exactly maxLen.
            if (Count > maxLen + maxLen * 0.2)
                RemoveRange(0, Count - maxLen);
        }

        /// <summary>
        /// Returns the element of the cache collection with index 0. It has the specified value of the time parameter.
        /// </summary>
        public T FirsValue
        {
            get
            {
                ReadLock();
                try
                {
                    // An empty cache makes this throw ArgumentOutOfRangeException, whereas
                    // LastValue returns default.
                    return this[0];
                }
                finally
                {
                    ReadUnlock();
                }
            }
        }

        /// <summary>
        /// Returns the element of the cache collection with index Count - 1. It has the specified value of the time parameter.
        /// </summary>
        public T LastValue
        {
            get
            {
                ReadLock();
                var elm = this.LastOrDefault();
                ReadUnlock();
                return elm;
            }
        }

        public bool TryGet2LastValues(out T prevValue, out T lastValue)
        {
            ReadLock();
            lastValue = this.LastOrDefault();
            // With one item both outputs are that item; with none both are default and the result
            // is false.
            prevValue = Count > 1 ? this[Count - 2] : lastValue;
            var retVal = Count > 0;
            ReadUnlock();
            return retVal;
        }

        public bool TryGetLastValue(out T lastValue)
        {
            ReadLock();
            lastValue = this.LastOrDefault();
            var result = Count > 0;
            ReadUnlock();
            return result;
        }

        /// <summary>
        /// While an external lock is held, ReadLock, WriteLock and their unlocks do nothing, so
        /// internal operations run under the caller's lock. The flag is kept per thread, so other
        /// threads still lock.
        /// </summary>
        public void ExternalWriteLock()
        {
            // A timeout of -1 waits indefinitely. The flag and lock ownership are per thread, so
            // the matching unlock must run on the same thread.
            _locker.TryEnterWriteLock(-1);
            _externalLocked.Value = true;
        }

        public void ExternalReadLock()
        {
            _locker.TryEnterReadLock(-1);
            _externalLocked.Value = true;
        }

        public void ExternalWriteUnLock()
        {
            _externalLocked.Value = false;
            _locker.ExitWriteLock();
        }

        public void ExternalReadUnLock()
        {
            _externalLocked.Value = false;
            _locker.ExitReadLock();
        }

        public void ReadLock() { if (!_externalLocked.Value) _locker.TryEnterReadLock(-1); }
        public void ReadUnlock() { if (!_externalLocked.Value) _locker.ExitReadLock(); }
        /// <summary>
        /// The Try methods use a zero timeout, return at once and ignore the external flag; a true
        /// result must be followed by the matching unlock.
        /// </summary>
        public bool TryReadLock() { return _locker.TryEnterReadLock(0); }
        /// <summary>
        /// IsReadLockHeld and IsWriteLockHeld report only the calling thread's hold.
        /// </summary>
        public bool IsReadLocked() { return _locker.IsReadLockHeld; }

        public void WriteLock() { if (!_externalLocked.Value) _locker.TryEnterWriteLock(-1); }
        public void WriteUnlock() { if (!_externalLocked.Value) _locker.ExitWriteLock(); }
        public bool TryWriteLock() { return _locker.TryEnterWriteLock(0); }
        public bool IsWriteLocked() { return _locker.IsWriteLockHeld; }
    }
}
