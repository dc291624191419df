/*
 * Three pie chart display modes: total, locked and available.
 */
namespace ZalraVo.Terminal.Common.Miscellaneous
{
	public enum PieChartDisplayMode
	{
		Total,
		Locked,
		Available,
	}
}
