/*
 * Shows the splits whose start lies before today in the configured trade time kind. It reuses the
 * upcoming list's update and clipboard code with the date test reversed, and it takes the rows the
 * upcoming list gives up through AddPastEvents.
 */
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.ViewModels
{
    /// <summary>
    /// Splits that started before today.
    /// </summary>
    public class RecentSplitsViewModel : UpcomingSplitsViewModel
    {
        public RecentSplitsViewModel(IController controller) : base(controller, Config.Instance.ToolBox.RecentSplits)
        {
        }

        /// <summary>
        /// UpdateItems applies this filter, so for the same today the two lists split on one
        /// boundary and no split passes both tests.
        /// </summary>
        internal override bool IncomingItemsFilter(Split s)
        {
            return s.StartTime < TimeCommon.TodayDateAccordingTimeKind(Config.Instance.Trading.TradeTimeKind);
        }

        /// <summary>
        /// Adds the splits the upcoming list gave up, unless already listed.
        /// </summary>
        public void AddPastEvents(List<SplitViewModel> pastEvents)
        {
            lock (_itemsLockObj)
            {
                foreach (var newItem in pastEvents)
                    if (!Items.Any(i => i.Model.Equals(newItem.Model)))
                        Items.Add(newItem);

                UpdateTotalItemsCount();
            }
        }
    }
}
