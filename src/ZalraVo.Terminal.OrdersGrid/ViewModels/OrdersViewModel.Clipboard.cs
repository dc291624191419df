/*
 * Handles the orders grid's commands and the state behind them. ToClipboardString copies the
 * selected rows as tab-separated text: it builds a localized header row in one of three layouts
 * (UseCashLogic, then UseGrossLogic, otherwise a third layout) and then asks each row to append
 * its values with the same mode flags, so headers and values line up. Enter and row double-click
 * both end in MouseDoubleClickEvent with a TradeTabAction. CanAddFunds is recomputed on the UI
 * dispatcher whenever the demo server funding status changes. AddOrderByCommission and
 * RemoveOrderByCommission keep a count of orders per commission currency and flag when a currency
 * appears or disappears; ClearOrdersByCommission resets that count and drops the conversion-rate
 * subscriptions.
 */
using DevExpress.Mvvm;
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.OrdersGrid.ViewModels
{
    public partial class OrdersViewModel : CollectionViewModelBase<OrderViewModel>, IClipboardSupportable, DevExpress.Mvvm.ISupportServices, IQuoteSubscriber
    {
        /// <summary>
        /// Reverses every selected position in one call. Pending orders in the selection are
        /// filtered out, so selecting only pending orders still raises ReverseSeveralOrdersEvent,
        /// with an empty list.
        /// </summary>
        private void OnReverseSelectedOrdersCommand()
        {
            // Does nothing while IsGrossLogic has no value, the same guard that ToClipboardString
            // uses.
            if (IsGrossLogic == null) return;

            if (SelectedItems != null && SelectedItems.Count > 0)
            {
                // The event gets the underlying models rather than the row view models,
                // materialized with ToList so that later changes to the selection do not affect
                // the list handed over.
                ReverseSeveralOrdersEvent(SelectedItems.Where(vm => vm.IsPosition)
                        .Select(vm => vm.Model).ToList());
            }
        }

        //====

        /// <summary> Обновить меню. </summary>
        public DelegateCommand UpdateContextMenuCommand => _updateContextMenuCommand;

        /// <summary> Обновить меню. </summary>
        private void OnUpdateContextMenuCommand() => UpdateCommands();

        //====

        /// <summary> Скопировать выделенное в буфер. </summary>
        public DelegateCommand CopySelectionToClipboardCommand => _copySelectionToClipboardCommand;


        /// <summary> Скопировать выделенное в буфер. </summary>
        private void OnCopySelectionToClipboardCommand()
        {
            // Clipboard.SetText can throw when another process holds the clipboard; the failure is
            // swallowed, so the copy simply does not happen and the grid keeps working.
            try
            {
                Clipboard.SetText(ToClipboardString());
            }
            catch {}
        }

        //====

        public string ToClipboardString()
        {
            // With no IsGrossLogic value nothing is copied, and an empty selection also returns an
            // empty string because no header is written then.
            if (IsGrossLogic == null)
                return string.Empty;

            var result = new StringBuilder();

            // Если выделено хотя бы одно
            if (SelectedItems.Count > 0)
            {
                // The locked (P/L) columns need at least one position in the selection and never
                // appear in cash mode; null entries in the selection are ignored when deciding.
                bool addLockedColumn = !UseCashLogic && SelectedItems.Any(item => item != null && item.IsPosition);
                // The pending-order columns (max visible volume, expiration, slippage and, in the
                // third layout, open time) appear when at least one pending order is selected.
                bool addScalpedColumns = SelectedItems.Any(item => item != null && item.IsPending);
                // True only for a mixed selection in a non-cash mode. Example: one position plus
                // one pending order on a gross account gives true/true/true, and the header grows
                // from 15 to all 24 columns; the rows get this flag so they can match that wider
                // layout.
                bool isGrossScalpedOrders = addLockedColumn && addScalpedColumns;

                // Заголовки колонок
                if (UseCashLogic)
                {
                    // Cash layout: a fixed set of 17 columns with no optional groups, because
                    // addLockedColumn is always false here and addScalpedColumns is not consulted.
                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "order", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "openTime", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "modifiedTime", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "type", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbol", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbolDescription", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "isin", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "volumeX", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "volumeXVisible", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "volumeY", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "rateXY", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "limitPrice", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "commission", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "lockedAmount", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "expiration", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "slippage", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "comments", null));
                }
                else if (UseGrossLogic)
                {
                    // Gross layout: 15 base columns, plus 1 for max visible volume, 6 locked
                    // columns and 2 pending-order columns, so 15 to 24 in total. Unlike the other
                    // two layouts, this header ends with a tab after the comments column.
                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "positionOrder", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "openTime", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "modifiedTime", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "type", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "volume", null));

                    result.Append('\t');

                    // Показываем колонку MaxVisibleVolume
                    if (addScalpedColumns)
                    {
                        // Placed between volume and symbol, so the row writer must emit its value
                        // at the same position for the columns to line up.
                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "maxVisibleVolume", null));
                        result.Append('\t');
                    }

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbol", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbolDescription", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "isin", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "openPrice", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "limitPrice", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "s_l", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "t_p", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "price", null));

                    result.Append('\t');

                    // Показываем заблокированные колонки
                    if (addLockedColumn)
                    {
                        // The gross locked group has six columns and includes rebate, which the
                        // third layout leaves out.
                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "amountInProfitCcy", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "grossPL", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "commission", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "rebate", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "swap", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "netPL", null));

                        result.Append('\t');
                    }

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "usedMargin", null));

                    result.Append('\t');

                    // Показываем колонки лимиток
                    if (addScalpedColumns)
                    {
                        // Expiration and slippage come after used margin and before comments in
                        // both non-cash layouts.
                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "expiration", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "slippage", null));

                        result.Append('\t');
                    }

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "comments", null));

                    result.Append('\t');
                }
                else
                {
                    // Third layout, reached when neither cash nor gross logic is set: 12 base
                    // columns, plus open time and max visible volume for pending orders, 5 locked
                    // columns (no rebate), then expiration and slippage, so at most 21.
                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "positionOrder", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbol", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbolDescription", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "isin", null));

                    result.Append('\t');

                    // Показываем колонку OpenTime
                    if (addScalpedColumns)
                    {
                        // Here open time is optional and sits after the instrument columns,
                        // whereas the gross layout always puts it second.
                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "openTime", null));
                        result.Append('\t');
                    }

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "modifiedTime", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "type", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "volume", null));

                    result.Append('\t');

                    // Показываем колонку MaxVisibleVolume
                    if (addScalpedColumns)
                    {
                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "maxVisibleVolume", null));
                        result.Append('\t');
                    }

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "openPrice", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "limitPrice", null));

                    result.Append('\t');

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "price", null));

                    result.Append('\t');

                    // Показываем заблокированные колонки
                    if (addLockedColumn)
                    {
                        // Five locked columns: amountInProfitCcy, grossPL, commission, swap and
                        // netPL.
                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "amountInProfitCcy", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "grossPL", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "commission", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "swap", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "netPL", null));

                        result.Append('\t');
                    }

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "usedMargin", null));

                    result.Append('\t');

                    // Показываем колонки лимиток
                    if (addScalpedColumns)
                    {
                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "expiration", null));

                        result.Append('\t');

                        result.Append(LocalizeDictionary.GetLocalizedString("Strings", "slippage", null));

                        result.Append('\t');
                    }

                    result.Append(LocalizeDictionary.GetLocalizedString("Strings", "comments", null));
                }

                // Заполним значения
                foreach (var item in SelectedItems)
                {
                    // A header is always written before this point, so each item, including the
                    // first, starts on a new line. A null entry still gets a line break and leaves
                    // an empty line.
                    if (result.Length != 0)
                        result.AppendLine();

                    // Each row formats itself; it gets the same mode flags that chose the header,
                    // so its column order must follow the branches above.
                    item?.AppendToClipboardString(result, UseGrossLogic, UseCashLogic, isGrossScalpedOrders);
                }
            }

            // The result has no trailing newline, because a line break is added only before each
            // row.
            return result.ToString();
        }

        //====

        /// <summary> Enter key command. </summary>
        public DelegateCommand EnterKeyCommand => _enterKeyCommand;

        private void OnEnterKeyCommand()
        {
            // Uses SelectedItem, while the double-click handler uses CurrentItem.
            var order = SelectedItem;

            if (order == null)
                return;

            // Enter modifies the row, except for a position on a net account, where it opens a
            // new order.
            TradeTabAction action = TradeTabAction.ModifyOrCancelItem;
            if (UseNetLogic && order.IsPosition)
                action = TradeTabAction.NewOrder;
            // Enter and double-click share this event, so both reach the same handler and differ
            // only in the action they pass.
            MouseDoubleClickEvent(action, order.Model);
        }

        public ICommand RowDoubleClickCommand { get; private set; }

        private void ExecuteRowDoubleClickCommand()
        {
            // Set by OnMouseOnButtonChanged, this flag suppresses the double-click while the
            // pointer is on a group expand or collapse button.
            if (_isMouseOnButton)
                return;

            if (CurrentItem != null)
            {
                // The configured action is read on every double-click, so a change in the settings
                // takes effect on the next click.
                var action = Config.Instance.MiscellaneousConfig.TradeDoubleClickAction;

                // The configured new-order action stays a new order for net pending orders and for
                // every cash row.
                if (((UseNetLogic && !CurrentItem.IsPosition && action == TradeTabAction.NewOrder) ||
                      (UseCashLogic && action == TradeTabAction.NewOrder)))
                {
                    action = TradeTabAction.NewOrder;
                }

                // With no current row the double-click is ignored.
                MouseDoubleClickEvent(action, CurrentItem.Model);
            }
        }

        /// <summary>
        /// Mouse is on button - 
        /// flag to handle row double click event when mouse is clicked on grid button/indicator (ability to collapse/expand groups)
        /// because grid's RowDoubleClick event works when any place on the row is clicked instead of its the only content
        /// https://www.devexpress.com/Support/Center/Question/Details/Q571229
        /// </summary>
        /// <param name="isMouseOnButton"></param>
        private void OnMouseOnButtonChanged(bool isMouseOnButton) => _isMouseOnButton = isMouseOnButton;

        /// <summary>
        /// Runs OnAddFundsCommand; the button state follows CanAddFunds, which UpdateCanAddFunds
        /// maintains.
        /// </summary>
        public DelegateCommand AddFundsCommand { get; }

        private void OnAddFundsCommand()
        {
            try
            {
                // The flag is checked again at run time, so a stale invocation after funding
                // became unavailable does nothing.
                if (!CanAddFunds)
                {
                    return;
                }

                // Hands the current login to subscribers; with no subscriber nothing happens.
                AddFundsRequested?.Invoke(_controller.GetCurrentLogin());
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the command never raises into the UI.
                LoggerClass.Instance.ErrorFormat(LogSource.Controller, "Error during account funding: {0}", ex);
            }
        }

        /// <summary>
        /// Change notification is raised only on a real change, so repeated recomputations with the
        /// same result do not disturb the bindings.
        /// </summary>
        public bool CanAddFunds
        {
            get { return _canAddFunds; }
            set
            {
                if (_canAddFunds != value)
                {
                    _canAddFunds = value;
                    RaisePropertyChanged(nameof(CanAddFunds));
                }
            }
        }

        /// <summary>
        /// The result is true only when a session is online, the current login has a server
        /// address, a status exists for that address and either funding flag is set; every other
        /// path that completes sets it to false.
        /// </summary>
        private void UpdateCanAddFunds()
        {
            try
            {
                //Логин может быть не инициализирован
                string demoServerAddress = _controller.IsAtLeastOneSessionOnline ?
                    _controller.GetCurrentLogin()?.Server?.Address :
                    null;

                // A missing login or server, or no session online, leaves the address null and
                // falls through to false.
                if (demoServerAddress != null)
                {
                    var status = _controller.GetDemoServerFundingStatus(demoServerAddress);
                    // Madness: https://stackoverflow.com/questions/40225431/strange-compiler-behaviour-when-checking-null-of-struct
                    if (status != (DemoServerFundingStatus)null)
                    {
                        if (status.IsFundingAvailable || status.IsBrokerFundingAvailable)
                        {
                            CanAddFunds = true;
                            return;
                        }
                    }
                }
                // Reached when the status is missing or neither funding flag is set.
                CanAddFunds = false;
            }
            catch
            {
                // Returning silently, because this may be called after offline/logout/fault.
                // In this case, previous approach using IsAtLeastOneSessionOnline and then throwing (if not someone else) lead to exception flood in production.
            }
        }

        private void OnDemoServerFundingStatusUpdated(object sender, EventArgs e)
        {
            // Posts the recomputation asynchronously to the UI thread, so the property change is
            // raised there whatever thread raised the event. Without an Application instance or
            // dispatcher, nothing runs.
            Application.Current?.Dispatcher?.BeginInvoke(new Action(UpdateCanAddFunds));
        }

        /// <summary>
        /// These expose the toolbox trade configuration view models for the gross, net and cash
        /// modes to the view.
        /// </summary>
        public ToolboxGrossTradeConfigViewModel GrossToolboxConfigInfo => _grossToolboxConfigInfo;
        public ToolboxNetTradeConfigViewModel NetToolboxConfigInfo => _netToolboxConfigInfo;
        public ToolboxCashTradeConfigViewModel CashToolboxConfigInfo => _cashToolboxConfigInfo;

        private void OnControllerLanguageChanged(object sender, EventArgs e)
        {
            // The row collection is shared, so iteration happens under the same lock object that
            // guards it elsewhere.
            lock (_ordersItemsLockObj)
            {
                // Each row refreshes its own localized text; null entries are skipped.
                foreach (var o in _ordersItems)
                    o?.UpdateLanguage();
            }

            // The header names are exposed as properties, so they are raised again for the grid to
            // re-read the localized text. The clipboard headers need no refresh because they are
            // looked up on each copy.
            RaisePropertyChanged(nameof(VolumeHeaderName));
            RaisePropertyChanged(nameof(VisibleVolumeHeaderName));
            RaisePropertyChanged(nameof(VolumeXHeaderName));
            RaisePropertyChanged(nameof(VolumeXVisibleHeaderName));
            RaisePropertyChanged(nameof(VolumeYHeaderName));
            RaisePropertyChanged(nameof(ProfitLossHeaderName));
        }

        private void AddOrderByCommission(OrderViewModel orderVm)
        {
            // Contingent orders are not counted, and RemoveOrderByCommission skips them the same
            // way, so the counts stay balanced.
            if (orderVm == null || orderVm.IsContingentOrderFlag)
                return;

            // The currency depends on Symbol and Side, so the removal must see the same values as
            // the addition for the counts to balance. A null symbol or currency is not counted.
            string commissionCurrency = orderVm.Symbol?.GetCashAccCommissionCurrency(orderVm.Side);
            if (commissionCurrency != null)
            {
                // Example: the first order in a currency stores 1 and raises the update flag; a
                // second order in the same currency stores 2 without raising it.
                if (_ordersCountByCommissionCurrency.TryGetValue(commissionCurrency, out var ordersCount))
                {
                    _ordersCountByCommissionCurrency[commissionCurrency] = ordersCount + 1;
                }
                else
                {
                    _ordersCountByCommissionCurrency[commissionCurrency] = 1;
                    // The flag is raised only when a currency is new, because only then does the
                    // set of currencies needing conversion change.
                    _needToUpdateTokenCommissionCurrencyConversion = true;
                }
            }
        }

        private void RemoveOrderByCommission(OrderViewModel orderVm)
        {
            if (orderVm == null || orderVm.IsContingentOrderFlag)
                return;

            string commissionCurrency = orderVm.Symbol?.GetCashAccCommissionCurrency(orderVm.Side);
            if (commissionCurrency != null)
            {
                // A currency that was never counted is ignored, so an unmatched removal does
                // nothing.
                if (_ordersCountByCommissionCurrency.TryGetValue(commissionCurrency, out var ordersCount))
                {
                    // Example: a count of 3 becomes 2; a count of 1 removes the currency and
                    // raises the flag, because the set of currencies shrank.
                    if (ordersCount <= 1)
                    {
                        _ordersCountByCommissionCurrency.Remove(commissionCurrency);
                        _needToUpdateTokenCommissionCurrencyConversion = true;
                    }
                    else
                    {
                        _ordersCountByCommissionCurrency[commissionCurrency] = ordersCount - 1;
                    }
                }
            }
        }

        private void ClearOrdersByCommission()
        {
            // Empties the counts before the subscriptions are released, so the state is left with
            // no currencies at all.
            _ordersCountByCommissionCurrency.Clear();
            if (_currencyToTokenCurrencySubscriptions.Count > 0)
            {
                // All subscription tokens are collected and unsubscribed in a single call, then
                // the map is emptied so none is released twice.
                object[] currencySubscriptionTokens = _currencyToTokenCurrencySubscriptions.Values
                    .Select(s => s.SubscriptionToken)
                    .ToArray();
                _controller.UnsubscribeOnConversionRateUpdates(currencySubscriptionTokens);
                _currencyToTokenCurrencySubscriptions.Clear();
            }
            // Cleared rather than set, because no currencies remain that would need a conversion
            // subscription.
            _needToUpdateTokenCommissionCurrencyConversion = false;
        }
    }
}
