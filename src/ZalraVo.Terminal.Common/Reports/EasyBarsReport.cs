namespace ZalraVo.Terminal.Common.Reports
{
    /// <summary>
    /// Report depends on Request. 
    /// </summary>
    public class EasyBarsReport : Report
    {
        /// <summary>
        /// Bars is null until it is filled.
        /// </summary>
        public List<EasyBar> Bars { get; set; }

        public EasyBarsReport()
        {
        }
    }
}
