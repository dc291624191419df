/*
 * Labeled line adding a From value and an online flag.
 */
namespace ZalraVo.Terminal.WPFNevronChart.API
{
    public interface ILastValueLabeledLine : IDynamicLabeledLine
	{
        double From { get; set; }
        bool IsOnline { get; set; }
    }
}
