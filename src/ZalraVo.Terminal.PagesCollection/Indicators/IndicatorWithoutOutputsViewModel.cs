/*
 * Display view-model for an indicator that has no output lines, holding only its name, guid,
 * display number and color.
 */
using System.Windows.Media;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    public class IndicatorWithoutOutputsViewModel : ViewModelBase
    {
        public string IndicatorName { get; }
        public string IndicatorGuid { get; }
        public int IndicatorNumber { get; } // for display
        public Color IndicatorColor { get; }

        /// <summary>
        /// Unlike line entries, which append the line name, the display name is the indicator name
        /// alone.
        /// </summary>
        public string DisplayName => IndicatorName;

        public IndicatorWithoutOutputsViewModel(string indicatorName, string indicatorGuid, int indicatorNumber, Color indicatorColor)
        {
            IndicatorName = indicatorName;
            IndicatorGuid = indicatorGuid;
            IndicatorNumber = indicatorNumber;
            IndicatorColor = indicatorColor;
        }
    }
}
