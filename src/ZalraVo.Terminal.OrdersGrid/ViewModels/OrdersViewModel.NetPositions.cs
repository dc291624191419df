/*
 * Keeps the orders grid in step with net-account trading data. Net-position updates and pending,
 * OBD and OTA order updates each arrive in batches, and rows in _ordersItems are added, refreshed
 * or removed under _ordersItemsLockObj; profit, margin and price then come from the current
 * AccountState. On gross accounts, a pending order's trailing-stop level is held by order id and
 * handed to the position that later appears under the same id. The per-symbol group summary
 * strings, the bulk reverse commands and the reselection of a row after a reverse also sit here.
 */
#pragma warning disable CA1416

using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.Events;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.OrdersGrid.Views;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid.Printing;
using System.Windows.Forms;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.OrdersGrid.Behaviors;
using ZalraVo.Terminal.Common.Delegates;
using System.Windows.Media.Media3D;

namespace ZalraVo.Terminal.OrdersGrid.ViewModels
{
    public partial class OrdersViewModel : CollectionViewModelBase<OrderViewModel>, IClipboardSupportable, ISupportServices, IQuoteSubscriber
    {
        #region Public interface
        /// <summary>
        /// With no command parameter, the click goes to ReverseOrderPressed and the symbol is
        /// remembered so SelectRowAfterReverse can reselect the new net row. With "ReverseAllBuy"
        /// or "ReverseAllSell", every position row on the same symbol and side is reversed in one
        /// call. Any other parameter, or an unknown account mode (IsGrossLogic null), does nothing.
        /// </summary>
        private void OrderVmOnReverseOrderPressed(Order order, bool isDblCkick, string commandParameter = null)
        {
            if (string.IsNullOrEmpty(commandParameter))
            {
                ReverseOrderPressed.Invoke(order, isDblCkick);

                // Stored only in net mode; see StoreSelectedRowSymbolName.
                StoreSelectedRowSymbolName(order.Symbol?.UniqueName);
            }
            else if (IsGrossLogic != null)
            {
                OrderSide side;

                if (commandParameter == "ReverseAllBuy")
                {
                    side = OrderSide.Buy;
                }
                else if (commandParameter == "ReverseAllSell")
                {
                    side = OrderSide.Sell;
                }
                else
                {
                    return;
                }

                // Rows are matched by symbol UniqueName and side. Example: ReverseAllSell on a row
                // whose symbol is X gathers the models of every sell position on X, and the
                // clicked row is one of them.
                var orders = OrdersItems
                    .Where(vm => vm is { IsPosition: true, Symbol: { } } && vm.Symbol.UniqueName == order.Symbol?.UniqueName && vm.Side == side)
                    .Select(vm => vm.Model)
                    .ToList();

                ReverseSeveralOrdersEvent(orders);
            }
        }

        /// <summary>
        /// In gross mode only, keeps the trailing-stop level of a pending order, keyed by OrderId.
        /// A later call for the same id overwrites the earlier level, so only the latest value
        /// survives until SetTrailingStopIfPositionAdded consumes it.
        /// </summary>
        private void StoreTrailingStopForPendingOrder(OrderViewModel order)
        {
            if (IsGrossLogic != null)
            {
                if (IsGrossLogic.Value && order.IsPending)
                {
                    if (_trailingStopPendingItems.ContainsKey(order.OrderId))
                    {
                        _trailingStopPendingItems[order.OrderId] = order.TrailingStopLevel;
                    }
                    else
                    {
                        _trailingStopPendingItems.Add(order.OrderId, order.TrailingStopLevel);
                    }
                }
            }
        }

        /// <summary>
        /// In gross mode, when a position row shows up whose OrderId has a remembered pending
        /// trailing stop, the level moves onto the position, which is then registered as a
        /// trailing-stop order and checked at once.
        /// </summary>
        private void SetTrailingStopIfPositionAdded(OrderViewModel order)
        {
            if (IsGrossLogic != null)
            {
                if (IsGrossLogic.Value)
                {
                    if (order.IsPosition)
                    {
                        if (_trailingStopPendingItems.ContainsKey(order.OrderId))
                        {
                            order.TrailingStopLastModifiedTime = DateTime.Now;
                            order.TrailingStopLevel = _trailingStopPendingItems[order.OrderId];
                            AddTrailingStopOrder(order);
                            // The entry is removed so that later updates of the same position do
                            // not apply the level again.
                            _trailingStopPendingItems.Remove(order.OrderId);
                            LoggerClass.Instance.DebugFormat(LogSource.TrailingStop, "Trailing Stop set: OrderId {0}, TrailingStopLevel {1}", order.OrderId, order.TrailingStopLevel);

                            FeedTick tick = _controller.GetLastTick(order.Symbol?.UniqueName);

                            // Evaluates the new stop against the last known tick for the symbol
                            // instead of waiting for the next quote.
                            ModifyOrderByTrailingStop(order, tick, true);
                        }
                    }
                }
            }
        }

