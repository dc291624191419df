/*
 * Holds one cached value of type T, the UTC time it was stored, and a flag for an outstanding
 * request. Reset puts all three back to the state a new entry starts in.
 */
using System;

namespace ZalraVo.Terminal.DataModel.Components.MobileHub
{
    internal class CacheEntry<T>
    {
        public T Data { get; private set; }

        public DateTime TimeUtc { get; private set; }

        public bool PendingRequest { get; private set; }

        internal CacheEntry()
        {
            // DateTime.MinValue marks an entry that has never been filled, and Reset restores the
            // same value.
            TimeUtc = DateTime.MinValue;
        }

        internal void UpdateData(T data, DateTime timeUtc)
        {
            Data = data;
            TimeUtc = timeUtc;
        }

        internal void UpdateTime(DateTime timeUtc)
        {
            TimeUtc = timeUtc;
        }

        internal void UpdatePendingRequest(bool pendingRequest)
        {
            PendingRequest = pendingRequest;
        }

        internal void Reset()
        {
            Data = default(T);
            PendingRequest = false;
            TimeUtc = DateTime.MinValue;
        }
    }
}
