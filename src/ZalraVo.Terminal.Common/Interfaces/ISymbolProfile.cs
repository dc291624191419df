/*
 * Holds per-symbol settings under UniqueSymbolName: visibility, VWAP, stop-loss and take-profit
 * flags with decimal values, and two scales.
 */
namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface ISymbolProfile
    {
        string UniqueSymbolName { get; set; }



        bool IsVisible { get; set; }



        bool IsVwapOn { get; set; }

        /// <summary>
        /// Get-only, unlike the other members.
        /// </summary>
        bool IsL2Require { get; }

        bool IsStopLoss { get; set; }

        decimal StopLossValue { get; set; }

        bool IsTakeProfit { get; set; }

        decimal TakeProfitValue { get; set; }



        int Scale { get; set; }

        int HeatmapPanelScale { get; set; }
    }
}