        private static string SymbolFieldName = "SymbolName";

        /// <summary>
        /// Preset trailing-stop levels; the smallest one equals MinTrailingStopLevel.
        /// </summary>
        private static List<int> PredefinedTrailingStops = new List<int> { 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 100, 500, 1000 };

        static private int MinTrailingStopLevel = 5;

        #region Group By Symbol Mode Logic

        /// <summary>
        /// Holds the already formatted summary strings of one symbol group. Any field that was
        /// never stored stays null.
        /// </summary>
        private class GroupingBySymbolSummaryInfo
        {
            public string Volume { get; set; }

            public string GrossPl { get; set; }

            public string Commission { get; set; }

            public string Rebate { get; set; }

            public string Swap { get; set; }

            public string NetPl { get; set; }
        }

        /// <summary>
        /// Volume is the only value kept for both kinds of group: isPosition picks the positions or
        /// the pendings dictionary. The entry for a symbol is created on first use, so the Story*
        /// setters may be called in any order.
        /// </summary>
        public void StoryGrossVolumeSum(string symbolName, bool isPosition, string grossVolumeSum)
        {
            var summaryInfo = isPosition ? _groupingPositionsBySymbolSummaryInfo : _groupingPendingsBySymbolSummaryInfo;

            if (!summaryInfo.ContainsKey(symbolName))
            {
                summaryInfo.Add(symbolName, new GroupingBySymbolSummaryInfo());
            }

            summaryInfo[symbolName].Volume = grossVolumeSum;
        }

        /// <summary>
        /// Like the setters below, this writes only to the positions dictionary and creates the
        /// symbol entry if it is missing.
        /// </summary>
        public void StoryPositionGrossPlSum(string symbolName, string grossPlSum)
        {
            if (!_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                _groupingPositionsBySymbolSummaryInfo.Add(symbolName, new GroupingBySymbolSummaryInfo());
            }

            _groupingPositionsBySymbolSummaryInfo[symbolName].GrossPl = grossPlSum;
        }

        public void StoryPositionCommissionSum(string symbolName, string commission)
        {
            if (!_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                _groupingPositionsBySymbolSummaryInfo.Add(symbolName, new GroupingBySymbolSummaryInfo());
            }

            _groupingPositionsBySymbolSummaryInfo[symbolName].Commission = commission;
        }

        public void StoryPositionRebateSum(string symbolName, string rebate)
        {
            if (!_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                _groupingPositionsBySymbolSummaryInfo.Add(symbolName, new GroupingBySymbolSummaryInfo());
            }

            _groupingPositionsBySymbolSummaryInfo[symbolName].Rebate = rebate;
        }

        public void StoryPositionSwapSum(string symbolName, string swap)
        {
            if (!_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                _groupingPositionsBySymbolSummaryInfo.Add(symbolName, new GroupingBySymbolSummaryInfo());
            }

            _groupingPositionsBySymbolSummaryInfo[symbolName].Swap = swap;
        }

        public void StoryPositionNetPlSum(string symbolName, string netPl)
        {
            if (!_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                _groupingPositionsBySymbolSummaryInfo.Add(symbolName, new GroupingBySymbolSummaryInfo());
            }

            _groupingPositionsBySymbolSummaryInfo[symbolName].NetPl = netPl;
        }

        /// <summary>
        /// Returns null both for an unknown symbol and for a known symbol whose volume was never
        /// stored. The other getters behave the same way.
        /// </summary>
        public string GetGrossPositionVolumeSum(string symbolName)
        {
            if (_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                return _groupingPositionsBySymbolSummaryInfo[symbolName].Volume;
            }

            return null;
        }

