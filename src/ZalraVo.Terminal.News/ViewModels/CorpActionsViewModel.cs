/*
 * Keeps one grid of corporate actions in which each row's type decides its group, and every read
 * or write of Items happens under the base class's _itemsLockObj. UpdateItems replaces all rows of
 * one type with rows converted from source objects. The MoveUpcoming…ToRecent methods retype rows
 * whose linked split, dividend or merger equals an incoming view model's model, so those rows
 * change group without being rebuilt. The class also handles clipboard export, collapsing and
 * expanding groups through the grid service, and finding the nearest, earliest, latest and
 * closest-to-today dated rows.
 */
namespace ZalraVo.Terminal.News.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using DevExpress.Mvvm;
    using ZalraVo.Terminal.Common.BusinessObjects;
    using ZalraVo.Terminal.Common.Extensions;
    using ZalraVo.Terminal.Common.Interfaces;
    using ZalraVo.Terminal.Core.ViewModels;
    using ZalraVo.Terminal.Misc.ViewModels;
    using ZalraVo.Terminal.Settings.Configs;
    using WPFLocalizeExtension.Engine;

    public class CorpActionsViewModel : StockEventsViewModel<CorpActionViewModel>
    {
        private readonly DelegateCommand _collapseAllCommand;
        private readonly DelegateCommand _expandAllCommand;

        public CorpActionsViewModel(IController controller)
            : this(controller, Config.Instance.ToolBox.UpcomingDividends)
        {
            // The group commands are created here, after the chained and base constructors have
            // run.
            _collapseAllCommand = new DelegateCommand(CollapseAllGroups);
            _expandAllCommand = new DelegateCommand(ExpandAllGroups);
        }

        public CorpActionsViewModel(IController controller, ToolboxDevExpressGridConfig toolboxGridConfig) : base(controller, toolboxGridConfig)
        {
        }

        /// <summary>
        /// Common groups update method
        /// </summary>
        public void UpdateItems(CorpActionTypes type, IEnumerable<object> newItems)
        {
            lock (_itemsLockObj)
            {
                // Removing every row of this type first turns the call into a full replacement of
                // that group. Rows of other types are left alone, and an empty sequence just
                // empties the group.
                Items.RemoveAll(a => a.Model.Type == type);

                // Null entries and objects that do not implement IConvertableToCorpAction are
                // skipped without notice. Each remaining object is converted with the requested
                // type, so one source class can feed different groups.
                foreach (var item in newItems)
                    if (item != null)
                        if (item is IConvertableToCorpAction convertableItem)
                            Items.Add(new CorpActionViewModel(convertableItem.ToCorpAction(type)));

                UpdateTotalItemsCount();
            }
        }

        public void MoveUpcomingSplitsToRecent(List<SplitViewModel> splitViewModels)
        {
            lock (_itemsLockObj)
            {
                // Only the first matching row is retyped for each incoming split, because break
                // leaves the inner loop. The nested scan costs incoming count times row count, and
                // an input with no match changes nothing.
                foreach (var split in splitViewModels)
                    foreach (var corpAction in Items)
                        if (corpAction.Model.LinkToAction is Split splitModel && splitModel.Equals(split.Model))
                        {
                            // Changing Type moves the row into the RecentSplit group. A later
                            // UpdateItems for the old type will no longer remove it.
                            corpAction.Model.Type = CorpActionTypes.RecentSplit;
                            break;
                        }
            }
        }

        public void MoveUpcomingDividendsToRecent(List<DividendViewModel> dividendViewModels)
        {
            lock (_itemsLockObj)
            {
                foreach (var dividend in dividendViewModels)
                    foreach (var corpAction in Items)
                        if (corpAction.Model.LinkToAction is Dividend d && d.Equals(dividend.Model))
                        {
                            // Matched dividends are retyped to RecentDividend, and merger matches
                            // to RecentMnA, in the same way.
                            corpAction.Model.Type = CorpActionTypes.RecentDividend;
                            break;
                        }
            }
        }

        public void MoveUpcomingMergerAndAcquisitionsToRecent(List<MergerAndAcquisitionViewModel> mergerAndAcquisitionViewModels)
        {
            lock (_itemsLockObj)
            {
                // Matching works as in the two methods above, by equality with the linked
                // MergerAndAcquisition, first match only.
                foreach (var mergerAndAcquisition in mergerAndAcquisitionViewModels)
                    foreach (var corpAction in Items)
                        if (corpAction.Model.LinkToAction is MergerAndAcquisition m && m.Equals(mergerAndAcquisition.Model))
                        {
                            corpAction.Model.Type = CorpActionTypes.RecentMnA;
                            break;
                        }
            }
        }

        public override string ToClipboardString()
        {
            // With nothing selected the result is empty, not a bare header line.
            if (SelectedItems == null || SelectedItems.Count == 0)
                return string.Empty;

            // The header is five localized column titles separated by tabs.
            var strBuilder = new StringBuilder();
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "date", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "type", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "symbols", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "assets", null));
            strBuilder.Append("\t");
            strBuilder.Append(LocalizeDictionary.GetLocalizedString("Strings", "description", null));

            foreach (var item in SelectedItems)
            {
                // The header always makes the builder non-empty, so every selected item starts on
                // a new line, and a null item still adds an empty line.
                if (strBuilder.Length != 0)
                    strBuilder.AppendLine();

                if (item != null)
                    strBuilder.Append(item.ToClipboardString());
            }

            return strBuilder.ToString();
        }

        public DelegateCommand CollapseAllCommand => _collapseAllCommand;

        private void CollapseAllGroups()
        {
            // BeginInvoke queues the work on the UI dispatcher and returns at once. If GridService
            // is not an ICollapseGroupsGridService, the queued call does nothing.
            Application.Current.Dispatcher?.BeginInvoke(new Action(() => (GridService as ICollapseGroupsGridService)?.CollapseAllGroups()), System.Windows.Threading.DispatcherPriority.Normal);
        }

        public DelegateCommand ExpandAllCommand => _expandAllCommand;

        private void ExpandAllGroups()
        {
            // This is queued like CollapseAllGroups, so the command returns before the groups are
            // expanded.
            Application.Current.Dispatcher?.BeginInvoke(new Action(() => (GridService as ICollapseGroupsGridService)?.ExpandAllGroups()), System.Windows.Threading.DispatcherPriority.Normal);
        }

        internal CorpActionViewModel GetNearestItemByDate(DateTime date)
        {
            CorpActionViewModel nearestItem = null;
            lock (_itemsLockObj)
            {
                if (Items?.Count > 0)
                {
                    // ticks holds the smallest distance found so far. Rows without a Date are
                    // ignored, and null is returned when no row has one.
                    long ticks = long.MaxValue;
                    foreach (var corpAction in Items)
                    {
                        if (corpAction.Date.HasValue)
                        {
                            long tks = Math.Abs((date - corpAction.Date.Value).Ticks);
                            // The strict comparison keeps the earlier row on a tie. For date 10
                            // Jan with rows on 8 Jan and 12 Jan, both are two days away, and
                            // whichever comes first in Items is returned.
                            if (nearestItem == null || ticks > tks)
                            {
                                ticks = tks;
                                nearestItem = corpAction;
                                // An exact match cannot be beaten, so the scan stops early.
                                if (tks == 0)
                                    break;
                            }
                        }
                    }
                }
            }

            return nearestItem;
        }

        /// <summary>
        /// One pass fills all three outputs, and all stay null when no row has a Date.
        /// </summary>
        internal void GetMinMaxDates(out DateTime? minDate, out DateTime? maxDate, out DateTime? currentDate)
        {
            minDate = null;
            maxDate = null;
            currentDate = null;
            var today = DateTime.Today;
            lock (_itemsLockObj)
            {
                if (Items?.Count > 0)
                {
                    long ticks = long.MaxValue;
                    foreach (var corpAction in Items)
                    {
                        if (corpAction.Date.HasValue)
                        {
                            // currentDate is the row date closest to today's local date, with no
                            // early exit. With today 5 May and dates 1 May, 7 May and 20 May, the
                            // distances are 4, 2 and 15 days, giving currentDate 7 May, minDate 1
                            // May and maxDate 20 May.
                            long tks = Math.Abs((today - corpAction.Date.Value).Ticks);
                            if (!currentDate.HasValue || ticks > tks)
                            {
                                ticks = tks;
                                currentDate = corpAction.Date;
                            }

                            if (!minDate.HasValue || minDate.Value > corpAction.Date.Value)
                                minDate = corpAction.Date;
                            if (maxDate.HasValue)
                            {
                                if (maxDate.Value < corpAction.Date.Value)
                                    maxDate = corpAction.Date;
                            }
                            else
                                maxDate = corpAction.Date;
                        }
                    }
                }
            }
        }
    }
}
