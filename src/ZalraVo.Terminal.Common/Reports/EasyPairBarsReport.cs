namespace ZalraVo.Terminal.Common.Reports
{
    /// <summary>
    /// Report depends on Request. 
    /// </summary>
    public class EasyPairBarsReport : Report
    {
        /// <summary>
        /// Bars is null until it is filled.
        /// </summary>
        public List<EasyPairBar> Bars { get; set; }

        public EasyPairBarsReport()
        {
        }
    }
}
