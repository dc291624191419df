using System.Windows.Media;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    public class ExtendedIndicatorLineViewModel : IndicatorLineViewModel
    {
        // Indicator info
        public string IndicatorName { get; }
        public string IndicatorGuid { get; }
        public int IndicatorNumber { get; } // for display
        public Color IndicatorColor { get; }
        public string SeriesName { get; }

        // Properties
        public string DisplayName => IndicatorName + ", " + Name;
        public bool IsVisible => Line.Type != SetType.None;

        public ExtendedIndicatorLineViewModel(IndicatorLine indicatorLine, string indicatorName, string indicatorGuid, int indicatorNumber, Color indicatorColor)
            : base(indicatorLine)
        {
            IndicatorName = indicatorName;
            IndicatorGuid = indicatorGuid;
            IndicatorNumber = indicatorNumber;
            IndicatorColor = indicatorColor;
            // Series names are derived from indicator guid and line id; IndicatorWindowViewModel
            // matches and orders lines by this value.
            SeriesName = IndicatorExtensions.GetIndicatorSeriesName(indicatorGuid, indicatorLine.Id);
        }

        /// <summary>
        /// Swapping the model can change the line type, so IsVisible is raised again.
        /// </summary>
        public void UpdateModel(IndicatorLine indicatorLine)
        {
            Model = indicatorLine;
            RaisePropertyChanged(nameof(IsVisible));
        }

        public void Hide()
        {
            // Hiding is stored as a line type, so it ends up in the model rather than in a
            // separate flag. It is set on the line itself, as the Type setter refuses None for a
            // marker line.
            Line.Type = SetType.None;
            RaisePropertyChanged(nameof(IsVisible));
        }

        public void Show()
        {
            // Showing restores the line's default type, not whatever type it had before Hide.
            Type = Line.DefaultType;
            RaisePropertyChanged(nameof(IsVisible));
        }
    }
}
