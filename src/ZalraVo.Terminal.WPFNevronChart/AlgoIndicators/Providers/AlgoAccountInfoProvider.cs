/*
 * Converts the terminal controller's account data and notifications into algo domain objects and
 * re-raises them as events. Execution and net-position reports first invalidate the matching
 * cached list, then raise their event. GetOrders and GetPositions build their lists from the
 * controller's caches on first use and keep them until the next reset. Each list has a version
 * counter, guarded by a reader-writer lock, so a list fetched while a reset happens is returned to
 * the caller but not stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZalraVo.Algo.Core;
using ZalraVo.Algo.Domain;
using AccountInfo = ZalraVo.Algo.Domain.AccountInfo;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.Providers
{
    internal class AlgoAccountInfoProvider : IAccountInfoProvider
    {
        private readonly IController _controller;

        /// <summary>
        /// Guards both cached lists and their version counters; every reset increments a version so
        /// a concurrent fetch can detect it.
        /// </summary>
        private readonly ReaderWriterLockSlim _algoCacheLocker = new ReaderWriterLockSlim();
        private List<OrderInfo> _algoOrders;
        private List<PositionInfo> _algoPositions;
        private int _algoOrdersVersion;
        private int _algoPositionsVersion;


        public event Action<BalanceOperation> BalanceUpdated;
        public event Action<OrderExecReport> OrderUpdated;
        public event Action<PositionExecReport> PositionUpdated;


        internal AlgoAccountInfoProvider(IController controller)
        {
            _controller = controller;
        }

        public void Dispose()
        {
        }

        internal void OnBalanceNotification(BalanceNotification info)
        {
            var operation = info.ToAlgo();
            // ToAlgo can yield null, in which case no event is raised.
            if (operation != null)
                BalanceUpdated?.Invoke(operation);
        }

        internal void OnExecutionReport(ExecutionReport executionReport)
        {
            // The order cache is cleared before raising, so a handler that calls GetOrders
            // rebuilds from the controller instead of reading the old list.
            ResetAlgoOrders();

            OrderExecReport update = executionReport.ToAlgo();
            if (update != null)
                OrderUpdated?.Invoke(update);
        }

        internal void OnNetPositionsReport(NetPositionsUpdatedEventArgs e)
        {
            // Reports without a position are dropped without touching the position cache.
            if (e?.Report == null || e.Report.Position == null)
            {
                return;
            }
            // Only create, modify and close reports invalidate the cache and raise
            // PositionUpdated; any other type returns here.
            switch (e.Report.PosReportType)
            {
                case Terminal.Common.Reports.PosReportType.CreatePosition:
                case Terminal.Common.Reports.PosReportType.ModifyPosition:
                case Terminal.Common.Reports.PosReportType.ClosePosition:
                    break;

                default:
                    return;
            }
            ResetAlgoPositions();
            var update = e.Report.ToAlgo();
            if (update != null)
                PositionUpdated?.Invoke(update);
        }

        internal void ResetCache()
        {
            using (_algoCacheLocker.WriterLock())
            {
                _algoOrders = null;
                _algoPositions = null;
                // Incrementing both versions stops any fetch already in progress, which read the
                // old version, from storing its result.
                _algoOrdersVersion++;
                _algoPositionsVersion++;
            }
        }

        private void ResetAlgoOrders()
        {
            using (_algoCacheLocker.WriterLock())
            {
                _algoOrders = null;
                _algoOrdersVersion++;
            }
        }

        private void ResetAlgoPositions()
        {
            using (_algoCacheLocker.WriterLock())
            {
                _algoPositions = null;
                _algoPositionsVersion++;
            }
        }

        public AccountInfo GetAccountInfo()
        {
            var info = _controller.GetAccountInfo();
            // With no account info from the controller, an empty account with zero balance in USD
            // is returned.
            if (info == null)
                return new AccountInfo(0, "USD", Enumerable.Empty<AssetInfo>());

            var state = _controller.GetAccountState();

            // When state is available, its balance and asset values are passed to the conversion;
            // otherwise the conversion uses the account info alone.
            if (state != null)
                return info.ToAlgo(state.Balance, state.Assets.Values);

            return info.ToAlgo();
        }

        public List<OrderInfo> GetOrders()
        {
            List<OrderInfo> cachedOrders = null;
            int ordersVersion = 0;
            // The list and its version are read together so the later comparison matches this
            // snapshot.
            using (_algoCacheLocker.ReaderLock())
            {
                cachedOrders = _algoOrders;
                ordersVersion = _algoOrdersVersion;
            }

            if (cachedOrders == null)
            {
                try
                {
                    // The fetch runs outside the writer lock so readers are not blocked by
                    // controller work; a snapshot fetched across a reset is not stored.
                    var orders = _controller.GetCacheOrders();
                    using (_algoCacheLocker.WriterLock())
                    {
                        // Another caller may have filled the cache during the fetch; its list is
                        // reused so callers share one instance.
                        if (_algoOrders != null)
                            cachedOrders = _algoOrders;
                        else if (orders != null)
                        {
                            cachedOrders = orders
                                .Where(ord => ord != null)
                                .Select(ord => ord.ToAlgo())
                                .ToList();
                            // For example, if version 3 was read and a reset raised it to 4 during
                            // the fetch, this caller still gets the list, but the cache stays null
                            // and the next call fetches again.
                            if (_algoOrdersVersion == ordersVersion)
                                _algoOrders = cachedOrders;
                        }
                    }
                }
                catch
                {
                }
            }

            // If the fetch threw or returned null, nothing was cached, so an empty list is
            // returned and the next call retries.
            return cachedOrders ?? new List<OrderInfo>();
        }

        /// <summary>
        /// Follows the same read, fetch and versioned-store steps as GetOrders, using net positions
        /// and their own version.
        /// </summary>
        public List<PositionInfo> GetPositions()
        {
            List<PositionInfo> cachedPos = null;
            int positionsVersion = 0;
            using (_algoCacheLocker.ReaderLock())
            {
                cachedPos = _algoPositions;
                positionsVersion = _algoPositionsVersion;
            }

            if (cachedPos == null)
            {
                try
                {
                    var nettings = _controller.GetCacheNetPositions();
                    using (_algoCacheLocker.WriterLock())
                    {
                        if (_algoPositions != null)
                            cachedPos = _algoPositions;
                        else if (nettings != null)
                        {
                            cachedPos = nettings
                                .Where(pos => pos != null)
                                .Select(pos => pos.ToAlgo())
                                .ToList();
                            // Storing only when the version is unchanged keeps a snapshot taken
                            // before a position report out of the cache.
                            if (_algoPositionsVersion == positionsVersion)
                                _algoPositions = cachedPos;
                        }
                    }

                }
                catch
                {
                }
            }

            // A failed or null fetch yields an empty list and leaves the cache empty for a retry.
            return cachedPos ?? new List<PositionInfo>();
        }
    }
}
