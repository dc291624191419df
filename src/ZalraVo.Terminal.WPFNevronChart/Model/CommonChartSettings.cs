/*
 * A plain settings object for chart display options: cursor mode, grid, bid and ask line
 * visibility, step-line drawing, time normalization and scroll sensitivity. The constructor sets
 * defaults: cursor mode, grid and both price lines shown, sensitivity 1, straight lines,
 * time-normalized.
 */
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class CommonChartSettings
    {
        public CursorModes CursorMode { get; set; }
        public bool GridVisible { get; set; }
        public float ScrollSensitivity { get; set; }
        public bool BidLineVisible { get; set; }
        public bool AskLineVisible { get; set; }
        public bool IsStepLines { get; set; }
        public bool IsNormalizedByTime { get; set; }

        public CommonChartSettings()
        {
            InitProperties();
        }

        private void InitProperties()
        {
            CursorMode = CursorModes.Cursor;
            GridVisible = true;
            ScrollSensitivity = 1f;
            BidLineVisible = true;
            AskLineVisible = true;
            IsStepLines = false;
            IsNormalizedByTime = true;
        }
    }
}
