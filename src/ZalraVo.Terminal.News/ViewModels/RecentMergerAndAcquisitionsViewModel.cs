/*
 * Keeps merger and acquisition events whose announce date is already before the current time of
 * the configured trading time kind. It reuses all of the upcoming list's loading, clipboard,
 * trading-menu and double-click behavior and only flips the incoming filter. AddPastEvents merges
 * extra past events into Items under the shared items lock and skips duplicates.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.ViewModels
{
    public class RecentMergerAndAcquisitionsViewModel : UpcomingMergerAndAcquisitionsViewModel
    {
        public RecentMergerAndAcquisitionsViewModel(IController controller) : base(controller, Config.Instance.ToolBox.RecentMergerAndAcquisitions) { }

        /// <summary>
        /// The comparison is strict, so an event announced exactly at the current time fails here
        /// and passes the base class's &gt;= filter instead.
        /// </summary>
        internal override bool IncomingItemsFilter(MergerAndAcquisition ma)
        {
            return ma.AnnounceDate < TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
        }

        /// <summary>
        /// Duplicates are found by model equality with a linear scan of Items. Because each added
        /// event is then in Items, a repeated entry inside pastEvents itself is also added only
        /// once.
        /// </summary>
        public void AddPastEvents(List<MergerAndAcquisitionViewModel> pastEvents)
        {
            lock (_itemsLockObj)
            {
                foreach (var pastEvent in pastEvents)
                {
                    var alreadyExist = false;
                    foreach (var item in Items)
                    {
                        if (item.Model.Equals(pastEvent.Model))
                        {
                            alreadyExist = true;
                            break;
                        }
                    }

                    if (!alreadyExist)
                        Items.Add(pastEvent);
                }
                // The count is refreshed once after the whole batch rather than per added item.
                UpdateTotalItemsCount();
            }
        }
    }
}
