using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.TriggerHistory.Views;

namespace ZalraVo.Terminal.TriggerHistory.ViewModels
{
    /// <summary>
    /// The trigger history tab: one row per contingent order trigger report. Reports come from the
    /// controller one by one or in batches, and a Reset clears the rows before a new history
    /// request fills them again.
    /// </summary>
    public class TriggerHistoryViewModel : CommonHistoryViewModel<ContingentOrderTriggerViewModel, ToolboxDevExpressGridConfig>
    {
        private readonly ToolboxDevExpressGridConfigViewModel _toolboxConfigInfo;

        public TriggerHistoryViewModel(IController controller)
            : base(controller)
        {
            _toolboxConfigInfo = new ToolboxDevExpressGridConfigViewModel(Config.Instance.ToolBox.TriggerHistory);

            _tradingData.SubscribeOnContingentOrderTriggerReports(OnContingentOrderTriggerReportUpdated);
            _tradingData.SubscribeOnMassContingentOrderTriggerReport(OnMassContingentOrderTriggerReport);
        }

        #region Properties

        public TriggerHistoryGrid TriggerHistoryControl { get; set; }

        /// <summary>
        /// The row count given to the report header.
        /// </summary>
        public int VisibleItemsCount => Items.Count;

        public override bool SelectedItemIsTradeTransaction => SelectedItem != null;

        public override Symbol SelectedItemSymbol => SelectedItem?.Symbol;

        public override bool CurrentItemIsTradeTransaction => CurrentItem != null;

        public override Symbol CurrentItemSymbol => CurrentItem?.Symbol;

        public override BaseGridConfigViewModel<ToolboxDevExpressGridConfig> ToolboxConfigInfo => _toolboxConfigInfo;

        #endregion

        #region Methods

        /// <summary>
        /// The type and state columns show localized texts, which the grid reads again on refresh.
        /// </summary>
        public void UpdateLanguage()
        {
            TriggerHistoryControl?.GridRefreshData();
        }

        /// <summary>
        /// One line per selected row, in the order of selection.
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

        private ContingentOrderTriggerViewModel CreateItem(ContingentOrderTriggerReport report)
        {
            // The symbol may be unknown when the report arrives; the row then shows the name it
            // carries.
            if (report.Symbol == null)
                report.Symbol = GetSymbolOrNull(report.SymbolName);

            return new ContingentOrderTriggerViewModel(report);
        }

        private void AddReports(IEnumerable<ContingentOrderTriggerReport> reports)
        {
            var items = reports.Where(r => r != null).Select(CreateItem).ToList();
            if (items.Count == 0)
                return;

            lock (_itemsLock)
                Items.AddRange(items);

            RaisePropertyChanged(nameof(VisibleItemsCount));
        }

        #endregion

        #region Event handlers

        private void OnContingentOrderTriggerReportUpdated(ContingentOrderTriggerReportUpdatedEventArgs e)
        {
            switch (e.Action)
            {
                case UpdateAction.Add:
                    AddReports(new[] { e.Report });
                    break;
                case UpdateAction.RemoveAll:
                    lock (_itemsLock)
                        Items.Clear();
                    RaisePropertyChanged(nameof(VisibleItemsCount));
                    break;
            }
        }

        private void OnMassContingentOrderTriggerReport(MassContingentOrderTriggerReportEventArgs e)
        {
            AddReports(e.Reports);
        }

        #endregion
    }
}
