/*
 * Holds dividend rows dated from today onward, with today taken in the trade time kind set in
 * config. UpdateItems refreshes the rows as a whole, and RemovePastEvents trims past rows and
 * hands back the ones it drops; both run under _itemsLockObj. The view model also exports the
 * selection as tab-separated text. It turns grid actions such as new order, drag start and row
 * double-click into events that carry the symbol's unique name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Infragistics.Collections;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.News.ViewModels
{
    public class UpcomingDividendsViewModel : StockEventsViewModel<DividendViewModel>
    {
        private readonly DelegateCommand<string> _newOrderCommand;

        public event StartDragAndDropHandler StartDragAndDrop;

        public UpcomingDividendsViewModel(IController controller)
            : this(controller, Config.Instance.ToolBox.UpcomingDividends)
        {
        }

        /// <summary>
        /// Both events start with an empty handler, so they are raised below without a null check.
        /// </summary>
        public event NewOrderPressedHandler NewOrderPressedEvent = delegate ( string a, string d ) { };
        public event MouseDoubleClickBySymbolHandler MouseDoubleClickEvent = delegate ( MarketWatchAction a, string d ) { };

        public UpcomingDividendsViewModel(IController controller, ToolboxDevExpressGridConfig toolboxGridConfig) : base(controller, toolboxGridConfig)
        {
            // The new-order command can run only while a row is selected, and its string parameter
            // becomes the event's second argument unchanged.
            _newOrderCommand = new DelegateCommand<string>(OnNewOrderCommand, s => SelectedItem != null);
            RowDoubleClickCommand = new DelegateCommand(ExecuteRowDoubleClickCommand);
        }

        internal virtual bool IncomingItemsFilter(Dividend d)
        {
            // This is virtual so a derived view model can admit other dates. Here a dividend
            // passes only if its Time is on or after the value returned for today.
            var t = TimeCommon.TodayDateAccordingTimeKind(Config.Instance.Trading.TradeTimeKind);
            return d.Time >= t;
        }

        public virtual void UpdateItems(IEnumerable<Dividend> newItems)
        {
            lock (_itemsLockObj)
            {
                // A new collection replaces Items at the end, so any row missing from newItems or
                // rejected by the filter is dropped.
                var items = new ObservableCollectionExtended<DividendViewModel>();

                foreach (var item in newItems.Where(IncomingItemsFilter))
                {
                    // Incoming dividends are matched to existing rows by Model.Equals. A matched
                    // row keeps its view model object and only receives the new model, so it is
                    // not rebuilt.
                    var existing = Items.FirstOrDefault(d => d.Model != null && d.Model.Equals(item));
                    if (existing == null)
                    {
                        var d = new DividendViewModel(item);
                        items.Add(d);
                    }
                    else
                    {
                        existing.Model = item;
                        items.Add(existing);
                    }
                }
                Items = items;
                UpdateTotalItemsCount();
            }
        }

        public List<DividendViewModel> RemovePastEvents()
        {
            lock (_itemsLockObj)
            {
                var res = new List<DividendViewModel>();
                var today = TimeCommon.TodayDateAccordingTimeKind(Config.Instance.Trading.TradeTimeKind);

                // Walking backward lets RemoveAt run without shifting rows not yet visited. As a
                // result, the returned list holds the removed rows in reverse grid order.
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    if (Items[i].Time < today)
                    {
                        res.Add(Items[i]);
                        Items.RemoveAt(i);
                    }
                }
                UpdateTotalItemsCount();
                return res;
            }
        }

        public override string ToClipboardString()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
                return string.Empty;

            // There are seven localized headers, and the line layout matches the corporate actions
            // export.
            var strBuilder = new StringBuilder();
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "date", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbol", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "ticker", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "isin", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "grossRate", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "tax", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "fee", null));

            foreach (var item in SelectedItems)
            {
                if (strBuilder.Length != 0)
                    strBuilder.AppendLine();

                if (item != null)
                    strBuilder.Append(item.ToClipboardString());
            }

            return strBuilder.ToString();
        }

        public DelegateCommand<string> NewOrderCommand => _newOrderCommand;

        private void OnNewOrderCommand(string parameter)
        {
            var curSymb = SelectedItem;
            string symbol = null;
            // With no selection the event still fires, with a null symbol.
            if (curSymb != null)
                symbol = curSymb.Symbol?.UniqueName;
            NewOrderPressedEvent(symbol, parameter);
        }

        public void DragAndDropStarting(string symbolUniqueName)
        {
            // Nothing happens when no handler is attached.
            StartDragAndDrop?.Invoke((object)symbolUniqueName);
        }

        public ICommand RowDoubleClickCommand { get; private set; }

        private void ExecuteRowDoubleClickCommand()
        {
            // This reads CurrentItem, not SelectedItem. The action comes from config and is passed
            // to subscribers along with the symbol's unique name.
            if (CurrentItem != null)
            {
                var dividendsDoubleClickAction = Config.Instance.MiscellaneousConfig.NewsDividendsDoubleClickAction;
                MouseDoubleClickEvent.Invoke(dividendsDoubleClickAction, CurrentItem.Model.Symbol.UniqueName);
            }
        }
    }
}