        /// <summary>
        /// Reads the pendings dictionary, which only StoryGrossVolumeSum with isPosition false
        /// fills.
        /// </summary>
        public string GetGrossPendingVolumeSum(string symbolName)
        {
            if (_groupingPendingsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                return _groupingPendingsBySymbolSummaryInfo[symbolName].Volume;
            }

            return null;
        }

        public string GetGrossPositionGrossPlSum(string symbolName)
        {
            if (_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                return _groupingPositionsBySymbolSummaryInfo[symbolName].GrossPl;
            }

            return null;
        }

        public string GetGrossPositionCommissionSum(string symbolName)
        {
            if (_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                return _groupingPositionsBySymbolSummaryInfo[symbolName].Commission;
            }

            return null;
        }

        public string GetGrossPositionRebateSum(string symbolName)
        {
            if (_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                return _groupingPositionsBySymbolSummaryInfo[symbolName].Rebate;
            }

            return null;
        }

        public string GetGrossPositionSwapSum(string symbolName)
        {
            if (_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                return _groupingPositionsBySymbolSummaryInfo[symbolName].Swap;
            }

            return null;
        }

        public string GetGrossPositionNetPlSum(string symbolName)
        {
            if (_groupingPositionsBySymbolSummaryInfo.ContainsKey(symbolName))
            {
                return _groupingPositionsBySymbolSummaryInfo[symbolName].NetPl;
            }

            return null;
        }

        /// <summary>
        /// Expands groups only when the account is known to be gross and group-by-symbol is on;
        /// while IsGrossLogic is null nothing happens.
        /// </summary>
        public void ExpandGroupBySymbolIfGrossAccount()
        {
            if (IsGrossLogic != null)
            {
                if (IsGrossLogic.Value && IsGroupBySymbol)
                {
                    GrossOrdersService.ExpandEachVisibleGroupRow();
                }
            }
        }

        #endregion

        public ICommand ExportCommand => _exportCommand;
        #endregion

        public event EventHandler<TradesExportEventArgs>? ReportToDevexpress;

        /// <summary>
        /// The export itself is left to whoever handles ReportToDevexpress; exportTo is passed
        /// through unchanged.
        /// </summary>
        private void RaiseReportToDevexpress(string exportTo)
        {
            ReportToDevexpress?.Invoke(this, new TradesExportEventArgs { ExportTo = exportTo });
        }

        #region Net Orders
        /// <summary>
        /// Wraps the net position in a row, formats its time and adds it under the items lock.
        /// Profit is filled in from the current account state straight away rather than on the next
        /// account update.
        /// </summary>
        private void AddNetPosition(NetPosition pos)
        {
            var newItem = new NetPositionViewModel(pos);
            newItem.SetTimeFormat(Config.Instance.Window.DateTimeFormat);

            lock (_ordersItemsLockObj)
            {
                _ordersItems.Add(newItem);

                SubscribeToOrderVmEvents(newItem);

                UpdateNetPositionProfit(newItem, _currAccountState);
            }

            // Runs after the lock is released. It reselects the row if its symbol matches the one
            // stored by a reverse; otherwise it clears the stored name.
            SelectRowAfterReverse(newItem);
        }

        /// <summary>
        /// The position row is found by symbol UniqueName, and only the first match is refreshed.
        /// If no row exists, the change is logged and handled as an add, so a change that arrives
        /// before its add still shows up in the grid.
        /// </summary>
        private void ModifyNetPosition(NetPosition pos)
        {
            var item = _ordersItems.OfType<NetPositionViewModel>().FirstOrDefault(item => item.IsPosition && item.Symbol.UniqueName == pos.Symbol.UniqueName);
            if (item != null)
            {
                lock (_ordersItemsLockObj)
                {
                    item.Init(pos);
                    UpdateNetPositionProfit(item, _currAccountState);
                }
            }
            else
            {
                LoggerClass.Instance.DebugFormat(LogSource.OrdersGrid, "{0}: Can't modify {{{1}}}. Item not found", this, pos);
                AddNetPosition(pos);
            }
        }

