/*
 * Code-behind for a grid of asset transactions that keeps per-group totals, saves and restores the
 * grid layout, tracks which group expanders are open, prepares the grid for printing or export,
 * and starts a symbol drag from a row. The grid's custom summary handler builds deposit,
 * withdrawal, bought, sold, commission and rebate totals for each group in instance fields across
 * the Start, Calculate and Finalize calls. A separate "Delta" summary then combines four of those
 * group values with a per-group commission share. Layout is captured as a default file in the
 * constructor, restored on Loaded, and saved on Unloaded, on app closing and before printing. The
 * mouse handlers share the press position and pressed row so that a later move can raise
 * StartDragAndDrop.
 */
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ZalraVo.Terminal.AssetHistory.ViewModels;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Misc.Reports;
using ZalraVo.Terminal.Settings.Configs;
using Point = System.Windows.Point;

namespace ZalraVo.Terminal.AssetHistory.Views
{
    public partial class AssetHistory : UserControl
    {
        /// <summary>
        /// Running totals for the custom group summaries. Each is reset in its summary's Start step
        /// and read in Finalize, so it holds one group's value only while that group is being
        /// computed.
        /// </summary>
        private decimal _deposit;
        private decimal _withdrawal;
        private decimal _bought;
        private decimal _sold;
        private decimal _commission;
        private decimal _rebate;
        /// <summary>
        /// Commission that counts toward the Delta summary, keyed by group row handle. The
        /// TotalCommission summary fills an entry, and Delta reads and removes it in its Finalize
        /// step.
        /// </summary>
        private readonly Dictionary<int, decimal> _deltaCommissionDictionary = new Dictionary<int, decimal>();
        /// <summary>
        /// Press position and pressed row saved by PreviewMouseDown. MouseMove needs both to be set
        /// before it can start a drag, and MouseEnter clears both.
        /// </summary>
        private Point? _initialDragPos;
        private AssetHistoryTransactionViewModel _initialDragViewModel;

        /// <summary>
        /// Raised with the symbol's unique name once the mouse has moved far enough from a press on
        /// a transaction row.
        /// </summary>
        public event Common.Delegates.StartDragAndDropHandler StartDragAndDrop;

        public AssetHistory()
        {
            // The layout is saved to the default path here, before any restore. Restoring only
            // happens in the Loaded handler, so this file captures the grid as defined in markup,
            // and "restore default layout" later reloads it. Failures are ignored, so the control
            // still builds if the file cannot be written.
            InitializeComponent();
            ExpandersStates = new List<string>();
            try
            {
                assetHistoryGrid?.SaveLayoutToXml(Config.DefaultAssetHistoryGridLayoutFilePath);
            }
            catch
            {
                // ignored

            }
            
        }

        public void GridRefreshData()
        {
            // Asks the grid to re-read its rows, which also recomputes the custom summaries below.
            assetHistoryGrid.RefreshData(); 
        }

