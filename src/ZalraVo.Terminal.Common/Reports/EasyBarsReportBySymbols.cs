namespace ZalraVo.Terminal.Common.Reports
{
    /// <summary>
    /// Report depends on Request. 
    /// </summary>
    public class EasyBarsReportBySymbols : Report
    {
        /// <summary>
        /// The dictionary can only be read; callers fill it in place instead of replacing it.
        /// </summary>
        public Dictionary<string, List<EasyBar>> BarsBySymbols { get; } = new();

        public EasyBarsReportBySymbols()
        {
        }
    }
}
