using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.TradeHistory.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.TradeHistoryPage
{
    /// <summary>
    /// The trade history grid of a backtest. It runs in backtesting mode, so the period, export and
    /// order commands of the live history stay off; its rows come only from the loaded results.
    /// </summary>
    public class BacktesterTradeHistoryGridViewModel : CommonHistoryViewModel<TransactionViewModel, ToolboxHistoryConfig>
    {
        private readonly GridConfigViewModel _toolboxConfigInfo;
        private AccountingType _accountingType = AccountingType.Gross;

        public BacktesterTradeHistoryGridViewModel(IController controller)
            : base(controller, true)
        {
            _toolboxConfigInfo = new GridConfigViewModel(Config.Instance.ToolBox.History);
        }

        public ZalraVo.Terminal.TradeHistory.Views.TradeHistory TradeHistoryControl { get; set; }

        public bool IsGrossAccount => _accountingType == AccountingType.Gross;

        public bool IsNetAccount => _accountingType == AccountingType.Net;

        public bool IsCashAccount => _accountingType == AccountingType.Cash;

        public override bool SelectedItemIsTradeTransaction => SelectedItem is TradeTransactionViewModel;

        public override Symbol SelectedItemSymbol => SelectedItem?.Symbol;

        public override bool CurrentItemIsTradeTransaction => CurrentItem is TradeTransactionViewModel;

        public override Symbol CurrentItemSymbol => CurrentItem?.Symbol;

        public override BaseGridConfigViewModel<ToolboxHistoryConfig> ToolboxConfigInfo => _toolboxConfigInfo;

        /// <summary>
        /// The rows follow the emulated account's type; symbols come from the backtest's own trade
        /// server settings.
        /// </summary>
        public void Load(IEnumerable<TradeTransaction> transactions, AccountingType accountingType, IReadOnlyDictionary<string, Symbol> symbols)
        {
            _accountingType = accountingType;
            var items = transactions.Where(t => t != null).Select(t =>
            {
                if (t.Symbol == null && t.SymbolName != null && symbols != null && symbols.TryGetValue(t.SymbolName, out var symbol))
                    t.Symbol = symbol;
                return (TransactionViewModel)new TradeTransactionViewModel(t, IsGrossAccount, false, IsCashAccount);
            }).ToList();

            lock (_itemsLock)
            {
                Items.Clear();
                Items.AddRange(items);
            }

            RaisePropertyChanged(nameof(IsGrossAccount));
            RaisePropertyChanged(nameof(IsNetAccount));
            RaisePropertyChanged(nameof(IsCashAccount));
            TradeHistoryControl?.GridRefreshData();
        }

        public void Clear()
        {
            lock (_itemsLock)
                Items.Clear();
        }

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

        private sealed class GridConfigViewModel : BaseGridConfigViewModel<ToolboxHistoryConfig>
        {
            public GridConfigViewModel(ToolboxHistoryConfig model)
                : base(model)
            {
            }
        }
    }
}
