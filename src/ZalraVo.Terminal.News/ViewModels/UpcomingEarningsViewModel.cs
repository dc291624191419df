/*
 * Holds earnings reports still to come. The caller sends each list and says whether loading has
 * finished, and UpdateItems rebuilds the rows under the base lock in the order received. Any row
 * whose earning Equals one already shown keeps its row object. NewOrderCommand forwards the
 * selected row's symbol name, and ToClipboardString writes a tab-separated header line followed by
 * one line per selected row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Mvvm;
using Infragistics.Collections;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.News.ViewModels
{
    /// <summary>
    /// Earnings reports to come, as the data service sends them.
    /// </summary>
    public class UpcomingEarningsViewModel : StockEventsViewModel<UpcomingEarningViewModel>
    {
        /// <summary>
        /// Built on the first read of NewOrderCommand and kept from then on.
        /// </summary>
        private DelegateCommand<string> _newOrderCommand;

        public UpcomingEarningsViewModel(IController controller)
            : base(controller, Config.Instance.ToolBox.UpcomingEarnings)
        {
        }

        public event NewOrderPressedHandler NewOrderPressedEvent;

        /// <summary>
        /// The menu key travels with the selected row's symbol to NewOrderPressedEvent.
        /// </summary>
        public DelegateCommand<string> NewOrderCommand => _newOrderCommand ??= new DelegateCommand<string>(
            parameter => NewOrderPressedEvent?.Invoke(SelectedItem?.Symbol?.UniqueName, parameter), _ => SelectedItem?.Symbol != null);

        /// <summary>
        /// Replaces the rows, keeping the row of an earning that was already shown; an empty first
        /// answer before loading has ended changes nothing.
        /// </summary>
        public void UpdateItems(IEnumerable<UpcomingEarning> newItems, bool isItemsLoaded)
        {
            // Example: with no rows, an empty list and isItemsLoaded false, the call returns at
            // once and the grid keeps showing that it is loading. If isItemsLoaded is true
            // instead, the list is marked loaded and stays empty.
            if (!Items.Any() && !newItems.Any() && !isItemsLoaded)
                return;

            lock (_itemsLockObj)
            {
                // Comes before the rebuild: true switches IsLoading off through the base setter,
                // while false leaves it untouched.
                IsItemsLoaded = isItemsLoaded;
                var items = new ObservableCollectionExtended<UpcomingEarningViewModel>();
                foreach (var item in newItems)
                {
                    var existing = Items.FirstOrDefault(e => e.Model != null && e.Model.Equals(item));
                    if (existing == null)
                        items.Add(new UpcomingEarningViewModel(item));
                    else
                    {
                        // The row object stays in the list and takes its values from the new
                        // model.
                        existing.Model = item;
                        items.Add(existing);
                    }
                }
                Items = items;
                UpdateTotalItemsCount();
            }
        }

        public override string ToClipboardString()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
                return string.Empty;

            var strBuilder = new StringBuilder();
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "date", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbol", null));
            foreach (var item in SelectedItems)
            {
                // Every selected row goes on its own line under the localized header; a null row
                // leaves the line empty.
                strBuilder.AppendLine();
                if (item != null)
                    strBuilder.Append(item.ToClipboardString());
            }
            return strBuilder.ToString();
        }
    }
}
