/*
 * Keeps the order rows of gross and cash accounts in step with the trading data.
 * UpdateOrdersForGross handles one batch at a time under the trading data read lock, adding,
 * refreshing or deleting OrderViewModel rows matched by OrderId, and guards _ordersItems with
 * _ordersItemsLockObj. An added row gets its event handlers and callbacks; a deleted row loses
 * them, along with its commission entry and trailing stop state. Profit, margin and current price
 * come from the account state, and ladder, OCO, OTA and OBD captions are built from the rows in
 * the grid. Theme changes and collapse or expand all are routed by the current account logic.
 */
using System;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.OrdersGrid.ViewModels
{
    public partial class OrdersViewModel
    {
        #region Gross Orders

        /// <summary>
        /// After the switch the order of steps is fixed: read unlock, EndUpdate, group expansion,
        /// then the item count. This way groups are expanded and rows counted on the finished
        /// batch.
        /// </summary>
        private void UpdateOrdersForGross(ItemsUpdatedEventArgs<Order> e)
        {
            BeginUpdate();

            // Gross and cash accounts show every order and position as its own row, so each
            // update maps one order to one row by OrderId.
            _tradingData.GetLockRoot().ReadLock();

            switch (e.Action)
            {
                case UpdateAction.Add:
                    foreach (var order in e.NewItems)
                        AddOrder(order);
                    break;

                case UpdateAction.Change:
                    foreach (var order in e.NewItems)
                    {
                        // Declared outside the lock, so the choice below between AddOrder and the
                        // trailing stop step is made after _ordersItemsLockObj is released.
                        OrderViewModel orderVm;
                        lock (_ordersItemsLockObj)
                        {
                            // Only the first row with the order's OrderId is updated; items of
                            // other kinds in _ordersItems are skipped by OfType.
                            orderVm = _ordersItems.OfType<OrderViewModel>().FirstOrDefault(item => item.OrderId == order.OrderId);
                            if (orderVm != null)
                            {
                                orderVm.Model = order;
                                orderVm.IsUnknownSymbol = order.IsUnknownSymbol;
                                orderVm.UpdateSymbol(order.Symbol);
                                orderVm.SetOcoKey();
                                // IsCashLogic picks which set of columns the new model is copied
                                // into: the cash fields for cash accounts, the gross fields
                                // otherwise.
                                if (IsCashLogic)
                                    orderVm.UpdateAllCashFields();
                                else
                                    orderVm.UpdateAllGrossFields();

                                // Profit, margin and price are taken from _currAccountState, the
                                // last account state this view model holds.
                                UpdateGrossOrderProfit(orderVm, _currAccountState);
                                UpdateLadderSummary(order);
                            }
                        }

                        // An update for an unknown order is treated as an add, so a modify that
                        // arrives before its add still produces a row.
                        if (orderVm == null)
                            AddOrder(order);
                        else
                            SetTrailingStopIfPositionAdded(orderVm);
                    }
                    break;

                case UpdateAction.Remove:
                // RemoveAll is handled like Remove: each order in OldItems is deleted by its
                // OrderId, and an order with no row is only logged.
                case UpdateAction.RemoveAll:
                    foreach (var order in e.OldItems)
                        DeleteOrder(order);
                    break;
            }

            _tradingData.GetLockRoot().ReadUnlock();

            EndUpdate();

            ExpandGroupsOnOrdersUpdate();

            UpdateTotalItemsCount();
        }

        private void AddOrder(Order order)
        {
            // A new row takes the one-click trading flag, date format and token commission from
            // the settings at this moment; later changes to those settings are not applied here.
            OrderViewModel newItem = new OrderViewModel(order) { IsOneClickTrading = Config.IsOctEnabled };
            newItem.SetTimeFormat(Config.Instance.Window.DateTimeFormat);
            newItem.UpdateTokenCommission(_tokenCommissionInfo);

            lock (_ordersItemsLockObj)
            {
                // The row is added, wired and priced inside one lock, so code that takes
                // _ordersItemsLockObj never sees it without its handlers.
                _ordersItems.Add(newItem);

                SubscribeToOrderVmEvents(newItem);
                AddOrderByCommission(newItem);

                UpdateGrossOrderProfit(newItem, _currAccountState);
                // The token conversion rate is set only when token commission is enabled;
                // otherwise the row keeps its default.
                if (_tokenCommissionInfo.IsTokenCommissionEnabled)
                    UpdateTokenCurrencyConversionRate(newItem);

                UpdateLadderSummary(order);
            }

            // A pending order filled into a position takes over the trailing stop level that was
            // stored for it.
            SetTrailingStopIfPositionAdded(newItem);
        }

        private void DeleteOrder(Order order)
        {
            lock (_ordersItemsLockObj)
            {
                // The first row with a matching OrderId is removed, and all state attached to it
                // goes with it: handlers, commission entry, trailing stop order and stored ticks.
                var item = _ordersItems.OfType<OrderViewModel>().FirstOrDefault(o => o.OrderId == order.OrderId);
                if (item != null)
                {
                    _ordersItems.Remove(item);
                    UnsubscribeOfOrderVmEvents(item);
                    RemoveOrderByCommission(item);
                    RemoveTrailingStopOrder(item);
                    _trailingStopStoredTicks.Remove(item);

                    // The remaining orders of the ladder show one order fewer.
                    UpdateLadderSummary(order);
                }
                else
                {
                    // The doubled braces print as literal braces, so the order appears as {order}
                    // in the debug log.
                    LoggerClass.Instance.DebugFormat(LogSource.OrdersGrid, "{0}: Can't delete {{{1}}}. Item not found", this, order);
                }
            }
        }

        /// <summary>
        /// Any exception is logged and swallowed, like UpdateNetPositionProfit, so a failure leaves
        /// the row with whatever values were set before it.
        /// </summary>
        public void UpdateGrossOrderProfit(OrderViewModel item, AccountState acs)
        {
            try
            {
                // Currency name and precision are set before the lookup, so they are filled even
                // when the account state has no such order.
                item.DepoCurrencyName = acs.DepoCurrencyName;
                item.DepoCurrencyPrecision = acs.DepoCurrencyPrecision;

                var order = acs.GetOrder(item.OrderId);
                if (order != null)
                {
                    item.CurrentProfit = order.Profit;
                    item.UsedMargin = order.Margin;
                    // A position closes at the opposite side, a pending order fills at its own:
                    // a buy position shows the bid and a pending buy the ask.
                    if (item.IsPosition)
                        item.CurrentPrice = item.Side == OrderSide.Buy ? order.BestBidPrice : order.BestAskPrice;
                    else
                        item.CurrentPrice = item.Side == OrderSide.Buy ? order.BestAskPrice : order.BestBidPrice;
                }
                else
                {
                    // With no order in the account state, profit and margin become null while
                    // CurrentPrice keeps its last value.
                    item.CurrentProfit = null;
                    item.UsedMargin = null;
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.DebugFormat(LogSource.OrdersGrid, "{0}: Fail to update the Profit for {{{1}}} ({2})", this, item, ex.ToString());
            }
        }

        #endregion

        #region Order rows events

        /// <summary>
        /// UnsubscribeOfOrderVmEvents must undo exactly this list. The three callbacks are assigned
        /// rather than added, so a second call replaces them while each event gets a second
        /// handler.
        /// </summary>
        private void SubscribeToOrderVmEvents(OrderViewModel orderVm)
        {
            orderVm.CloseOrderPressed += OrderVmOnCloseOrderPressed;
            orderVm.ReverseOrderPressed += OrderVmOnReverseOrderPressed;
            orderVm.ResetStopLossPressed += OrderVmOnResetStopLossPressed;
            orderVm.ResetTakeProfitPressed += OrderVmOnResetTakeProfitPressed;
            orderVm.IsMouseOnButtonChanged += OnMouseOnButtonChanged;
            orderVm.GetStrategyInfoCallBack = GetStrategyInfo;
            orderVm.SetFirstOtaOrderCallBack = SetFirstOtaOrder;
            orderVm.UpdateOrderStrategyInfoCallBack = OnUpdateOrderStrategyInfo;
        }

        private void UnsubscribeOfOrderVmEvents(OrderViewModel orderVm)
        {
            orderVm.CloseOrderPressed -= OrderVmOnCloseOrderPressed;
            orderVm.ReverseOrderPressed -= OrderVmOnReverseOrderPressed;
            orderVm.ResetStopLossPressed -= OrderVmOnResetStopLossPressed;
            orderVm.ResetTakeProfitPressed -= OrderVmOnResetTakeProfitPressed;
            orderVm.IsMouseOnButtonChanged -= OnMouseOnButtonChanged;
            orderVm.GetStrategyInfoCallBack = null;
            orderVm.SetFirstOtaOrderCallBack = null;
            orderVm.UpdateOrderStrategyInfoCallBack = null;
        }

        /// <summary>
        /// Detaches every row now in _ordersItems but leaves the rows in the collection.
        /// </summary>
        private void UnsubscribeOfAllOrderVm()
        {
            foreach (var orderVm in _ordersItems.OfType<OrderViewModel>())
                UnsubscribeOfOrderVmEvents(orderVm);
        }

        /// <summary>
        /// The click kind is passed on unchanged to whichever event is raised.
        /// </summary>
        private void OrderVmOnCloseOrderPressed(Order order, bool isDblCkick, string commandParameter = null)
        {
            // Closing one order of an OCO pair asks first what to do with its partner.
            if (order.IsOco)
                CloseOcoOrderPressed.Invoke(order, isDblCkick);
            else
                CloseOrderPressed.Invoke(order, isDblCkick);
        }

        private void OrderVmOnResetStopLossPressed(Order order, bool isDblCkick) => ResetStopLossPressed.Invoke(order, isDblCkick);

        private void OrderVmOnResetTakeProfitPressed(Order order, bool isDblCkick) => ResetTakeProfitPressed.Invoke(order, isDblCkick);

        private void OnUpdateOrderStrategyInfo(long orderId)
        {
            lock (_ordersItemsLockObj)
            {
                // An id with no row does nothing; only the first matching row is refreshed.
                _ordersItems.OfType<OrderViewModel>().FirstOrDefault(o => o.OrderId == orderId)?.UpdateStrategyInfo();
            }
        }

        #endregion

        #region Strategy info

        /// <summary>
        /// Ladder rows show how many orders of their ladder are still in the grid, so every row of
        /// the ladder is refreshed when one of them comes, changes or goes.
        /// </summary>
        private void UpdateLadderSummary(Order order)
        {
            // A LadderId of null or 0 means the order is in no ladder, so nothing is refreshed.
            if (order?.LadderId == null || order.LadderId == 0)
                return;

            lock (_ordersItemsLockObj)
            {
                // Rows are matched on their model's LadderId; a row with no model is skipped,
                // because its null LadderId never equals the order's.
                foreach (var orderVm in _ordersItems.OfType<OrderViewModel>().Where(o => o.Model?.LadderId == order.LadderId))
                    orderVm.UpdateStrategyInfo();
            }
        }

        private string GetOcoInfo(OrderViewModel orderVm)
        {
            // For a RelatedOrderId of 42 this gives "OCO #42".
            return $"OCO #{orderVm.Model.RelatedOrderId}";
        }

        private string GetLadderInfo(OrderViewModel orderVm, int ladderId)
        {
            int count;
            lock (_ordersItemsLockObj)
            {
                // The count covers every row with that LadderId, this one included: three rows of
                // ladder 7 give the localized caption followed by " #7 (3)".
                count = _ordersItems.OfType<OrderViewModel>().Count(o => o.Model?.LadderId == ladderId);
            }

            return $"{LocalizeDictionary.GetLocalizedString("Strings", "ladderOfTheOrders")} #{ladderId} ({count})";
        }

        private string GetOtaInfo(OrderViewModel orderVm)
        {
            // The first order names the order it triggers, the second the order that triggers it.
            if (orderVm.Model.IsSecondOrderInOta)
                return $"OTA #{orderVm.Model.OrderIdTriggeredBy} \u2192 #{orderVm.OrderId}";

            OrderViewModel secondOrderVm;
            lock (_ordersItemsLockObj)
            {
                // For the first order, the second is the row whose OrderIdTriggeredBy is this id.
                // Order 10 with row 11 triggered by it gives "OTA #10 → #11", and "OTA #10" once
                // row 11 is gone.
                secondOrderVm = _ordersItems.OfType<OrderViewModel>().FirstOrDefault(o => o.Model?.OrderIdTriggeredBy == orderVm.OrderId);
            }

            return secondOrderVm == null ? $"OTA #{orderVm.OrderId}" : $"OTA #{orderVm.OrderId} \u2192 #{secondOrderVm.OrderId}";
        }

        private string GetObdInfo(OrderViewModel orderVm)
        {
            return $"OBD {orderVm.TriggerTime}";
        }

        #endregion

        #region Theme

        /// <summary>
        /// Cell colours come from the theme's resources, so the grid repaints and every row works
        /// out its colour indexes again.
        /// </summary>
        public void UpdateTheme()
        {
            // The grid is refreshed and the colours recalculated while _ordersItemsLockObj is
            // held, so code that takes the lock cannot add or remove a row in between.
            lock (_ordersItemsLockObj)
            {
                RefreshGrid();
                foreach (var item in _ordersItems.OfType<OrderViewModel>())
                    item.UpdateSlTpPriceColors();
            }
        }

        #endregion

        #region Collapse and Expand All

        private void CollapseAllGroups()
        {
            // The first flag set, in the order cash, gross, net, picks the strategy grid service;
            // a missing service or no flag set leaves the groups as they are.
            if (UseCashLogic)
                CashStrategyOrdersService?.CollapseAllGroupsCash();
            else if (UseGrossLogic)
                GrossStrategyOrdersService?.CollapseAllGroupsGross();
            else if (UseNetLogic)
                NetStrategyOrdersService?.CollapseAllGroupsNet();
        }

        private void ExpandAllGroups()
        {
            // Uses the same choice of service as CollapseAllGroups.
            if (UseCashLogic)
                CashStrategyOrdersService?.ExpandAllGroupsCash();
            else if (UseGrossLogic)
                GrossStrategyOrdersService?.ExpandAllGroupsGross();
            else if (UseNetLogic)
                NetStrategyOrdersService?.ExpandAllGroupsNet();
        }

        #endregion
    }
}
