/*
 * Exposes the terminal's trade and contingent-trigger history to the algo side as paged
 * asynchronous enumerators. Each Get method maps the request options to a time direction and a
 * skip flag. It then wraps a deferred controller enumerator call and a ToAlgo converter in
 * AlgoAsyncPagedEnumerator. That enumerator opens the controller enumerator on the first page.
 * Each GetNextPage call runs on the thread pool and reads up to 1000 converted items. A lock
 * guards the pending and disposed flags so that only one page is read at a time.
 */
using System;
using System.Threading.Tasks;
using ZalraVo.Algo.Core;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using reports = ZalraVo.Terminal.Common.Reports;
using requests = ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.Common.Interfaces;
using System.Collections.Generic;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.Providers
{
    internal class AlgoTradeHistoryProvider : ITradeHistoryProvider
    {
        private readonly IController _controller;

        internal AlgoTradeHistoryProvider(IController controller)
        {
            _controller = controller;
        }

        public IAsyncPagedEnumerator<TradeReportInfo> GetTradeHistory(UtcTicks? from, UtcTicks? to, HistoryRequestOptions options)
        {
            // RangeOrderedNewToOld selects Backward; without that flag the results run Forward.
            var direction = options.HasFlag(HistoryRequestOptions.RangeOrderedNewToOld)
                ? requests.TimeDirection.Backward
                : requests.TimeDirection.Forward;
            var skipCancelled = options.HasFlag(HistoryRequestOptions.SkipCanceled);

            // The controller call sits in a lambda, so no enumerator is opened until the first
            // page is requested.
            return new AlgoAsyncPagedEnumerator<reports.TradeTransaction, TradeReportInfo>(
                () => _controller.GetTradeTransactionsEnumerator(direction, from?.ToUtcDateTime(), to?.ToUtcDateTime(), skipCancelled, true),
                TradeReportConverter);
        }

        public IAsyncPagedEnumerator<TriggerReportInfo> GetTriggerHistory(UtcTicks? from, UtcTicks? to, HistoryRequestOptions options)
        {
            var direction = options.HasFlag(HistoryRequestOptions.RangeOrderedNewToOld)
                ? requests.TimeDirection.Backward
                : requests.TimeDirection.Forward;
            var skipFailed = options.HasFlag(HistoryRequestOptions.SkipFailed);

            return new AlgoAsyncPagedEnumerator<reports.ContingentOrderTriggerReport, TriggerReportInfo>(
                () => _controller.GetContingentOrderTriggerReportsEnumerator(direction, from?.ToUtcDateTime(), to?.ToUtcDateTime(), skipFailed, true),
                TriggetReportConverter);
        }

        /// <summary>
        /// The converters are static, so a single delegate instance is shared by every enumerator.
        /// </summary>
        private static readonly Func<reports.TradeTransaction, TradeReportInfo> TradeReportConverter =
            tt => tt.ToAlgo();

        private static readonly Func<reports.ContingentOrderTriggerReport, TriggerReportInfo> TriggetReportConverter =
            r => r.ToAlgo();

        private class AlgoAsyncPagedEnumerator<TTerminal, TAlgo> : IAsyncPagedEnumerator<TAlgo>
        {
            private const int PageSize = 1000;

            private readonly object _syncRoot = new object();
            private readonly Func<IEnumerator<TTerminal>> _getEnumerator;
            private readonly Func<TTerminal, TAlgo> _converter;

            private bool _pending;
            private bool _disposed;
            private IEnumerator<TTerminal> _enumerator;

            public AlgoAsyncPagedEnumerator(
                Func<IEnumerator<TTerminal>> getEnumerator,
                Func<TTerminal, TAlgo> converter)
            {
                _getEnumerator = getEnumerator;
                _converter = converter;
            }

            public Task<List<TAlgo>> GetNextPage()
            {
                return Task.Run(() =>
                {
                    lock (_syncRoot)
                    {
                        if (_disposed)
                            throw new Exception("Can't use disposed enumerator");

                        // A second concurrent call throws instead of waiting, so callers must
                        // await each page before asking for the next.
                        if (_pending)
                            throw new Exception("Can't get more than one page at a time");

                        _pending = true;

                        // The enumerator is opened once and reused, so each page continues from
                        // where the previous one stopped.
                        if (_enumerator == null)
                            _enumerator = _getEnumerator();
                    }

                    try
                    {
                        var result = new List<TAlgo>(PageSize);
                        int count = 0;

                        // If the factory returned null, every page is an empty list.
                        if (_enumerator != null)
                        {
                            // A full page holds 1000 items. A null Current after MoveNext ends the
                            // page early, so a short or empty list is the last one read.
                            while (count < PageSize)
                            {
                                _enumerator.MoveNext();
                                if (_enumerator.Current == null)
                                    break;

                                result.Add(_converter(_enumerator.Current));
                                count++;
                            }
                        }

                        return result;
                    }
                    finally
                    {
                        // _pending is cleared even when the enumerator or the converter throws, so
                        // one failed page does not block later calls.
                        lock (_syncRoot)
                        {
                            _pending = false;
                        }
                    }
                });
            }

            /// <summary>
            /// Repeated calls return early once _disposed is set. An exception from the underlying
            /// enumerator's Dispose is logged instead of thrown.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    lock (_syncRoot)
                    {
                        if (_disposed)
                            return;

                        _disposed = true;
                        _enumerator?.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    LoggerClass.Instance.Error(LogSource.ChartUI, $"Failed to dispose {nameof(AlgoAsyncPagedEnumerator<TTerminal, TAlgo>)}: {ex}");
                }
            }
        }
    }
}
