/*
 * Buffers contingent-order trigger reports with the same busy and overflow rules as the trade
 * buffer. A push check claims the busy flag. A drain then returns the pending batch, or else the
 * single queue, keeping the flag claimed only for a non-empty result. Overflowing the single queue
 * discards it and blocks further single reports until the stop is reset or Clear runs.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.BusinessAdapter;
using ZalraVo.Terminal.Common.Reports;

namespace ZalraVo.Terminal.DataModel.Components.TraidingData
{
    public class TriggerHistoryBuffer
    {
        private const bool IsLogging = true;

        private object _locker = new object();
        private List<ContingentOrderTriggerReport> _regularReports = new List<ContingentOrderTriggerReport>();
        private List<ContingentOrderTriggerReport> _massReports = new List<ContingentOrderTriggerReport>();

        private bool _isUiBusy;
        private bool _isStopHistoryUpdating;

        /// <summary>
        /// A true argument clears a previous overflow stop first; the result is true only if this
        /// call claimed the busy flag.
        /// </summary>
        public bool IsCanPushReport(bool isResetStopHistoryUpdating = false)
        {
            lock (_locker)
            {
                var result = false;
                if (isResetStopHistoryUpdating)
                {
                    _isStopHistoryUpdating = false;
                }

                if (!_isUiBusy && !_isStopHistoryUpdating)
                {
                    _isUiBusy = true;
                    result = true;
                }

                return result;
            }
        }

        public void AddSimpleReportToBuffer(ContingentOrderTriggerReport report)
        {
            lock (_locker)
            {
                // While stopped after an overflow, each single report is dropped silently.
                if (_isStopHistoryUpdating)
                {
                    return;
                }

                _regularReports.Add(report);
            }
        }

        public void AddMassReportsToBuffer(List<ContingentOrderTriggerReport> reports)
        {
            lock (_locker)
            {
                // A pending batch that has not been drained is overwritten, not merged.
                _massReports = reports;
            }
        }

        public List<ContingentOrderTriggerReport> GetCollectedReports(out bool isStopHistoryUpdating)
        {
            lock (_locker)
            {
                // The flag is released up front and re-claimed below only when a non-empty list
                // goes back to the caller.
                _isUiBusy = false;
                isStopHistoryUpdating = false;
                var reports = new List<ContingentOrderTriggerReport>();

                if (_massReports.Count > 0)
                {
                    // Count = 0 if cancel the requests by button StopBacktest => Loader.Clear()
                    _isUiBusy = true; // Doing lock UI with setting this flag if count > 0
                    // Single reports are left in place when a batch is returned.
                    reports = _massReports;
                    _massReports = new List<ContingentOrderTriggerReport>();

                    return reports;
                }

                if (_regularReports.Count > 0)
                {
                    // Above the threshold, the queue is dropped and an empty list is returned with
                    // the out flag true.
                    if (_regularReports.Count > Constants.QueueCountToStopHistoryUpdating)
                    {
                        _isStopHistoryUpdating = isStopHistoryUpdating = true;
                        _regularReports = new List<ContingentOrderTriggerReport>();

                        // Do not load trigger history
                    }
                    else
                    {
                        _isUiBusy = true; // Doing lock UI with setting this flag if count > 0
                        reports = _regularReports;
                        _regularReports = new List<ContingentOrderTriggerReport>();
                        return reports;
                    }
                }

                // An empty result keeps the busy flag released.
                return reports;
            }
        }

        public void Clear()
        {
            lock (_locker)
            {
                // This empties the current list objects in place, including a batch list that a
                // caller handed in.
                _regularReports.Clear();
                _massReports.Clear();
                _isUiBusy = false;
                _isStopHistoryUpdating = false;
            }
        }
    }
}
