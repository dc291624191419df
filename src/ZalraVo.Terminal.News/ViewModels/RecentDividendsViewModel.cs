/*
 * Lists dividends dated before today. It reuses the upcoming-dividends view model with the
 * recent-dividends settings and overrides its incoming-item filter. AddPastEvents merges a batch
 * into Items under the inherited lock, skips any item whose model equals one already listed, and
 * then refreshes the total count.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.ViewModels
{
    /// <summary>
    /// Dividends viewmodel for displaying past dividends
    /// </summary>
    public class RecentDividendsViewModel : UpcomingDividendsViewModel
    {
        public RecentDividendsViewModel(IController controller) : base(controller, Config.Instance.ToolBox.RecentDividends)
        {
        }

        internal override bool IncomingItemsFilter(Dividend d)
        {
            var dateTime = TimeCommon.TodayDateAccordingTimeKind(Config.Instance.Trading.TradeTimeKind);
            // The comparison is strict, so a dividend whose Time equals the cutoff is excluded.
            return d.Time < dateTime;
        }

        public void AddPastEvents(List<DividendViewModel> pastEvents)
        {
            // The inherited lock object keeps Items consistent with other updates made by the base
            // class.
            lock (_itemsLockObj)
            {
                foreach (var newItem in pastEvents)
                {
                    var isExist = false;
                    // This is a linear scan for each new item. Because accepted items are added to
                    // Items immediately, duplicates within pastEvents itself are also skipped
                    // after the first one.
                    foreach (var viewItem in Items)
                    {
                        if (viewItem.Model.Equals(newItem.Model))
                        {
                            isExist = true;
                            break;
                        }
                    }
                    if (!isExist)
                        Items.Add(newItem);
                }

                // The count is refreshed once per batch, while the lock is still held.
                UpdateTotalItemsCount();
            }
        }
    }
}
