/*
 * Extends a labeled line with a MarketLine, SlLine and TpLine, plus BaseSlLine and BaseTpLine, and
 * a Precision. ChangeValue takes the control, chart and cursor point. ChangeLineLabel takes WPF
 * Media stop and take-profit colors and an SlTpProfit. FixModification, IsChanged and
 * IsMoveSlTpAtOnce complete the contract.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.WPFNevronChart.Chart;

namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface ISelectedMarketLine : 
        IDynamicLabeledLine
    {
        IDynamicLabeledLine MarketLine { get; set;}
        IDynamicLabeledLine SlLine { get; set; }
        IDynamicLabeledLine BaseSlLine { get; set; }
        IDynamicLabeledLine TpLine { get; set; }
        IDynamicLabeledLine BaseTpLine { get; set; }

        int Precision { get; set; }

        void ChangeValue(Nevron.Chart.WinForm.NChartControl chartControl, BaseChart chart, System.Drawing.Point cursorPt);
        void ChangeLineLabel(System.Windows.Media.Color slColor, System.Windows.Media.Color tpColor, SlTpProfit slTpProfit);

        void FixModification();

        bool IsChanged { get; }

        bool IsMoveSlTpAtOnce { get; }
    }
}
