using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.TradeHistory.Models;

namespace ZalraVo.Terminal.TradeHistory.ViewModels
{
    /// <summary>
    /// The trade history tab: one row per trade transaction of the loaded period. The rows follow
    /// the account's accounting type (gross, net or cash), which decides the grid the view shows.
    /// </summary>
    public class TradeHistoryViewModel : CommonHistoryViewModel<TransactionViewModel, ToolboxHistoryConfig>
    {
        private readonly Dispatcher _dispatcher;
        private readonly HistoryConfigViewModel _toolboxConfigInfo;
        private readonly ObservableCollection<SummaryTransactionViewModel> _summaries = new ObservableCollection<SummaryTransactionViewModel>();
        private AccountInfo _accountInfo;
        private bool _isHistoryUpdatingStopped;

        public TradeHistoryViewModel(IController controller, Dispatcher dispatcher, ToolboxHistoryConfig config, bool isBacktesting = false)
            : base(controller, isBacktesting)
        {
            _dispatcher = dispatcher;
            _toolboxConfigInfo = new HistoryConfigViewModel(config);

            // A backtest's rows come from its results (LoadTransactions), not from the account.
            if (isBacktesting)
                return;

            _tradingData.SubscribeOnAccountInfo(OnAccountInfoUpdated);
            _tradingData.SubscribeOnTradeTransactions(OnTradeTransactionsUpdated);
            _tradingData.SubscribeOnMassAddTradeTransactions(OnMassAddTradeTransactions);
            _tradingData.SubscribeOnStopHistoryUpdating(OnStopHistoryUpdating);
        }

        #region Properties

        public Views.TradeHistory TradeHistoryControl { get; set; }

        public bool IsGrossAccount => _accountInfo?.AccountingType == AccountingType.Gross;

        public bool IsNetAccount => _accountInfo?.AccountingType == AccountingType.Net;

        public bool IsCashAccount => _accountInfo?.AccountingType == AccountingType.Cash;

        /// <summary>
        /// A cash account's totals over the loaded rows, one row per asset: the summaries tab.
        /// </summary>
        public ObservableCollection<SummaryTransactionViewModel> Summaries => _summaries;

        public override bool SelectedItemIsTradeTransaction => SelectedItem is TradeTransactionViewModel;

        public override Symbol SelectedItemSymbol => SelectedItem?.Symbol;

        public override bool CurrentItemIsTradeTransaction => CurrentItem is TradeTransactionViewModel;

        public override Symbol CurrentItemSymbol => CurrentItem?.Symbol;

        public override BaseGridConfigViewModel<ToolboxHistoryConfig> ToolboxConfigInfo => _toolboxConfigInfo;

        #endregion

        #region Methods

        /// <summary>
        /// A new accounting type changes the kind of every row, so the loaded rows are built again.
        /// </summary>
        public void UpdateAccountInfo(AccountInfo accountInfo)
        {
            var oldType = _accountInfo?.AccountingType;
            var oldIsNewNet = _accountInfo?.IsNewNetAccount;
            _accountInfo = accountInfo;

            if (oldType != accountInfo?.AccountingType || oldIsNewNet != accountInfo?.IsNewNetAccount)
            {
                List<TradeTransaction> transactions;
                lock (_itemsLock)
                    transactions = Items.OfType<TradeTransactionViewModel>().Select(i => i.Transaction).ToList();

                lock (_itemsLock)
                    Items.Clear();
                AddTransactions(transactions);
            }

            RaisePropertyChanged(nameof(IsGrossAccount));
            RaisePropertyChanged(nameof(IsNetAccount));
            RaisePropertyChanged(nameof(IsCashAccount));
        }

        /// <summary>
        /// The loaded transactions of one symbol. isSuccess is false when updating stopped, as the
        /// rows then miss part of the period.
        /// </summary>
        public List<TradeTransaction> GetHistoryBySymbol(string uniqueSymbolName, out bool isSuccess)
        {
            isSuccess = !_isHistoryUpdatingStopped;

            lock (_itemsLock)
            {
                return Items.OfType<TradeTransactionViewModel>()
                    .Select(i => i.Transaction)
                    .Where(t => (t.Symbol?.UniqueName ?? t.SymbolName) == uniqueSymbolName)
                    .ToList();
            }
        }

        /// <summary>
        /// Replaces every row, e.g. with the trade history of a backtest.
        /// </summary>
        public void LoadTransactions(IEnumerable<TradeTransaction> transactions)
        {
            lock (_itemsLock)
                Items.Clear();
            AddTransactions(transactions);
        }

        /// <summary>
        /// The type and side columns show localized texts, which the grid reads again on refresh.
        /// </summary>
        public void UpdateLanguage()
        {
            TradeHistoryControl?.GridRefreshData();
        }

        /// <summary>
        /// One line per selected row.
        /// </summary>
        public override string ToClipboardString()
        {
            var sb = new StringBuilder();
            foreach (var item in SelectedItems.ToList())
            {
                item.AppendToClipboardString(sb);
                sb.AppendLine();
            }
            return sb.ToString();
        }

        private TradeTransactionViewModel CreateItem(TradeTransaction transaction)
        {
            if (transaction.Symbol == null)
                transaction.Symbol = GetSymbolOrNull(transaction.SymbolName);

            var accountingType = _accountInfo?.AccountingType;
            return new TradeTransactionViewModel(transaction,
                accountingType == AccountingType.Gross,
                _accountInfo?.IsNewNetAccount ?? false,
                accountingType == AccountingType.Cash);
        }

