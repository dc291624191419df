/*
 * Buffers trade transactions that arrive one at a time or as a whole batch, and hands them to a
 * consumer in one piece under a single lock. A caller first calls IsCanPushTradeTransaction, which
 * claims the busy flag. It then drains the buffer with GetCollectedTransactions, which keeps the
 * flag claimed only when it returns a non-empty list. If too many single transactions pile up, the
 * queue is dropped and later single adds are ignored until the stop is reset or Clear runs.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.DataModel.Components.TraidingData
{
    public class HistoryBuffer
    {
        private const bool IsLogging = true;

        private object _locker = new object();
        private List<TradeTransaction> _regularTradeTransactions = new List<TradeTransaction>();
        private List<TradeTransaction> _massTradeTransactions = new List<TradeTransaction>();

        /// <summary>
        /// True from a successful push check until a drain returns an empty list; while it is true,
        /// push checks answer false.
        /// </summary>
        private bool _isUiBusy;
        /// <summary>
        /// Set when the single queue overflowed; it blocks single adds and push checks.
        /// </summary>
        private bool _isStopHistoryUpdating;

        /// <summary>
        /// Passing true lifts an earlier overflow stop before the check, which is the way to resume
        /// after an overflow without Clear.
        /// </summary>
        public bool IsCanPushTradeTransaction(bool isResetStopHistoryUpdating = false)
        {
            lock (_locker)
            {
                var result = false;
                if (isResetStopHistoryUpdating)
                {
                    _isStopHistoryUpdating = false;
                }

                // Data from NewTradeTransactionReport
                if (!_isUiBusy && !_isStopHistoryUpdating)
                {
                    _isUiBusy = true;
                    result = true;
                }

                return result;
            }
        }

        public void AddSimpleTransactionToBuffer(TradeTransaction tt)
        {
            lock (_locker)
            {
                if (_isStopHistoryUpdating)
                {
                    return;
                }

                _regularTradeTransactions.Add(tt);
            }
        }

        public void AddMasseTransactionToBuffer(List<TradeTransaction> transactions)
        {
            lock (_locker)
            {
                // This replaces the list rather than appending to it, so a batch not yet drained
                // is lost; the caller's list instance is kept.
                _massTradeTransactions = transactions;
            }
        }

        public List<TradeTransaction> GetCollectedTransactions(out bool isStopHistoryUpdating)
        {
            lock (_locker)
            {
                _isUiBusy = false;
                isStopHistoryUpdating = false;
                var tradeTransactions = new List<TradeTransaction>();

                // Data from GetTradeTransactionReportResponse
                if (_massTradeTransactions.Count > 0)
                {
                    // Count = 0 if cancel the requests by button StopBacktest => Loader.Clear()
                    _isUiBusy = true; // Doing lock UI with setting this flag if count > 0
                    // The batch takes priority, and single transactions stay queued for a later
                    // drain.
                    tradeTransactions = _massTradeTransactions;
                    _massTradeTransactions = new List<TradeTransaction>();

                    return tradeTransactions;
                }

                // Data from NewTradeTransactionReport
                if (_regularTradeTransactions.Count > 0)
                {
                    // Above the threshold, the whole queue is discarded and an empty list is
                    // returned with isStopHistoryUpdating true, so the caller knows history was
                    // skipped.
                    if (_regularTradeTransactions.Count > Constants.QueueCountToStopHistoryUpdating)
                    {
                        _isStopHistoryUpdating = isStopHistoryUpdating = true;
                        _regularTradeTransactions = new List<TradeTransaction>();

                        // Do not load trade history
                    }
                    else
                    {
                        _isUiBusy = true; // Doing lock UI with setting this flag if count > 0
                        tradeTransactions = _regularTradeTransactions;
                        _regularTradeTransactions = new List<TradeTransaction>();
                        return tradeTransactions;
                    }
                }

                // Reached when nothing was queued or after an overflow; _isUiBusy stays false, so
                // the next push check succeeds unless the stop flag blocks it.
                return tradeTransactions;
            }
        }

        public void Clear()
        {
            lock (_locker)
            {
                _regularTradeTransactions.Clear();
                _massTradeTransactions.Clear();
                _isUiBusy = false;
                // Both flags are reset, so the next push check succeeds and single adds are
                // accepted again.
                _isStopHistoryUpdating = false;
            }
        }
    }
}
