/*
 * Holds the grid of merger and acquisition events announced at or after the current trading time.
 * UpdateItems rebuilds Items from a feed and reuses existing row view models when their models are
 * equal, and RemovePastEvents takes out rows whose date has since passed and returns them. When
 * the selection changes, UpdateCommands rebuilds a trading menu from the acquirer and target
 * symbols. Picking a menu entry raises NewOrderPressedEvent, and a row double-click raises a
 * request to open the details window. Every change to Items takes the shared items lock.
 */
using DevExpress.Mvvm;
using Infragistics.Collections;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.News.ViewModels
{
    public class UpcomingMergerAndAcquisitionsViewModel : StockEventsViewModel<MergerAndAcquisitionViewModel>
    {
        /// <summary>
        /// This stays null when nothing is selected or neither symbol resolves, which lets
        /// IsTradingMenuItemsExist report false.
        /// </summary>
        private ObservableCollection<MenuItemViewModel> _tradingMenuItems;
        private readonly DelegateCommand<Symbol> _selectSymbolCommand;

        /// <summary>
        /// The filter is checked against the clock at the moment each update arrives, so the same
        /// event can pass now and fail in a later update.
        /// </summary>
        internal virtual bool IncomingItemsFilter(MergerAndAcquisition ma)
        {
            return ma.AnnounceDate >= TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
        }
        public UpcomingMergerAndAcquisitionsViewModel(IController controller) : this(controller, Config.Instance.ToolBox.UpcomingMergerAndAcquisitions) { }

        /// <summary>
        /// The empty-delegate initializer means the event always has at least one handler.
        /// </summary>
        public event EventHandler<MergerAndAcquisitionViewModel> RequestOpenMergerAndAcquisitionDetailsWindow = delegate { };
        public UpcomingMergerAndAcquisitionsViewModel(IController controller, ToolboxDevExpressGridConfig toolboxGridConfig) : base(controller, toolboxGridConfig)
        {
            _selectSymbolCommand = new DelegateCommand<Symbol>(OnSelectSymbolCommand);
            RowDoubleClickCommand = new DelegateCommand(ExecuteRowDoubleClickCommand);
        }

        /// <summary>
        /// Re-raising IsItemSelected and rebuilding the menu here keeps both in step with every
        /// selection change the base class reports.
        /// </summary>
        protected override void UpdateCommands()
        {
            base.UpdateCommands();
            RaisePropertyChanged(nameof(IsItemSelected));

            UpdateTradingMenu();
        }

        public bool IsItemSelected => SelectedItem != null;
        public void UpdateItems(IEnumerable<MergerAndAcquisition> newItems, bool isItemsLoaded)
        {
            // This skips the lock only while nothing is shown, nothing arrived and loading is
            // unfinished. Once isItemsLoaded is true, even an empty feed runs through and records
            // the flag.
            if (!Items.Any() && !newItems.Any() && !isItemsLoaded)
                return;

            lock (_itemsLockObj)
            {
                IsItemsLoaded = isItemsLoaded;

                // A fresh collection replaces Items, so rows whose model is missing from newItems
                // disappear from the grid.
                var collection = new ObservableCollectionExtended<MergerAndAcquisitionViewModel>();

                foreach (var item in newItems.Where(IncomingItemsFilter))
                {
                    // A matching row keeps its view model object and only swaps its Model. Equal
                    // entries inside newItems each add a row.
                    var itemViewModel = Items.FirstOrDefault(s => s.Model != null && s.Model.Equals(item));
                    if (itemViewModel == null)
                    {

                        var viewModel = new MergerAndAcquisitionViewModel(item);
                        collection.Add(viewModel);
                    }
                    else
                    {
                        itemViewModel.Model = item;
                        collection.Add(itemViewModel);

                    }
                }
                Items = collection;
                UpdateTotalItemsCount();
            }
        }

        public List<MergerAndAcquisitionViewModel> RemovePastEvents()
        {
            lock (_itemsLockObj)
            {
                var oldEvents = new List<MergerAndAcquisitionViewModel>();
                var currentTime = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);

                // The loop walks backwards so RemoveAt never shifts an index not yet visited. For
                // example, with dates [past, future, past], it removes index 2, keeps index 1 and
                // removes index 0, which returns the two past rows in reverse order.
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    if (Items[i].AnnounceDate < currentTime)
                    {
                        oldEvents.Add(Items[i]);
                        Items.RemoveAt(i);
                    }
                }

                UpdateTotalItemsCount();
                return oldEvents;
            }
        }

        /// <summary>
        /// The text is a tab-separated header of localized column names, followed by one line per
        /// selected item.
        /// </summary>
        public override string ToClipboardString()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
                return string.Empty;

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "date", null));
            stringBuilder.Append("\t");
            stringBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "eventId", null));
            stringBuilder.Append("\t");
            stringBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "actionType", null));
            stringBuilder.Append("\t");
            stringBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "actionStatus", null));
            stringBuilder.Append("\t");
            stringBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "acquirerSymbol", null));
            stringBuilder.Append("\t");
            stringBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "targetSymbol", null));
            stringBuilder.Append("\t");
            stringBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "updated", null));
            stringBuilder.Append("\t");
            stringBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "purchasePricePerShare", null));
            stringBuilder.Append("\t");
            stringBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "pricePerShareCurrency", null));
            stringBuilder.Append("\t");
            stringBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "newsReference", null));


            foreach (var mergerAndAcquisition in SelectedItems)
            {
                // The header always adds tab characters, so the length is never zero here and each
                // item starts on its own line. A null entry leaves an empty line.
                if (stringBuilder.Length != 0)
                    stringBuilder.AppendLine();

                if (mergerAndAcquisition != null)
                    stringBuilder.Append(mergerAndAcquisition.ToClipboardString());
            }

            return stringBuilder.ToString();
        }

        #region Commands

        public DelegateCommand RowDoubleClickCommand { get; private set; }

        private void ExecuteRowDoubleClickCommand()
        {
            // This passes CurrentItem rather than SelectedItem, and handlers receive it even when
            // it is null.
            RequestOpenMergerAndAcquisitionDetailsWindow?.Invoke(this, CurrentItem);
        }

        #region CrossAction

        public ObservableCollection<MenuItemViewModel> TradingMenuItems => _tradingMenuItems;

        /// <summary>
        /// The menu is rebuilt from scratch on each call. Symbols that the storage lookup cannot
        /// resolve are skipped, and an empty result collapses to null.
        /// </summary>
        private void UpdateTradingMenu()
        {
            if (SelectedItem == null)
            {
                _tradingMenuItems = null;
            }
            else
            {
                _tradingMenuItems = new ObservableCollection<MenuItemViewModel>();

                Symbol symbol = _controller.GetSymbolsDataStorage().Get(SelectedItem.AcquirerUniqueSymbolName, false);
                AddMenuItem(symbol);

                symbol = _controller.GetSymbolsDataStorage().Get(SelectedItem.TargetUniqueSymbolName, false);
                AddMenuItem(symbol);

                if (_tradingMenuItems.Count == 0)
                    _tradingMenuItems = null;
            }
            RaisePropertyChanged(nameof(IsTradingMenuItemsExist));
            RaisePropertyChanged(nameof(TradingMenuItems));
        }
        private void AddMenuItem(Symbol s)
        {
            if (s == null)
                return;

            // Every entry shares one command and carries its own Symbol as the parameter.
            _tradingMenuItems.Add(new MenuItemViewModel
            {
                Title = s.DisplayName,
                Command = SelectSymbolCommand,
                CommandParameter = s
            });
        }

        public bool IsTradingMenuItemsExist => _tradingMenuItems != null && _tradingMenuItems.Any();

        public DelegateCommand<Symbol> SelectSymbolCommand => _selectSymbolCommand;

        public event NewOrderPressedHandler NewOrderPressedEvent;
        private void OnSelectSymbolCommand(Symbol symbol)
        {
            // Menu entries only ever carry non-null symbols. This sends the symbol's unique name
            // together with the fixed "NEW_ORDER" action key.
            NewOrderPressedEvent?.Invoke(symbol.UniqueName, "NEW_ORDER");
        }

        #endregion //CrossAction

        #endregion //Commands
    }
}
