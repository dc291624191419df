/*
 * Holds the histogram settings that HistogramModel reads on every paint: visibility, layout mode,
 * sizes, transparency and WPF colours. Changing IsVisible raises HistogramVisibilityChanged, and
 * setting TransparencyInPercentage recomputes the Alpha byte used for every fill and pen. The
 * constructor loads defaults through InitDafault. CopyFrom assigns through the same setters, so it
 * may raise the event and always refreshes Alpha.
 */
using System;
using System.Windows.Media;

namespace ZalraVo.Terminal.WPFNevronChart.Histogram
{
    public class HistogramProperties
    {
        bool _isVisible;
        int _transparencyInPercentage;

        /// <summary>
        /// Written only by the TransparencyInPercentage setter; HistogramModel uses it as the alpha
        /// of each histogram colour.
        /// </summary>
        internal byte Alpha;
        public event Action<bool> HistogramVisibilityChanged;

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    HistogramVisibilityChanged?.Invoke(value);
                }
            }
        }
        /// <summary>
        /// True selects one fixed-thickness row per level; false draws one-pixel rows at each
        /// price's screen position.
        /// </summary>
        public bool RealVolumes { get; set; }
        /// <summary>
        /// Amount in lots, converted by the chart, that fills HistoBarSizeInPerc of the width; 0 or
        /// less falls back to the largest level volume.
        /// </summary>
        public double MaxRequestVolume { get; set; }
        /// <summary>
        /// Histogram bar's size in chart width percentage
        /// </summary>
        public double HistoBarSizeInPerc { get; set; }
        /// <summary>
        /// Histogram bar's height in pixels
        /// </summary>
        public int HistoBarThicknessInPixel { get; set; }
        /// <summary>
        /// Binds histogram's right side to chart by shift. Histogram is nested in the right chart edge by default. 
        /// </summary>
        public bool BindToChartShift { get; set; }

        public int TransparencyInPercentage
        {
            get { return _transparencyInPercentage; }
            set
            {
                // Clamps to 0..100 before scaling to a byte, with integer truncation, so 50 gives
                // 127. A higher percentage gives a larger alpha and therefore a more opaque fill.
                if (value > 100)
                    _transparencyInPercentage = 100;
                else if (value < 0)
                    _transparencyInPercentage = 0;
                else
                    _transparencyInPercentage = value;
                Alpha = (byte)(_transparencyInPercentage * 255 / 100);
            }
        }
        public Color AskColor { get; set; }
        public Color AskSumColor { get; set; }
        public Color BidColor { get; set; }
        public Color BidSumColor { get; set; }
        public Color ScaleColor { get; set; }
        public Color SumScaleColor { get; set; }

        public HistogramProperties()
        {
            InitDafault();
        }

        public void InitDafault()
        {
            // Raises the event only if the flag was true, so nothing is raised from the
            // constructor.
            IsVisible = false;
            RealVolumes = true;
            MaxRequestVolume = 0;
            HistoBarSizeInPerc = 30;
            HistoBarThicknessInPixel = 10;
            BindToChartShift = false;
            TransparencyInPercentage = 50;
            AskColor = Colors.Salmon;
            AskSumColor = Colors.Brown;
            BidColor = Colors.LightGreen;
            BidSumColor = Colors.SeaGreen;
            ScaleColor = Colors.Yellow;
            SumScaleColor = Colors.LightBlue;
        }

        public void CopyFrom(HistogramProperties other)
        {
            this.IsVisible = other.IsVisible;
            this.RealVolumes = other.RealVolumes;
            this.MaxRequestVolume = other.MaxRequestVolume;
            this.HistoBarSizeInPerc = other.HistoBarSizeInPerc;
            this.HistoBarThicknessInPixel = other.HistoBarThicknessInPixel;
            this.BindToChartShift = other.BindToChartShift;
            this.TransparencyInPercentage = other.TransparencyInPercentage;
            this.AskColor = other.AskColor;
            this.AskSumColor = other.AskSumColor;
            this.BidColor = other.BidColor;
            this.BidSumColor = other.BidSumColor;
            this.ScaleColor = other.ScaleColor;
            this.SumScaleColor = other.SumScaleColor;
        }
    }
}
