/*
 * Extends the base chart for tick data. It has ask and bid line series with last-value lines, WPF
 * Media colors for each side, and handlers for the menu toggles. It also has an event asking for
 * data over a time range, a per-tick UpdateLastValue, and its tick data model.
 */
using System;
using System.Windows.Media;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.WPFNevronChart.Chart;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface ITickChart : IBaseChart
    {
        Color AskColor { set; }
        Color BidColor { set; }

        ILineSeries LineAsk { get; }
        ILineSeries LineBid { get; }

        ILastValueLabeledLine LastValLineAsk { get; }
        ILastValueLabeledLine LastValLineBid { get; }

        void MenuItemCrossHair_Click(CursorModes cursorMode);
        void MenuItemBidLine_Click(bool isBidVisible);
        void MenuItemAskLine_Click(bool isAskVisible);
        void MenuItemStepLines_Click(bool isStepLines);
        void MenuItemGrid_Click(bool isGridVisible);
        void MenuItemNormalizedByTime_Click(bool isNormalizedByTime);

        /// <summary>
        /// Raised with two DateTime values, in parameter order, as the range for which data is
        /// wanted.
        /// </summary>
        event Action<DateTime, DateTime> NeedToReceiveData;
        void UpdateLastValue(EasyTick tick);

        /// <summary>
        /// The odd spelling TickckDataMdl is the member's actual name and must be used as is.
        /// </summary>
        ITickChartDataModel TickckDataMdl { get; }
    }
}