        /// <summary>
        /// Searches OrderViewModel rows, which also covers NetPositionViewModel rows, and removes
        /// the first position row for the symbol. It also unsubscribes its events so the removed
        /// row raises nothing further. A missing row is only logged.
        /// </summary>
        private void DeleteNetPosition(NetPosition pos)
        {
            var item = _ordersItems.OfType<OrderViewModel>().FirstOrDefault(item => item.IsPosition && item.Symbol.UniqueName == pos.Symbol.UniqueName);
            if (item != null)
            {
                lock (_ordersItemsLockObj)
                {
                    _ordersItems.Remove(item);
                    UnsubscribeOfOrderVmEvents(item);
                }
            }
            else
            {
                LoggerClass.Instance.DebugFormat(LogSource.OrdersGrid, "{0}: Can't delete {{{1}}}. Item not found", this, pos);
            }
        }

        private void RemoveAllNetPositions()
        {
            ClearOrders();
        }

        /// <summary>
        /// Ignores the whole batch while the account info is invalid. Updates are applied in list
        /// order between BeginUpdate and EndUpdate, so the grid refreshes once per batch. This
        /// method locks _ordersItems itself, while the per-item methods lock _ordersItemsLockObj.
        /// </summary>
        private void OnTradingNetPositionsUpdate(List<ItemsUpdatedEventArgs<NetPosition>> lstPos)
        {
            if (!_accountInfo.IsValid)
                return;

            BeginUpdate();

            lock (_ordersItems)
            {
                foreach (var e in lstPos)
                {
                    switch (e.Action)
                    {
                        case UpdateAction.Add:
                            // Add and Change read NewItems, Remove reads OldItems, and RemoveAll
                            // ignores both and delegates to ClearOrders.
                            foreach (var p in e.NewItems)
                                AddNetPosition(p);
                            break;
                        case UpdateAction.Change:
                            foreach (var p in e.NewItems)
                                ModifyNetPosition(p);
                            break;
                        case UpdateAction.Remove:
                            foreach (var p in e.OldItems)
                                DeleteNetPosition(p);
                            break;
                        case UpdateAction.RemoveAll:
                            RemoveAllNetPositions();
                            break;
                    }
                }
            }

            EndUpdate();

            // Group expansion and the item count are refreshed only after EndUpdate, once the rows
            // are final.
            ExpandGroupsOnOrdersUpdate();

            UpdateTotalItemsCount();
        }

        #endregion

        #region Orders

