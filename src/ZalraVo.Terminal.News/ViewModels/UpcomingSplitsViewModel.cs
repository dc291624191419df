/*
 * Keeps the splits that start today or later, where today comes from TimeCommon for the configured
 * trade time kind. UpdateItems passes incoming splits through the virtual IncomingItemsFilter and
 * rebuilds the list under the base lock, reusing rows whose model Equals an incoming split;
 * RecentSplitsViewModel overrides only that filter. RemovePastEvents takes out the rows whose
 * start has fallen behind today and returns them, so the caller can hand them to the recent list's
 * AddPastEvents. ToClipboardString writes a localized tab-separated header and one line per
 * selected row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Collections;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.News.ViewModels
{
    /// <summary>
    /// Splits that start today or later; the recent list derives from it and swaps the date test.
    /// </summary>
    public class UpcomingSplitsViewModel : StockEventsViewModel<SplitViewModel>
    {
        /// <summary>
        /// Uses the upcoming-splits grid config; the second constructor lets the derived recent
        /// list pass its own.
        /// </summary>
        public UpcomingSplitsViewModel(IController controller)
            : this(controller, Config.Instance.ToolBox.UpcomingSplits)
        {
        }

        public UpcomingSplitsViewModel(IController controller, ToolboxDevExpressGridConfig toolboxGridConfig) : base(controller, toolboxGridConfig)
        {
        }

        /// <summary>
        /// Internal and virtual so the derived list can swap the test; a split starting exactly at
        /// today's date stays in this list.
        /// </summary>
        internal virtual bool IncomingItemsFilter(Split s)
        {
            return s.StartTime >= TimeCommon.TodayDateAccordingTimeKind(Config.Instance.Trading.TradeTimeKind);
        }

        /// <summary>
        /// Replaces the rows with the splits that pass the filter, keeping the row of a split that
        /// was already shown.
        /// </summary>
        public void UpdateItems(IEnumerable<Split> newItems)
        {
            lock (_itemsLockObj)
            {
                var items = new ObservableCollectionExtended<SplitViewModel>();
                // The incoming order is kept; splits that fail the filter are dropped, and their
                // old rows leave with the rebuild.
                foreach (var item in newItems.Where(IncomingItemsFilter))
                {
                    var existing = Items.FirstOrDefault(s => s.Model != null && s.Model.Equals(item));
                    if (existing == null)
                        items.Add(new SplitViewModel(item));
                    else
                    {
                        existing.Model = item;
                        items.Add(existing);
                    }
                }
                Items = items;
                IsItemsLoaded = true;
                UpdateTotalItemsCount();
            }
        }

        /// <summary>
        /// Takes out the splits that have started and returns them for the recent list.
        /// </summary>
        public List<SplitViewModel> RemovePastEvents()
        {
            lock (_itemsLockObj)
            {
                var res = new List<SplitViewModel>();
                var today = TimeCommon.TodayDateAccordingTimeKind(Config.Instance.Trading.TradeTimeKind);
                // Runs from the end so RemoveAt never shifts a row not yet checked; the returned
                // list is in reverse order, so past rows A, B, C come back as C, B, A.
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    if (Items[i].StartTime < today)
                    {
                        res.Add(Items[i]);
                        Items.RemoveAt(i);
                    }
                }
                // Runs even when nothing was removed, so the count and the grid refresh on every
                // call.
                UpdateTotalItemsCount();
                return res;
            }
        }

        public override string ToClipboardString()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
                return string.Empty;

            // The header is eight localized column names separated by tabs, on one line before the
            // rows.
            var strBuilder = new StringBuilder();
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "date", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "fromFactor", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "toFactor", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "ratio", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "asset", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbols", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "affectQuoteHistory", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "description", null));

            foreach (var item in SelectedItems)
            {
                strBuilder.AppendLine();
                if (item != null)
                    strBuilder.Append(item.ToClipboardString());
            }
            return strBuilder.ToString();
        }
    }
}
