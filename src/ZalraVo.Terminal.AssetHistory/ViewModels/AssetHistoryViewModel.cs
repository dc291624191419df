using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.AssetHistory.ViewModels
{
    /// <summary>
    /// The asset history of a cash account: every transaction that moves an asset, once in the
    /// group of each asset it moves. A balance operation moves its own currency; a fill moves the
    /// symbol's base asset (Asset 1) and its quote asset (Asset 2), so it stands in both groups.
    /// Transactions arrive from the controller on the UI thread, as single ones or in batches; a
    /// Reset clears the list before a new history request fills it again.
    /// </summary>
    public class AssetHistoryViewModel : CommonHistoryViewModel<AssetHistoryTransactionViewModel, ToolboxAssetHistoryConfig>
    {
        private readonly Dispatcher _dispatcher;
        private readonly ToolboxAssetHistoryConfigViewModel _toolboxConfigInfo;
        private int _visibleItemsCount;

        public AssetHistoryViewModel(IController controller, Dispatcher dispatcher)
            : base(controller)
        {
            _dispatcher = dispatcher;
            _toolboxConfigInfo = new ToolboxAssetHistoryConfigViewModel(Config.Instance.ToolBox.AssetHistory);

            controller.SubscribeOnTradeTransactions(OnTradeTransactionsUpdated);
            controller.SubscribeOnMassAddTradeTransactions(OnMassAddTradeTransactions);
        }

        /// <summary>
        /// The view the rows are shown in; the list refreshes its grid after a change, so the
        /// group summaries are computed again.
        /// </summary>
        public Views.AssetHistory AssetHistoryControl { get; set; }

        public override BaseGridConfigViewModel<ToolboxAssetHistoryConfig> ToolboxConfigInfo => _toolboxConfigInfo;

        public int VisibleItemsCount
        {
            get { return _visibleItemsCount; }
            private set
            {
                if (_visibleItemsCount == value)
                    return;

                _visibleItemsCount = value;
                RaisePropertyChanged(nameof(VisibleItemsCount));
            }
        }

        /// <summary>
        /// Balance rows are no trades: no order can be placed from them and a double click on them
        /// does nothing.
        /// </summary>
        public override bool SelectedItemIsTradeTransaction => IsTradeTransaction(SelectedItem);

        public override Symbol SelectedItemSymbol => SelectedItem?.Symbol;

        public override bool CurrentItemIsTradeTransaction => IsTradeTransaction(CurrentItem);

        public override Symbol CurrentItemSymbol => CurrentItem?.Symbol;

        private static bool IsTradeTransaction(AssetHistoryTransactionViewModel item)
        {
            return item != null && !(item is AssetHistoryBalanceTransactionViewModel) && item.Symbol != null;
        }

        public void UpdateLanguage()
        {
            AssetHistoryControl?.GridRefreshData();
        }

        private void OnTradeTransactionsUpdated(TradeTransactionUpdatedEventArgs e)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(new Action(() => OnTradeTransactionsUpdated(e)));
                return;
            }

            if (e.Action == UpdateAction.RemoveAll)
            {
                lock (_itemsLock)
                    Items.Clear();
                OnItemsChanged();
                return;
            }

            if (e.Transaction != null && e.Action == UpdateAction.Add)
                AddTransactions(new[] { e.Transaction });
        }

        private void OnMassAddTradeTransactions(MassTradeTransactionEventArgs e)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(new Action(() => OnMassAddTradeTransactions(e)));
                return;
            }

            AddTransactions(e.Transactions);
        }

        private void AddTransactions(IEnumerable<TradeTransaction> transactions)
        {
            var rows = transactions.Where(t => t != null).SelectMany(CreateRows).ToList();
            if (rows.Count == 0)
                return;

            lock (_itemsLock)
                Items.AddRange(rows);
            OnItemsChanged();
        }

        /// <summary>
        /// The rows of one transaction, one per asset it moves; transactions that move no asset
        /// (orders placed, modified or cancelled) give none.
        /// </summary>
        internal IEnumerable<AssetHistoryTransactionViewModel> CreateRows(TradeTransaction transaction)
        {
            if (transaction.Type == TradeTransactionType.Balance)
            {
                if (transaction.Reason == TradeTransactionReason.Dividend && transaction.Symbol == null)
                    transaction.Symbol = GetSymbolOrNull(transaction.SymbolName);
                yield return new AssetHistoryBalanceTransactionViewModel(transaction, transaction.TransactionCurrency, transaction.TransactionCurrencyPrecision);
                yield break;
            }

            if (transaction.Type == TradeTransactionType.SymbolInfo)
            {
                yield return new AssetHistoryTransactionViewModel(transaction, transaction.TransactionCurrency, transaction.TransactionCurrencyPrecision, true);
                yield break;
            }

            if (!(transaction.OrderLastFillAmount > 0))
                yield break;

            var symbol = transaction.Symbol ?? GetSymbolOrNull(transaction.SymbolName);
            if (symbol == null)
                yield break;

            transaction.Symbol = symbol;
            yield return new AssetHistoryTransactionViewModel(transaction, symbol.MarginCurrency, symbol.MarginCurrencyPrecision, true);
            if (symbol.ProfitCurrency != symbol.MarginCurrency)
                yield return new AssetHistoryTransactionViewModel(transaction, symbol.ProfitCurrency, symbol.ProfitCurrencyPrecision, true);
        }

        private void OnItemsChanged()
        {
            VisibleItemsCount = Items.Count;
            AssetHistoryControl?.GridRefreshData();
        }

        /// <summary>
        /// The selected rows, one line each.
        /// </summary>
        public override string ToClipboardString()
        {
            var sb = new StringBuilder();
            foreach (var item in SelectedItems.ToList())
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                item.AppendToClipboardString(sb);
            }
            return sb.ToString();
        }

        protected override void OnDispose()
        {
            _tradingData.UnsubscribeOnTradeTransactions(OnTradeTransactionsUpdated);
            _tradingData.UnsubscribeOnMassAddTradeTransactions(OnMassAddTradeTransactions);
            base.OnDispose();
        }
    }
}
