using System;
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Symbols whose bar history is loaded one at a time; all list access is under _barInfoLocker.
    /// </summary>
    public class BarInfoCollection
    {
        private object _barInfoLocker = new object();
        private List<BarInfo> _barInfoCollection = new List<BarInfo>();

        /// <summary>
        /// Null means not yet captured; the next read of Today takes the current UTC date.
        /// </summary>
        private DateTime? _today;
        public DateTime Today
        {
            get
            {
                if (!_today.HasValue)
                {
                    _today = DateTime.UtcNow.Date;
                }
                return _today.Value;
            }
            set { _today = value; }
        }


        /// <summary>
        /// A non-empty collection ignores the new list and keeps its Today; duplicate names become
        /// separate entries.
        /// </summary>
        public void AddRangeIfEmpty(List<string> symbols)
        {
            lock (_barInfoLocker)
            {
                if (_barInfoCollection.Count == 0)
                {
                    foreach (var s in symbols)
                    {
                        var info = new BarInfo(s);
                        _barInfoCollection.Add(info);
                    }

                    // Today is pinned to the date on which the list was filled.
                    _today = DateTime.UtcNow.Date;
                }
            }
        }

        /// <summary>
        /// The returned BarInfo is the live entry; changes to it happen outside the lock.
        /// </summary>
        public BarInfo GetById(long id)
        {
            lock (_barInfoLocker)
            {
                foreach (var i in _barInfoCollection)
                {
                    if (i.Id == id)
                    {
                        return i;
                    }
                }
            }

            //if search is mismatch, it is better to return Null and check it. If we return new BarInfo("") it will create Infinity Loop 
            return null;
        }

        /// <summary>
        /// Entries are scanned in insertion order, so symbols load in the order they were added.
        /// </summary>
        public BarInfo GetFirstNotInitialised()
        {
            lock (_barInfoLocker)
            {
                foreach (var i in _barInfoCollection)
                {
                    if (!i.IsInitialised)
                    {
                        return i;
                    }
                }
            }

            //if search is mismatch, it is better to return Null and check it. If we return new BarInfo("") it will create Infinity Loop 
            return null;
        }

        /// <summary>
        /// Today is reset too, so the next fill or read captures a fresh date.
        /// </summary>
        public void Clear()
        {
            lock (_barInfoLocker)
            {
                _barInfoCollection.Clear();
                _today = null;
            }
        }

        /// <summary>
        /// Entries and Today are kept; only the flags are reset, so loading restarts from the first
        /// symbol.
        /// </summary>
        public void ClearIsInitialised()
        {
            lock (_barInfoLocker)
            {
                foreach (var i in _barInfoCollection)
                {
                    i.IsInitialised = false;
                }
            }
        }
    }
}