        private void AddTransactions(IEnumerable<TradeTransaction> transactions)
        {
            var items = transactions.Where(t => t != null).Select(CreateItem).ToList();
            if (items.Count > 0)
                lock (_itemsLock)
                    Items.AddRange(items);

            UpdateSummaries();
        }

        /// <summary>
        /// The totals are counted per asset as the asset history counts them: a balance operation
        /// is a deposit or a withdrawal of its currency; a fill is bought in the asset it brings
        /// (Asset 1 on a buy, Asset 2 on a sell) and sold in the one it gives; the commission goes
        /// to its own currency, else to the asset bought, and one in a third currency also counts
        /// in the delta; the rebate goes to its currency.
        /// </summary>
        private void UpdateSummaries()
        {
            var models = new SortedDictionary<string, SummaryDataModel>();
            SummaryDataModel Of(string currency, int precision)
            {
                if (!models.TryGetValue(currency, out var model))
                    models[currency] = model = new SummaryDataModel { CurrencyFormat = Currency.GetFormatByPrecision(precision), CurrencyPrecision = precision };
                return model;
            }

            List<TradeTransactionViewModel> rows;
            lock (_itemsLock)
                rows = IsCashAccount ? Items.OfType<TradeTransactionViewModel>().ToList() : new List<TradeTransactionViewModel>();

            foreach (var row in rows)
            {
                var transaction = row.Transaction;
                if (transaction.Type == TradeTransactionType.Balance && !string.IsNullOrEmpty(transaction.TransactionCurrency))
                {
                    var balance = Of(transaction.TransactionCurrency, transaction.TransactionCurrencyPrecision);
                    if (transaction.TransactionAmount >= 0)
                        balance.Deposit += (decimal)transaction.TransactionAmount;
                    else
                        balance.Withdrawal -= (decimal)transaction.TransactionAmount;
                    continue;
                }

                var symbol = transaction.Symbol;
                if (transaction.Type == TradeTransactionType.Income || symbol == null || !(transaction.OrderLastFillAmount > 0))
                    continue;

                var isBuy = transaction.OrderSide == OrderSide.Buy;
                var margin = Of(symbol.MarginCurrency, symbol.MarginCurrencyPrecision);
                var profit = Of(symbol.ProfitCurrency, symbol.ProfitCurrencyPrecision);
                if (isBuy)
                {
                    margin.Bought += Math.Abs(row.Asset1DecimalValue);
                    profit.Sold += Math.Abs(row.Asset2DecimalValue);
                }
                else
                {
                    margin.Sold += Math.Abs(row.Asset1DecimalValue);
                    profit.Bought += Math.Abs(row.Asset2DecimalValue);
                }

                var commission = (decimal)row.CashCommissionRounded;
                if (string.IsNullOrEmpty(transaction.CommissionCurrency))
                    (isBuy ? margin : profit).Commission += commission;
                else
                {
                    var commissionModel = Of(transaction.CommissionCurrency, transaction.CommissionCurrencyPrecision);
                    commissionModel.Commission += commission;
                    if (transaction.CommissionCurrency != symbol.MarginCurrency && transaction.CommissionCurrency != symbol.ProfitCurrency)
                        commissionModel.CommissionDelta += commission;
                }

                if (!string.IsNullOrEmpty(transaction.RebateCurrency) && row.RebateDecimalValue is decimal rebate)
                    Of(transaction.RebateCurrency, Currency.GetDefaultPrecisionByCurrency(transaction.RebateCurrency)).Rebate += rebate;
            }

            _summaries.Clear();
            foreach (var pair in models)
            {
                var summary = new SummaryTransactionViewModel { IsCashAccount = true, Currency = pair.Key };
                summary.UpdateByModel(pair.Value);
                _summaries.Add(summary);
            }
        }

        /// <summary>
        /// Controller events may come from another thread; the rows change on the view's thread.
        /// </summary>
        private void Invoke(Action action)
        {
            if (_dispatcher == null || _dispatcher.CheckAccess())
                action();
            else
                _dispatcher.BeginInvoke(action);
        }

        #endregion

        #region Event handlers

        private void OnAccountInfoUpdated(AccountInfo prevAccInfo, AccountInfo accInfo)
        {
            Invoke(() => UpdateAccountInfo(accInfo));
        }

        private void OnTradeTransactionsUpdated(TradeTransactionUpdatedEventArgs e)
        {
            switch (e.Action)
            {
                case UpdateAction.Add:
                    Invoke(() => AddTransactions(new[] { e.Transaction }));
                    break;
                case UpdateAction.RemoveAll:
                    Invoke(() =>
                    {
                        _isHistoryUpdatingStopped = false;
                        lock (_itemsLock)
                            Items.Clear();
                        UpdateSummaries();
                    });
                    break;
            }
        }

        private void OnMassAddTradeTransactions(MassTradeTransactionEventArgs e)
        {
            Invoke(() => AddTransactions(e.Transactions));
        }

        private void OnStopHistoryUpdating(object sender, EventArgs e)
        {
            _isHistoryUpdatingStopped = true;
        }

        #endregion

        /// <summary>
        /// The history grid's settings, with no per-column widths of its own.
        /// </summary>
        private sealed class HistoryConfigViewModel : BaseGridConfigViewModel<ToolboxHistoryConfig>
        {
            public HistoryConfigViewModel(ToolboxHistoryConfig model)
                : base(model)
            {
            }
        }
    }
}
