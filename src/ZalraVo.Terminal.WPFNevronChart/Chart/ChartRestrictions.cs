/*
 * Holds four switches for what a chart may do or show: interaction, indicators, objects and
 * IsShowOctTools; each starts enabled.
 */
namespace ZalraVo.Terminal.WPFNevronChart.Chart
{
    public class ChartRestrictions
    {
        public ChartRestrictions()
        {
            IsInteractive = true;
            IsShowIndicators = true;
            IsShowObjects = true;
            IsShowOctTools = true;
        }

        public bool IsInteractive { get;set;}
        public bool IsShowIndicators { get; set; }
        public bool IsShowObjects { get; set; }
        public bool IsShowOctTools { get; set; }
    }
}