        /// <summary>
        /// Handles only pending, OBD and OTA orders, because positions arrive through
        /// OnTradingNetPositionsUpdate. The trading-data read lock is held across the whole switch,
        /// so the orders read from the event stay consistent while rows are updated.
        /// </summary>
        private void UpdateOrdersForNet(ItemsUpdatedEventArgs<Order> e)
        {
            BeginUpdate();

            _tradingData.GetLockRoot().ReadLock();

            switch (e.Action)
            {
                case UpdateAction.Add:
                    foreach (var order in e.NewItems)
                    {
                        if (order.IsPending || order.IsObd || order.IsOta)
                        {
                            ModifyOrderForNet(order);
                        }
                    }
                    break;

                case UpdateAction.Change:
                    foreach (var order in e.NewItems)
                    {
                        if (order.IsPending || order.IsObd || order.IsOta)
                        {
                            ModifyOrderForNet(order);
                        }
                    }
                    break;

                case UpdateAction.Remove:
                case UpdateAction.RemoveAll:
                    foreach (var order in e.OldItems)
                    {
                        Order item = order;
                        // On removal, OBD and OTA orders are dropped only when they are market
                        // orders, while Add and Change accept them of any type. Pending orders are
                        // removed regardless of type. Remove and RemoveAll both walk OldItems.
                        if (item.IsPending || (item.Type == OrderType.Market && (item.IsObd || item.IsOta)))
                        {
                            DeleteOrder(order);
                        }
                    }
                    break;
            }

            _tradingData.GetLockRoot().ReadUnlock();

            EndUpdate();

            ExpandGroupsOnOrdersUpdate();

            UpdateTotalItemsCount();
        }
        /// <summary>
        /// Copies the deposit currency and then looks up live figures: positions by symbol
        /// UniqueName, pendings by OrderId. When the account state has no entry, profit and margin
        /// become null so that old values are not shown. Any exception is logged and swallowed, so
        /// one bad row does not stop a batch.
        /// </summary>
        public void UpdateNetPositionProfit(OrderViewModel item, AccountState acs)
        {
            try
            {
                item.DepoCurrencyName = acs.DepoCurrencyName;
                item.DepoCurrencyPrecision = acs.DepoCurrencyPrecision;

                if (item.IsPosition)
                {
                    var netPosition = acs.GetNetPosition(item.Symbol?.UniqueName);
                    if (netPosition != null)
                    {
                        item.CurrentProfit = (decimal?)netPosition.Profit;
                        item.UsedMargin = (decimal?)netPosition.Margin;

                        // Updating Current price
                        (item as NetPositionViewModel)?.SetCurrentPrice(netPosition.BestBidPrice, netPosition.BestAskPrice);
                    }
                    else
                    {
                        item.CurrentProfit = null;
                        item.UsedMargin = null;
                    }
                }

                if (item.IsPending)
                {
                    var order = acs.GetOrder(item.OrderId);
                    if (order != null)
                    {
                        item.CurrentProfit = order.Profit;
                        item.UsedMargin = order.Margin;
                        // Pending price follows the side: a buy shows BestAskPrice and a sell
                        // shows BestBidPrice. Net rows receive both prices through SetCurrentPrice
                        // instead.
                        item.CurrentPrice = item.Side == OrderSide.Buy ? order.BestAskPrice : order.BestBidPrice;
                    }
                    else
                    {
                        item.CurrentProfit = null;
                        item.UsedMargin = null;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.DebugFormat(LogSource.OrdersGrid, "{0}: Fail to update the Profit for {{{1}}} ({2})", this, item, ex.ToString());
            }
        }

        /// <summary>
        /// An expired order returns at once, so any existing row for it is left as it is. A pending
        /// order that is now filled loses its row. Any other known order is refreshed in place, and
        /// an unknown one gets a new row carrying the current one-click-trading flag.
        /// </summary>
        private void ModifyOrderForNet(Order order)
        {
            if (order.Status == OrderStatus.Expired)
                return;

            lock (_ordersItemsLockObj)
            {
                OrderViewModel orderVm = _ordersItems.OfType<OrderViewModel>().FirstOrDefault(item => item.OrderId == order.OrderId);

                if (orderVm != null)
                {
                    if (order.IsPending && order.Status == OrderStatus.Filled)
                    {
                        _ordersItems.Remove(orderVm);
                        UnsubscribeOfOrderVmEvents(orderVm);
                    }
                    else
                    {
                        // Model is replaced first, because the symbol, the OCO key and the net
                        // fields set next are taken from the new order.
                        orderVm.Model = order;
                        orderVm.IsUnknownSymbol = order.IsUnknownSymbol;
                        orderVm.UpdateSymbol(order.Symbol);
                        orderVm.SetOcoKey();
                        orderVm.UpdateAllNetFields();

                        UpdateNetPositionProfit(orderVm, _currAccountState);
                        // The ladder summary is refreshed only when an existing row changes, not
                        // when a new row is added.
                        UpdateLadderSummary(order);
                    }
                }
                else
                {
                    OrderViewModel newItem = new OrderViewModel(order) { IsOneClickTrading = Config.IsOctEnabled };
                    newItem.SetTimeFormat(Config.Instance.Window.DateTimeFormat);

                    _ordersItems.Add(newItem);

                    SubscribeToOrderVmEvents(newItem);

                    UpdateNetPositionProfit(newItem, _currAccountState);
                }
            }
        }

        #endregion

        #region Utils
        /// <summary>
        /// Only net mode keeps the name; in other modes SelectRowAfterReverse sees an empty or
        /// older value and reselects nothing new.
        /// </summary>
        private void StoreSelectedRowSymbolName(string symbolName)
        {
            if (!UseNetLogic)
                return;

            _selectedRowUniqueSymbolName = symbolName;
        }

        /// <summary>
        /// Runs for each added net position. A match selects that row; the first non-matching add
        /// clears the stored name, so a later row for that symbol is no longer selected.
        /// </summary>
        private void SelectRowAfterReverse(NetPositionViewModel npvm)
        {
            if (string.IsNullOrEmpty(_selectedRowUniqueSymbolName) || npvm == null)
                return;

            if (npvm.Symbol?.UniqueName == _selectedRowUniqueSymbolName)
            {
                this.SelectedItem = npvm;
            }
            else
            {
                _selectedRowUniqueSymbolName = string.Empty;
            }
        }
        #endregion
    }
}