        /// <summary>
        /// Identifiers of the groups whose expanders are open, in the form built by
        /// FormViewGroupIdentifier. Only the expander handlers below change this list.
        /// </summary>
        public List<string> ExpandersStates { get; set; }

        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            ExpandCollapseExpander(sender as Expander, e, true);
        }

        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            ExpandCollapseExpander(sender as Expander, e, false);
        }

        /// <summary>
        /// Shared by both expander events. It adds the group's path key when expanding, at most
        /// once because Contains is checked first, and removes it when collapsing. Expanders whose
        /// DataContext is not a CollectionViewGroup are ignored and their event is left unhandled.
        /// Handled events do not bubble to outer expanders, so a nested group's toggle does not
        /// also record its parent.
        /// </summary>
        private void ExpandCollapseExpander(Expander exp, RoutedEventArgs e, bool doExpand)
        {
            var group = exp?.DataContext as CollectionViewGroup;
            if (group == null)
                return;

            var expandingKey = FormViewGroupIdentifier(group, null);
            if (doExpand)
            {
                if (!ExpandersStates.Contains(expandingKey))
                    ExpandersStates.Add(expandingKey);
            }
            else
            {
                ExpandersStates.Remove(expandingKey);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Builds a key for a group from its own name and the names of every ancestor up to and
        /// including the root group, outermost first, joined by a fixed delimiter string. For
        /// example, group "B" under group "A" gives "B", then "A" + delimiter + "B", then the
        /// root's name + delimiter + "A" + delimiter + "B". Because the whole path is included, two
        /// groups with the same name under different parents get different keys.
        /// </summary>
        public static string FormViewGroupIdentifier(CollectionViewGroup collectionViewGroup, string sufix)
        {
            var identifier = collectionViewGroup.Name + sufix;
            var parent = GetParent(collectionViewGroup);
            return parent == null
                ? identifier
                : FormViewGroupIdentifier(parent, "putHereSomeDelimiterWhichWillNeverOccurInYourGroupingProperty" + identifier);
        }

        /// <summary>
        /// Returns null for the root group, which ends the recursion above. Any other group's
        /// parent is read through a non-public "Parent" property found by reflection, because
        /// CollectionViewGroup does not expose its parent publicly.
        /// </summary>
        private static CollectionViewGroup GetParent(CollectionViewGroup collectionViewGroup)
        {
            var type = collectionViewGroup.GetType();
            if (type.Name == "CollectionViewGroupRoot")
                return null;

            var property = type.GetProperty("Parent", BindingFlags.NonPublic | BindingFlags.GetProperty | BindingFlags.Instance);
            return property.GetValue(collectionViewGroup, null) as CollectionViewGroup;
        }

        private void AssetHistory_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C selects every row of the visible grid and moves focus to it. The key event is
            // marked handled whether or not the grid was visible.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.C)
            {
                if (assetHistoryGrid != null && assetHistoryGrid.Visibility == Visibility.Visible)
                {
                    assetHistoryGrid.SelectAll();
                    assetHistoryGrid.Focus();
                }

                e.Handled = true;
            }
        }

        private void AssetHistoryGrid_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Several columns are bound to raw values such as dates, decimals and durations so
            // that they sort and summarize numerically. This handler swaps in the row's own
            // formatted string for display. Rows of other types keep the grid's default text.
            if (e.Row is AssetHistoryTransactionViewModel historyItem)
            {
                switch (e.Column.FieldName)
                {
                    case nameof(historyItem.DateValue):
                        e.DisplayText = historyItem.Date;
                        break;
                    case nameof(historyItem.FillTimeValue) :
                        e.DisplayText = historyItem.FillTime;
                        break;
                    case nameof(historyItem.CashCommissionRounded):
                        e.DisplayText = historyItem.Commission;
                        break;
                    case nameof(historyItem.RebateDecimalValue) :
                        e.DisplayText = historyItem.Rebate;
                        break;
                    case nameof(historyItem.ExpirationTimeDt) :
                        e.DisplayText = historyItem.ExpirationTimeStr;
                        break;
                    case nameof(historyItem.Slippage) :
                        e.DisplayText = historyItem.SlippageStr;
                        break;
                    case nameof(historyItem.RequestedVolumeDecimalValue) :
                        // The plain decimal ToString calls format with the current culture. Asset1
                        // and Asset2 below use the invariant culture instead.
                        e.DisplayText = historyItem.RequestedVolumeDecimalValue.ToString();
                        break;
                    case nameof(historyItem.MaxVisibleVolumeDecimalValue):
                        e.DisplayText = historyItem.MaxVisibleVolumeDecimalValue.ToString();
                        break;
                    case nameof(historyItem.RequestedPriceDecimalValue):
                        e.DisplayText = historyItem.RequestedPriceDecimalValue.ToString();
                        break;
                    case nameof(historyItem.LimitPriceDecimalValue) :
                        e.DisplayText = historyItem.LimitPriceDecimalValue.ToString();
                        break;
                    case nameof(historyItem.VolumeFilledDecimalValue) :
                        e.DisplayText = historyItem.VolumeFilledDecimalValue.ToString();
                        break;
                    case nameof(historyItem.RateFilledDecimalValue) :
                        e.DisplayText = historyItem.RateFilledDecimalValue.ToString();
                        break;
                    case nameof(historyItem.PositionLeavesAmountDecimalValue) :
                        e.DisplayText = historyItem.PositionLeavesAmountDecimalValue.ToString();
                        break;
                    case nameof(historyItem.Asset1DecimalValue) :
                        e.DisplayText = historyItem.Asset1DecimalValue.ToString(CultureInfo.InvariantCulture);
                        break;
                    case nameof(historyItem.Asset2DecimalValue) :
                        e.DisplayText = historyItem.Asset2DecimalValue.ToString(CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        private void AssetHistoryGrid_OnCustomSummary(object sender, CustomSummaryEventArgs e)
        {
            // Only group summaries are computed here. Total summaries return at once and keep the
            // grid's default result. Each named summary below runs its own Start, Calculate and
            // Finalize steps for each group, using its own field.
            if (!e.IsGroupSummary)
                return;
            var fieldName = ((GridSummaryItem) e.Item).FieldName;
            switch (fieldName)
            {
                case "TotalDeposit":
                    switch (e.SummaryProcess)
                    {
                        case CustomSummaryProcess.Start:
                            _deposit = 0;
                            if (e.Row is AssetTransactionViewModel incomeItemsTransactionViewModel)
                                _deposit = _deposit.ToDecimalWithTrailingZeros(incomeItemsTransactionViewModel.CurrencyPrecision, true);
                            break;
                        case CustomSummaryProcess.Calculate:
                            // Only balance transactions with a non-negative amount add to
                            // deposits, so a zero amount adds nothing here and nothing in
                            // withdrawals. Other history rows only reapply their currency
                            // precision to the running value.
                            if (e.Row is AssetHistoryBalanceTransactionViewModel balanceTransaction)
                            {
                                if (balanceTransaction.Transaction.TransactionAmount >= 0)
                                {
                                    _deposit += Math.Abs((decimal)balanceTransaction.Transaction.TransactionAmount);
                                    _deposit = _deposit.ToDecimalDigitsMoreOrEqualDefined(balanceTransaction.CurrencyPrecision);
                                }
                            }
                            else if (e.Row is AssetHistoryTransactionViewModel historyTransaction)
                            {
                                _deposit = _deposit.ToDecimalDigitsMoreOrEqualDefined(historyTransaction.CurrencyPrecision);
                            }
                            break;
                        case CustomSummaryProcess.Finalize:
                            if (e.Row is AssetTransactionViewModel incomeTransaction)
                            {
                                _deposit = _deposit.ToDecimalDigitsMoreOrEqualDefined(incomeTransaction.CurrencyPrecision);
                            }
                            // The value is written with the invariant culture because the Delta
                            // summary parses it back with the invariant culture.
                            e.TotalValue = _deposit.ToString(CultureInfo.InvariantCulture);
                            break;
                    }
                    break;
                case "TotalWithdrawal":
                    switch (e.SummaryProcess)
                    {
                        case CustomSummaryProcess.Start:
                            _withdrawal = 0;
                            if (e.Row is AssetTransactionViewModel expenseTransactionViewModel)
                                _withdrawal = _withdrawal.ToDecimalWithTrailingZeros(expenseTransactionViewModel.CurrencyPrecision, true);
                            break;
                        case CustomSummaryProcess.Calculate:
                            if (e.Row is AssetHistoryBalanceTransactionViewModel balanceTransaction)
                            {
                                // Mirror of the deposit rule: non-positive balance amounts are
                                // summed as positive numbers. For example, amounts of -20 and -30
                                // give 50.
                                if (balanceTransaction.Transaction.TransactionAmount <= 0)
                                {
                                    _withdrawal += Math.Abs((decimal)balanceTransaction.Transaction.TransactionAmount);
                                    _withdrawal = _withdrawal.ToDecimalDigitsMoreOrEqualDefined(balanceTransaction.CurrencyPrecision);
                                }
                            }
                            else if (e.Row is AssetHistoryTransactionViewModel historyTransaction)
                            {
                                _withdrawal = _withdrawal.ToDecimalDigitsMoreOrEqualDefined(historyTransaction.CurrencyPrecision);
                            }
                            break;
                        case CustomSummaryProcess.Finalize:
                            if (e.Row is AssetTransactionViewModel expenseTransaction)
                            {
                                _withdrawal = _withdrawal.ToDecimalDigitsMoreOrEqualDefined(expenseTransaction.CurrencyPrecision);
                            }
                            e.TotalValue = _withdrawal.ToString(CultureInfo.InvariantCulture);
                            break;
                    }
                    break;
                case "TotalBought":
                    switch (e.SummaryProcess)
                    {
                        case CustomSummaryProcess.Start:
                            _bought = 0;
                            if (e.Row is AssetTransactionViewModel expenseTransactionViewModel)
                                _bought = _bought.ToDecimalWithTrailingZeros(expenseTransactionViewModel.CurrencyPrecision, true);
                            break;
                        case CustomSummaryProcess.Calculate:
                            // Trade rows only: balance rows and rows without a transaction are
                            // skipped. Income-type transactions are not counted, but they still
                            // reach the precision step.
                            if (e.Row is AssetHistoryTransactionViewModel historyTransaction && !(e.Row is AssetHistoryBalanceTransactionViewModel)
                                && historyTransaction.Transaction != null)
                            {
                                if (historyTransaction.Transaction.Type != TradeTransactionType.Income)
                                {
                                    // With no row currency there is nothing to match, so this
                                    // break leaves the Calculate step early and also skips the
                                    // precision step.
                                    if (string.IsNullOrEmpty(historyTransaction.Currency))
                                        break;

                                    // A buy adds the absolute Asset1 value when the row's currency
                                    // is the symbol's margin currency. A sell adds the absolute
                                    // Asset2 value when it is the profit currency. For example, a
                                    // buy row in the margin currency with Asset1 = -100 adds 100.
                                    if (historyTransaction.Transaction.OrderSide == OrderSide.Buy)
                                    {
                                        if (historyTransaction.Currency.Equals(historyTransaction.Transaction.Symbol?.MarginCurrency))
                                            _bought += Math.Abs(historyTransaction.Asset1DecimalValue);  
                                    }
                                    else if (historyTransaction.Transaction.OrderSide == OrderSide.Sell)
                                    {
                                        if (historyTransaction.Currency.Equals(historyTransaction.Transaction.Symbol?.ProfitCurrency))
                                            _bought += Math.Abs(historyTransaction.Asset2DecimalValue);
                                    }
                                }
                                _bought = _bought.ToDecimalWithTrailingZeros(historyTransaction.CurrencyPrecision, true);
                            }
                            break;
                        case CustomSummaryProcess.Finalize:
                            if (e.Row is AssetTransactionViewModel expenseTransaction)
                            {
                                _bought = _bought.ToDecimalWithTrailingZeros(expenseTransaction.CurrencyPrecision, true);
                            }
                            e.TotalValue = _bought.ToString(CultureInfo.InvariantCulture);
                            break;
                    }
                    break;
                case "TotalSold":
                    switch (e.SummaryProcess)
                    {
                        case CustomSummaryProcess.Start:
                            _sold = 0;
                            if (e.Row is AssetTransactionViewModel expenseTransactionViewModel)
                                _sold = _sold.ToDecimalWithTrailingZeros(expenseTransactionViewModel.CurrencyPrecision, true);
                            break;
                        case CustomSummaryProcess.Calculate:
                            if (e.Row is AssetHistoryTransactionViewModel historyTransaction && !(e.Row is AssetHistoryBalanceTransactionViewModel)
                                && historyTransaction.Transaction != null)
                            {
                                if (historyTransaction.Transaction.Type != TradeTransactionType.Income)
                                {
                                    if (string.IsNullOrEmpty(historyTransaction.Currency))
                                        break;

                                    // The reverse of the bought rules: a buy adds |Asset2| in the
                                    // profit currency, and a sell adds |Asset1| in the margin
                                    // currency.
                                    if (historyTransaction.Transaction.OrderSide == OrderSide.Buy)
                                    {
                                        if (historyTransaction.Currency.Equals(historyTransaction.Transaction.Symbol?.ProfitCurrency))
                                            _sold += Math.Abs(historyTransaction.Asset2DecimalValue);
                                    }
                                    else if (historyTransaction.Transaction.OrderSide == OrderSide.Sell)
                                    {
                                        if (historyTransaction.Currency.Equals(historyTransaction.Transaction.Symbol?.MarginCurrency))
                                            _sold += Math.Abs(historyTransaction.Asset1DecimalValue);
                                    }
                                }
                                _sold = _sold.ToDecimalWithTrailingZeros(historyTransaction.CurrencyPrecision, true);
                            }
                            break;
                        case CustomSummaryProcess.Finalize:
                            if (e.Row is AssetTransactionViewModel expenseTransaction)
                            {
                                _sold = _sold.ToDecimalWithTrailingZeros(expenseTransaction.CurrencyPrecision, true);
                            }
                            e.TotalValue = _sold.ToString(CultureInfo.InvariantCulture);
                            break;
                    }
                    break;
                case "TotalCommission":
                    switch (e.SummaryProcess)
                    {
                        case CustomSummaryProcess.Start:
                            _commission = 0;
                            // Creates or resets this group's Delta commission entry alongside the
                            // commission total.
                            _deltaCommissionDictionary[e.GroupRowHandle] = decimal.Zero;
                            if (e.Row is AssetTransactionViewModel expenseTransactionViewModel)
                            {
                                _commission = _commission.ToDecimalWithTrailingZeros(expenseTransactionViewModel.CurrencyPrecision, true);
                                _deltaCommissionDictionary[e.GroupRowHandle] = _deltaCommissionDictionary[e.GroupRowHandle]
                                    .ToDecimalWithTrailingZeros(expenseTransactionViewModel.CurrencyPrecision, true);
                            }
                            break;
                        case CustomSummaryProcess.Calculate:
                            if (e.Row is AssetHistoryTransactionViewModel historyTransaction && !(e.Row is AssetHistoryBalanceTransactionViewModel)
                                && historyTransaction.Transaction != null)
                            {
                                // Guards against a Calculate step for a group whose Start did not
                                // create an entry, so the += below does not throw
                                // KeyNotFoundException.
                                if (!_deltaCommissionDictionary.ContainsKey(e.GroupRowHandle))
                                    _deltaCommissionDictionary[e.GroupRowHandle] = decimal.Zero;
                                if (historyTransaction.Transaction.Type != TradeTransactionType.Income) // 'Income' is not commission
                                {
                                    if (string.IsNullOrEmpty(historyTransaction.Currency))
                                        break;

                                    // When the transaction names a commission currency, rows in
                                    // that currency add their rounded cash commission to the
                                    // total. The amount is also added to the Delta entry, but only
                                    // when that currency is neither the symbol's margin currency
                                    // nor its profit currency.
                                    if (!string.IsNullOrEmpty(historyTransaction.Transaction.CommissionCurrency))
                                    {
                                        if (historyTransaction.Currency.Equals(historyTransaction.Transaction.CommissionCurrency))
                                        {
                                            _commission += (decimal) historyTransaction.CashCommissionRounded;

                                            if (historyTransaction.Currency.Equals(historyTransaction.Transaction.CommissionCurrency))
                                            {
                                                if (!historyTransaction.Transaction.CommissionCurrency.Equals(historyTransaction.Transaction.Symbol?.MarginCurrency)
                                                    && !historyTransaction.Transaction.CommissionCurrency.Equals(historyTransaction.Transaction.Symbol?.ProfitCurrency))
                                                    _deltaCommissionDictionary[e.GroupRowHandle] += (decimal) historyTransaction.CashCommissionRounded;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without a commission currency, the commission is counted
                                        // only for rows in the currency the trade spends: margin
                                        // currency for a buy, profit currency for a sell. These
                                        // cases never change the Delta entry.
                                        if (historyTransaction.Transaction.OrderSide == OrderSide.Buy)
                                        {
                                            if (historyTransaction.Currency.Equals(historyTransaction.Transaction.Symbol?.MarginCurrency))
                                                _commission += (decimal) historyTransaction.CashCommissionRounded;
                                        }
                                        else if (historyTransaction.Transaction.OrderSide == OrderSide.Sell)
                                        {
                                            if (historyTransaction.Currency.Equals(historyTransaction.Transaction.Symbol?.ProfitCurrency))
                                                _commission += (decimal) historyTransaction.CashCommissionRounded;
                                        }
                                    }
                                }
                                _commission = _commission.ToDecimalWithTrailingZeros(historyTransaction.CurrencyPrecision, true);
                                _deltaCommissionDictionary[e.GroupRowHandle] = _deltaCommissionDictionary[e.GroupRowHandle]
                                    .ToDecimalWithTrailingZeros(historyTransaction.CurrencyPrecision, true);
                            }
                            break;
                        case CustomSummaryProcess.Finalize:
                            if (e.Row is AssetTransactionViewModel expenseTransaction)
                            {
                                _commission = _commission.ToDecimalWithTrailingZeros(expenseTransaction.CurrencyPrecision, true);
                            }
                            e.TotalValue = _commission.ToString(CultureInfo.InvariantCulture);
                            break;
                    }
                    break;
                case "TotalRebate":
                    switch (e.SummaryProcess)
                    {
                        case CustomSummaryProcess.Start:
                            _rebate = 0;
                            if (e.Row is AssetTransactionViewModel expenseTransactionViewModel)
                                _rebate = _rebate.ToDecimalWithTrailingZeros(expenseTransactionViewModel.CurrencyPrecision, true);
                            break;
                        case CustomSummaryProcess.Calculate:
                            if (e.Row is AssetHistoryTransactionViewModel historyTransaction && !(e.Row is AssetHistoryBalanceTransactionViewModel)
                                && historyTransaction.Transaction != null
                                && !string.IsNullOrEmpty(historyTransaction.Currency))
                            {
                                // Only rows in the transaction's rebate currency add their rebate.
                                // Income rows are excluded.
                                if (historyTransaction.Transaction.Type != TradeTransactionType.Income // 'Income' is not rebate
                                    && historyTransaction.Currency.Equals(historyTransaction.Transaction.RebateCurrency))
                                    _rebate += historyTransaction.RebateDecimalValue;

                                _rebate = _rebate.ToDecimalWithTrailingZeros(historyTransaction.CurrencyPrecision, true);
                            }
                            break;
                        case CustomSummaryProcess.Finalize:
                            if (e.Row is AssetTransactionViewModel expenseTransaction)
                            {
                                _rebate = _rebate.ToDecimalWithTrailingZeros(expenseTransaction.CurrencyPrecision, true);
                            }
                            e.TotalValue = _rebate.ToString(CultureInfo.InvariantCulture);
                            break;
                    }
                    break;
                case "Delta":
                    // Delta has no Start or Calculate work. In Finalize it reads the group's
                    // already stored values of the first four group summary items by position, as
                    // sold, bought, withdrawal and deposit, so the order of those items in the
                    // grid definition matters.
                    if (e.SummaryProcess == CustomSummaryProcess.Finalize)
                    {
                        try
                        {
                            var sold = assetHistoryGrid.GetGroupSummaryValue(e.GroupRowHandle, assetHistoryGrid.GroupSummary[0]) as string;
                            var bought = assetHistoryGrid.GetGroupSummaryValue(e.GroupRowHandle, assetHistoryGrid.GroupSummary[1]) as string;
                            var withdrawal = assetHistoryGrid.GetGroupSummaryValue(e.GroupRowHandle, assetHistoryGrid.GroupSummary[2]) as string;
                            var deposit = assetHistoryGrid.GetGroupSummaryValue(e.GroupRowHandle, assetHistoryGrid.GroupSummary[3]) as string;

                            // sum = sold - bought + withdrawal - deposit + Delta commission. For
                            // example, 500 - 300 + 50 - 1000 + 2 = -748. A value that is null or
                            // fails to parse is skipped, which counts it as zero.
                            decimal sum = 0;

                            decimal parsedValue;
                            if (decimal.TryParse(sold, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedValue))
                                sum += parsedValue;

                            if (decimal.TryParse(bought, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedValue))
                                sum -= parsedValue;

                            if (decimal.TryParse(withdrawal, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedValue))
                                sum += parsedValue;

                            if (decimal.TryParse(deposit, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedValue))
                                sum -= parsedValue;

                            if (_deltaCommissionDictionary.ContainsKey(e.GroupRowHandle))
                            {
                                sum += _deltaCommissionDictionary[e.GroupRowHandle];
                                // The entry is removed once used, so the dictionary does not keep
                                // values for groups that have been finalized.
                                _deltaCommissionDictionary.Remove(e.GroupRowHandle);
                            }

                            e.TotalValue = sum.ToString(CultureInfo.InvariantCulture);
                            // Any exception is swallowed before this point is reached, which
                            // leaves this group's Delta value unset.
                            e.TotalValueReady = true;
                        }
                        catch (Exception)
                        {
                            // ignored
                        }
                    }
                    break;
            }
        }

        private void AssetHistoryGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Applies the user's saved layout over the markup default, if a saved file exists.
            RestoreLayout();
        }

        private void AssetHistoryGrid_OnUnloaded(object sender, RoutedEventArgs e)
        {
            SaveLayout();
        }

        /// <summary>
        /// Called by the host on shutdown, since Unloaded may not run when the application closes.
        /// </summary>
        public void OnAppClosing()
        {
            SaveLayout();
        }

        private void SaveLayout()
        {
            try
            {
                // Errors while saving are ignored, so closing or unloading never fails because of
                // the layout file.
                assetHistoryGrid?.SaveLayoutToXml(Config.AssetHistoryGridLayoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        public void RestoreLayout()
        {
            try
            {
                if (File.Exists(Config.AssetHistoryGridLayoutFilePath))
                {
                    assetHistoryGrid?.RestoreLayoutFromXml(Config.AssetHistoryGridLayoutFilePath);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Reloads the layout captured in the constructor. Unlike the other layout methods,
        /// failures here are logged at debug level.
        /// </summary>
        private void RestoreDefaultLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (File.Exists(Config.DefaultAssetHistoryGridLayoutFilePath))
                {
                    assetHistoryGrid?.RestoreLayoutFromXml(Config.DefaultAssetHistoryGridLayoutFilePath);
                }
            }
            catch (Exception exception)
            {
                Logger.LoggerClass.Instance.Debug(Logger.LogSource.UserInterfaceCore, exception.ToString());
            }
        }

        private static int PdfReportNegativeValueColumnWidth = 150;

        public PrintableControlLink GetPrintableControlLink(AccountingType accountType, ExportTo exportTo, out int rowCount)
        {
            // The layout is saved before the print styles and asset column widths are changed
            // below. These settings apply to the live grid, so saving first keeps them out of the
            // user's saved layout.
            SaveLayout();
            if (exportTo == ExportTo.Pdf)
            {
                // Print styles are looked up by key in the main window's resources. If a key is
                // missing, or there is no main window, the style is set to null.
                assetHistoryGridTableView.PrintColumnHeaderStyle = Application.Current?.MainWindow?.TryFindResource("pdfPrintColumnHeaderStyle") as Style;
                assetHistoryGridTableView.PrintCellStyle = Application.Current?.MainWindow?.TryFindResource("pdfPrintCellStyle") as Style;
                assetHistoryGridTableView.PrintAutoWidth = true;
                // Both export branches give the Asset1 and Asset2 columns the same fixed width.
                // PDF output differs by using auto width and the pdf-specific styles.
                asset1Col.Width = new GridColumnWidth(PdfReportNegativeValueColumnWidth);
                asset2Col.Width = new GridColumnWidth(PdfReportNegativeValueColumnWidth);
            }
            else
            {
                assetHistoryGridTableView.PrintColumnHeaderStyle = Application.Current?.MainWindow?.TryFindResource("defaultPrintColumnHeaderStyle") as Style;
                assetHistoryGridTableView.PrintCellStyle = Application.Current?.MainWindow?.TryFindResource("defaultPrintCellStyle") as Style;
                assetHistoryGridTableView.PrintAutoWidth = false;
                asset1Col.Width = new GridColumnWidth(PdfReportNegativeValueColumnWidth);
                asset2Col.Width = new GridColumnWidth(PdfReportNegativeValueColumnWidth);
            }

            var link = new PrintableControlLink(assetHistoryGridTableView)
            {
                ReportHeaderTemplate = Application.Current?.MainWindow?.TryFindResource("TradeReportHeaderTemplate") as DataTemplate,
            };

            var vm = assetHistoryGrid.DataContext as AssetHistoryViewModel;
            // The row count comes from the view model's visible item count, or 0 when the grid has
            // no AssetHistoryViewModel as DataContext.
            rowCount = vm?.VisibleItemsCount ?? 0;
            return link;
        }

        private void GridControl_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Entering the grid discards any press left from an earlier visit, so a button still
            // held from outside cannot start a drag.
            _initialDragPos = null;
            _initialDragViewModel = null;
        }

        private void GridControl_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The press position is recorded for any left press. The row is kept only when the hit
            // test falls inside a row of an AssetHistoryTransactionViewModel. In every other case
            // the stored row is cleared, which prevents a drag.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var ctrl = sender as GridControl;
                var view = e.Source as TableView;

                _initialDragPos = e.GetPosition(ctrl);

                if (ctrl != null && view != null)
                {
                    var hit = view.CalcHitInfo(e.GetPosition(ctrl));
                    if (hit.InRow)
                    {
                        var row = ctrl.GetRow(hit.RowHandle);
                        _initialDragViewModel = row as AssetHistoryTransactionViewModel;
                        return;
                    }
                }
            }
            _initialDragViewModel = null;
        }

        private void GridControl_OnMouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left button is held after a press on a row, and only
            // once the pointer has moved past the system's minimum drag distance on either axis.
            // For example, a horizontal move of 5 against a minimum of 4 is enough.
            if (e.LeftButton == MouseButtonState.Pressed && _initialDragPos != null && _initialDragViewModel != null)
            {
                var ctrl = sender as GridControl;
                var pos = e.GetPosition(ctrl);

                var diff = _initialDragPos.Value - pos;
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Uses the unique name of the symbol object when present, otherwise the row's
                    // stored name. Blank names raise no event.
                    var symbol = _initialDragViewModel.Symbol?.UniqueName ?? _initialDragViewModel.SymbolUniqueName;
                    if (!string.IsNullOrWhiteSpace(symbol))
                    {
                        StartDragAndDrop?.Invoke(symbol);
                    }
                }
            }
        }
    }
}
