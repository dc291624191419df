/*
 * Returns pair bars grouped by symbol name. The dictionary starts empty, though its setter can
 * replace it.
 */
namespace ZalraVo.Terminal.Common.Reports
{
    /// <summary>
    /// Report depends on Request. 
    /// </summary>
    public class EasyPairBarsReportBySymbols : Report
    {
        public Dictionary<string, List<EasyPairBar>> BarsBySymbols { get; set; } = new();

        public EasyPairBarsReportBySymbols()
        {
        }
    }
}
