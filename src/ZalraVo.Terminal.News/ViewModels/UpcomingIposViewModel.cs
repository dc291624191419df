/*
 * Keeps the IPO rows of a toolbox grid and turns user actions into events. UpdateItems rebuilds
 * the row list under _itemsLockObj and reuses an existing row view model whenever its model equals
 * an incoming record. A row double-click raises RequestOpenIpoDetailsWindow with a localized title
 * chosen by runtime type. The new-order command raises NewOrderPressedEvent for the selected
 * symbol. ToClipboardString renders the selected rows as tab-separated text under a localized
 * header.
 */
using Infragistics.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;
using DevExpress.Mvvm;

namespace ZalraVo.Terminal.News.ViewModels
{
    public class UpcomingIposViewModel : StockEventsViewModel<IpoViewModel>
    {
        /// <summary>
        /// Raised with the selected row's SymbolUniqueName and the command parameter passed through
        /// unchanged.
        /// </summary>
        public event NewOrderPressedHandler NewOrderPressedEvent;

        private readonly DelegateCommand<string> _newOrderCommand;

        public UpcomingIposViewModel(IController controller)
            : this(controller, Config.Instance.ToolBox.UpcomingIpos)
        { }

        /// <summary>
        /// Starts with an empty handler, so raising it needs no subscriber.
        /// </summary>
        public event EventHandler<IpoViewModel> RequestOpenIpoDetailsWindow = delegate { };

        public UpcomingIposViewModel(IController controller, ToolboxDevExpressGridConfig toolboxGridConfig) : base(controller, toolboxGridConfig)
        {
            RowDoubleClickCommand = new DelegateCommand(ExecuteRowDoubleClickCommand);
            // The command can run only while a row is selected.
            _newOrderCommand = new DelegateCommand<string>(OnNewOrderCommand, s => SelectedItem != null);
        }

        protected override void UpdateCommands()
        {
            base.UpdateCommands();

            // IsItemSelected is computed and raises no change notice of its own, so it is
            // announced here each time the commands are updated.
            RaisePropertyChanged(nameof(IsItemSelected));
        }

        public bool IsItemSelected => SelectedItem != null;

        public void UpdateItems(IEnumerable<IpoV2> newItems, bool isItemsLoaded)
        {
            // Skips the update while the grid is empty, nothing arrived and loading is not
            // finished. In that case IsItemsLoaded keeps its value and the empty collection is not
            // replaced.
            if (!Items.Any() && !newItems.Any() && !isItemsLoaded)
            {
                return;
            }

            lock (_itemsLockObj)
            {
                IsItemsLoaded = isItemsLoaded;

                var newItemsCollection = new ObservableCollectionExtended<IpoViewModel>();

                foreach (var item in newItems)
                {
                    // Matching uses the model's Equals, and rows whose Model is null never match.
                    // Each incoming record scans the current rows, so the work grows with old rows
                    // times new rows.
                    var vm = Items.FirstOrDefault(s => s.Model != null && s.Model.Equals(item));
                    if (vm == null)
                    {
                        var successfulViewModel = new IpoViewModel(item);
                        newItemsCollection.Add(successfulViewModel);
                    }
                    else
                    {
                        // Gives the existing row instance the newer record instead of creating a
                        // new view model.
                        vm.Model = item;
                        newItemsCollection.Add(vm);
                    }
                }

                // Swaps in the whole collection, so rows missing from newItems are dropped and the
                // new order follows newItems.
                Items = newItemsCollection;
                UpdateTotalItemsCount();
            }
        }

        public override string ToClipboardString()
        {
            // Returns an empty string when nothing is selected, so no header is copied on its own.
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            // The header has eleven localized column names separated by tabs, with no tab after
            // the last.
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbol", (CultureInfo)null)); //Symbol
            sb.Append("\t");
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "companyHeader", (CultureInfo)null)); //Company
            sb.Append("\t");
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "exchangeMarket", (CultureInfo)null));  //Exchange
            sb.Append("\t");
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "cik", (CultureInfo)null)); // Cik
            sb.Append("\t");
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "expectedIpoDate", (CultureInfo)null));  //Expected Date
            sb.Append("\t");
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "lowPrice", (CultureInfo)null)); //Low Price
            sb.Append("\t");
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "highPrice", (CultureInfo)null));  //High Price
            sb.Append("\t");
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "shares", (CultureInfo)null)); //Shares
            sb.Append("\t");
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "offerAmount", (CultureInfo)null));  //Offer Amount
            sb.Append("\t");
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "amount", (CultureInfo)null));  //Amount
            sb.Append("\t");
            sb.Append(LocalizeDictionary.GetLocalizedString("Strings", "percentOffered", (CultureInfo)null));  //Percent Offered

            foreach (var item in SelectedItems)
            {
                // The header is already in the builder, so every row, including the first, starts
                // on a new line.
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }

                // A null entry still gets its line break but leaves the line empty.
                if (item != null)
                {
                    sb.Append(item.ToClipboardString());
                }
            }

            return sb.ToString();
        }

        public DelegateCommand RowDoubleClickCommand { get; private set; }

        private void ExecuteRowDoubleClickCommand()
        {
            // Uses CurrentItem, the row under the double-click, and not SelectedItem.
            ShowItemDetails(CurrentItem);
        }

        internal void ShowItemDetails(IpoViewModel vm)
        {
            string windowName;
            // A RecentIposViewModel gets the recent-IPO title, and every other instance gets the
            // upcoming-IPO title.
            if (this is RecentIposViewModel)
            {
                windowName = LocalizeDictionary.GetLocalizedString("Strings", "recentIPO", (CultureInfo)null);
            }
            else
            {
                windowName = LocalizeDictionary.GetLocalizedString("Strings", "upcomingIPO", (CultureInfo)null);
            }

            // The localized title is passed as the event's sender argument, and the row view model
            // as its data.
            RequestOpenIpoDetailsWindow?.Invoke(windowName, vm);
        }

        /// <summary>
        /// Looks up the selected row's symbol in the controller's symbol storage. It is false when
        /// no row is selected or when the lookup returns null.
        /// </summary>
        public bool IsSymbolExist => SelectedItem != null ? _controller.GetSymbolsDataStorage().Get(SelectedItem.SymbolUniqueName, false) != null : false;

        public DelegateCommand<string> NewOrderCommand => _newOrderCommand;
        private void OnNewOrderCommand(string parameter)
        {
            // Checked again because Execute can be called directly, without the can-execute test.
            if (SelectedItem != null)
            {
                NewOrderPressedEvent?.Invoke(SelectedItem.SymbolUniqueName, parameter);
            }               
        }
    }
}
