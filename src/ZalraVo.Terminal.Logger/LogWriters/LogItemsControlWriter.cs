/*
 * Collects messages for an on-screen list. Writers on any thread push items onto a pending stack
 * under _updateSync and start a dispatcher timer. The timer tick then moves the pending items into
 * the bound collection, newest first, trimming the oldest when MaxItems is exceeded. Messages
 * whose source is not in _includedSources are dropped before any work is done. The filter is set
 * from a bit mask, either as the included sources or as their complement.
 */
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Logger.LogWriters
{
    public class LogItemsControlWriter : ILogWriter
    {
        private int MaxItems { get; set; }

        private int CutItems { get; set; }

        private int MaxWithoutCutItems { get; set; }

        public void SetIncludedSources(int input)
        {
            var includedSources = new HashSet<LogSource>();

            // Every LogSource value is tested against the mask, so the resulting set holds exactly
            // the sources that pass IsInMask.
            foreach(LogSource i in Enum.GetValues(typeof(LogSource)))
            {
                if (IsInMask(input, i))
                {
                    includedSources.Add(i);
                }   
            }

            _includedSources = includedSources;
        }

        public void SetExcludedSources(int input)
        {
            var includedSources = new HashSet<LogSource>();

            foreach (LogSource i in Enum.GetValues(typeof(LogSource)))
            {
                // Same test inverted: the mask names the sources to hide, and the set keeps the
                // rest.
                if (!IsInMask(input, i))
                {
                    includedSources.Add(i);
                }
            }

            _includedSources = includedSources;
        }

        /// <summary>
        /// The low nine bits of the mask are the first sources, one bit each; the number above
        /// them names one later source (see LogSource).
        /// </summary>
        private static bool IsInMask(int mask, LogSource source)
        {
            var value = (int)source;
            // Below API, every bit of the source's value must be set in the mask. From API on,
            // ANDing with -(int)API keeps, for a power-of-two API, only the bits from API's bit
            // upward, and that part must equal the source exactly. So the upper part selects one
            // source, not a set.
            return value < (int)LogSource.API ? (mask & value) == value : (mask & -(int)LogSource.API) == value;
        }

        #region class Item

        public class Item
        {
            private readonly string _dateTimeFormat;

            public Item(string dateTimeFormat)
            {
                _dateTimeFormat = dateTimeFormat;
            }

            public LogSource Source { get; set; }

            public LoggingLevel SeverityLevel { get; set; }

            public int SeverityId => (int)SeverityLevel;

            public DateTime Time { get; set; }

            public string Message { get; set; }

            /// <summary>
            /// Formatted with the writer's date/time format passed in at creation.
            /// </summary>
            public string TimeStr => Time.ToString(_dateTimeFormat);
        }

        #endregion class Item()


        #region field

        private readonly ObservableCollectionExtended<Item> _items = new ObservableCollectionExtended<Item>();

        /// <summary>
        /// A stack, so enumeration yields the newest item first. That order is what the tick
        /// inserts at the top.
        /// </summary>
        private Stack<Item> _itemsToAdd = new Stack<Item>();
        
        private System.Windows.Threading.DispatcherTimer _itemsUpdateTimer;

        private readonly object _updateSync = new object();

        #endregion field

        #region construction

        public LogItemsControlWriter(int maxItems, TradeTimeKind tradeTimeKind, string dateTimeFormat, System.Windows.Threading.Dispatcher dispatcher)
        {
            MaxItems = maxItems;
            // With 1000 max items, 200 are cut and 800 remain after a trim. Trimming in bulk
            // avoids removing items on every tick.
            CutItems = MaxItems / 5;
            MaxWithoutCutItems = MaxItems - CutItems;
            _tradeTimeKind = tradeTimeKind;
            _dateTimeFormat = dateTimeFormat;
            _dispatcher = dispatcher;
            IncludeAllSources();

            // The timer is bound to the given dispatcher, so Tick and every change to Items run on
            // that dispatcher's thread. It starts stopped, and WriteToLog starts it.
            _itemsUpdateTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal, _dispatcher);
            _itemsUpdateTimer.Interval = TimeSpan.FromMilliseconds(Common.Constants.JournalUpdateIntervalInMilliseconds);
            _itemsUpdateTimer.Tick += ItemsUpdateTimer_Tick;
        }

        private void IncludeAllSources()
        {
            _includedSources = new HashSet<LogSource>((LogSource[])Enum.GetValues(typeof(LogSource)));
        }

        #endregion construction

        public ObservableCollectionExtended<Item> Items => _items;


        private void ItemsUpdateTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                lock (_updateSync)
                {
                    // The tick runs once per burst. The next WriteToLog restarts the timer.
                    _itemsUpdateTimer.Stop();

                    #region FIFO

                    IEnumerable<Item> itemsToInsert;
                    int countOfItemsToInsert;

                    // Only the newest MaxItems pending items are kept, and older pending ones are
                    // discarded by the Clear below. A MaxItems of zero or less means no limit.
                    if (MaxItems > 0 && _itemsToAdd.Count > MaxItems)
                    {
                        countOfItemsToInsert = MaxItems;
                        itemsToInsert = _itemsToAdd.Take(MaxItems);
                    }
                    else
                    {
                        countOfItemsToInsert = _itemsToAdd.Count;
                        itemsToInsert = _itemsToAdd;
                    }

                    if (MaxItems > 0 && _items.Count + countOfItemsToInsert > MaxItems)
                    {
                        // Example with MaxItems 1000, 950 shown and 100 new: 1050 exceeds 1000, so
                        // 1050 - 800 = 250 of the oldest (at the end) are removed, leaving 700
                        // plus 100 = 800.
                        int removeCount = _items.Count + countOfItemsToInsert - MaxWithoutCutItems;
                        if (removeCount < _items.Count)
                            _items.RemoveRange(_items.Count - removeCount, removeCount);
                        else
                            _items.Clear();
                    }
                    #endregion

                    // Inserting at index 0 in stack order keeps the collection newest-first.
                    _items.InsertRange(0, itemsToInsert);
                    _itemsToAdd.Clear();
                }
            }
            catch
            {
            }
        }

        private readonly TradeTimeKind _tradeTimeKind;
        private readonly string _dateTimeFormat;
        /// <summary>
        /// Replaced as a whole, never changed in place, so writers on other threads read a
        /// complete set.
        /// </summary>
        private HashSet<LogSource> _includedSources;
        private readonly System.Windows.Threading.Dispatcher _dispatcher;

        public void WriteToLog(LogSource level, LoggingLevel severityLevel, string format, params object[] args)
        {
            // Filtering happens before formatting, so hidden sources cost nothing further.
            if (!_includedSources.Contains(level))
                return;

            // Formatted on the caller's thread, and the time is taken here, so each item records
            // when it was logged, not when it is shown.
            var msg = args != null ? string.Format(format, args) : format;

            Item item = new Item(_dateTimeFormat) { Source = level, SeverityLevel = severityLevel, Message = msg, Time = TimeCommon.Now(_tradeTimeKind) };

            lock (_updateSync)
            {
                // Pushing and starting the timer under the same lock as the tick means an item
                // pushed during a drain waits for the next tick.
                _itemsToAdd.Push(item);

                if (!_itemsUpdateTimer.IsEnabled)
                    _itemsUpdateTimer.Start();
            }

        }
    }
}
