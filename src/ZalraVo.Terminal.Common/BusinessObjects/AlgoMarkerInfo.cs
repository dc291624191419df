using System.Windows.Media;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// How a marker point is drawn; a null Color leaves the output's own colour.
    /// </summary>
    public class AlgoMarkerInfo
    {
        public string DisplayText { get; }

        public AlgoMarkerInconType Icon { get; }

        public Color? Color { get; }


        public AlgoMarkerInfo(string displayText, AlgoMarkerInconType icon, Color? color)
        {
            DisplayText = displayText;
            Icon = icon;
            Color = color;
        }
    }
}
