/*
 * Handler receiving the name of an updated series.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public delegate void SeriesDataUpdatedHandler(string seriesName);
}
