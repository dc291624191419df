namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    /// <summary>
    /// The explicit values persist, so existing members must not be renumbered.
    /// </summary>
    public enum ChartViewEnum { Stock = 0, Bar = 1, Line = 2, Area = 3 }
}
