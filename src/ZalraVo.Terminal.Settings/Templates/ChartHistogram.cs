/*
 * Holds the persisted settings for the chart histogram: visibility, volume options, bar size and
 * thickness, six colors and a transparency value. The constructor sets the defaults, and the
 * properties read and write the serialized fields directly. Clone and Equals both cover all
 * thirteen fields, so a copy made by Clone always compares equal to its source until one side is
 * changed.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace ZalraVo.Terminal.Settings.Templates
{
    public class ChartHistogram : ICloneable, IEquatable<ChartHistogram>
    {
        #region private

        /// <summary>
        /// Each field's DataMember name matches its property name. These names are the keys in
        /// stored files, so renaming one would stop older files from filling that field.
        /// </summary>
        [DataMember(Name = "IsVisible")]
        private bool _isVisible;

        [DataMember(Name = "RealVolumes")]
        private bool _realVolumes;

        [DataMember(Name = "MaxRequestVolume")]
        private double _maxRequestVolume;

        [DataMember(Name = "HistoBarSizeInPerc")]
        private double _histoBarSizeInPerc;

        [DataMember(Name = "HistoBarThicknessInPixel")]
        private int _histoBarThicknessInPixel;

        [DataMember(Name = "BindToChartShift")]
        private bool _bindToChartShift;

        [DataMember(Name = "AskColor")]
        private Color _askColor;

        [DataMember(Name = "AskSumColor")]
        private Color _askSumColor;

        [DataMember(Name = "BidColor")]
        private Color _bidColor;

        [DataMember(Name = "BidSumColor")]
        private Color _bidSumColor;

        [DataMember(Name = "ScaleColor")]
        private Color _scaleColor;

        [DataMember(Name = "SumScaleColor")]
        private Color _sumScaleColor;

        [DataMember(Name = "Transparency")]
        private int _transparency;
        #endregion

        #region Constructor

        /// <summary>
        /// These are the defaults for a new histogram. It starts hidden, with RealVolumes on,
        /// MaxRequestVolume at 0, a bar size of 30 percent, a thickness of 10 pixels and a
        /// transparency of 50. The ask colors are salmon and brown, the bid colors light green and
        /// sea green, and the scale colors yellow and light blue.
        /// </summary>
        public ChartHistogram()
        {
            _isVisible = false;
            _realVolumes = true;
            _maxRequestVolume = 0;
            _histoBarSizeInPerc = 30;
            _histoBarThicknessInPixel = 10;
            _bindToChartShift = false;

            _askColor = Colors.Salmon;
            _askSumColor = Colors.Brown;
            _bidColor = Colors.LightGreen;
            _bidSumColor = Colors.SeaGreen;
            _scaleColor = Colors.Yellow;
            _sumScaleColor = Colors.LightBlue;

            _transparency = 50;
        }

        #endregion

        #region Properties        

        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
            }
        }

        public bool RealVolumes
        {
            get
            {
                return _realVolumes;
            }
            set
            {
                _realVolumes = value;
            }
        }

        public double MaxRequestVolume
        {
            get
            {
                return _maxRequestVolume;
            }
            set
            {
                _maxRequestVolume = value;
            }
        }

        public double HistoBarSizeInPerc
        {
            get
            {
                return _histoBarSizeInPerc;
            }
            set
            {
                _histoBarSizeInPerc = value;
            }
        }

        public int HistoBarThicknessInPixel
        {
            get
            {
                return _histoBarThicknessInPixel;
            }
            set
            {
                _histoBarThicknessInPixel = value;
            }
        }

        public bool BindToChartShift
        {
            get
            {
                return _bindToChartShift;
            }
            set
            {
                _bindToChartShift = value;
            }
        }

        public Color AskColor
        {
            get
            {
                return _askColor;
            }
            set
            {
                _askColor = value;
            }
        }
        public Color AskSumColor
        {
            get
            {
                return _askSumColor;
            }
            set
            {
                _askSumColor = value;
            }
        }

        public Color BidColor
        {
            get
            {
                return _bidColor;
            }
            set
            {
                _bidColor = value;
            }
        }
        public Color BidSumColor
        {
            get
            {
                return _bidSumColor;
            }
            set
            {
                _bidSumColor = value;
            }
        }

        public Color ScaleColor
        {
            get
            {
                return _scaleColor;
            }
            set
            {
                _scaleColor = value;
            }
        }

        public Color SumScaleColor
        {
            get
            {
                return _sumScaleColor;
            }
            set
            {
                _sumScaleColor = value;
            }
        }

        public int Transparency
        {
            get
            {
                return _transparency;
            }
            set
            {
                _transparency = value;
            }
        }

        #endregion

        #region Public methods        

        /// <summary>
        /// The copy is built through the property setters. Every field is a value type (bool,
        /// double, int or the WPF Color struct), so the clone shares no state with the source and
        /// can be edited on its own.
        /// </summary>
        public object Clone()
        {
            return new ChartHistogram
            {
                IsVisible = _isVisible,
                RealVolumes = _realVolumes,
                MaxRequestVolume = _maxRequestVolume,
                HistoBarSizeInPerc = _histoBarSizeInPerc,
                HistoBarThicknessInPixel = _histoBarThicknessInPixel,
                BindToChartShift = _bindToChartShift,
                AskColor = _askColor,
                AskSumColor = _askSumColor,
                BidColor = _bidColor,
                BidSumColor = _bidSumColor,
                ScaleColor = _scaleColor,
                SumScaleColor= _sumScaleColor,
                Transparency = _transparency
            };
        }

        /// <summary>
        /// Compares all thirteen fields with ==. The doubles MaxRequestVolume and
        /// HistoBarSizeInPerc must match exactly, so 30 and 30.0000001 count as different. Colors
        /// compare by their channel values. A null argument gives false.
        /// </summary>
        public bool Equals(ChartHistogram other)
        {
            if (other == null)
            {
                return false;
            }

            return other.IsVisible == _isVisible
                && other.RealVolumes == _realVolumes
                && other.MaxRequestVolume == _maxRequestVolume
                && other.HistoBarSizeInPerc == _histoBarSizeInPerc
                && other.HistoBarThicknessInPixel == _histoBarThicknessInPixel 
                && other.BindToChartShift == _bindToChartShift
                && other.AskColor == _askColor 
                && other.AskSumColor == _askSumColor
                && other.BidColor == _bidColor 
                && other.BidSumColor == _bidSumColor
                && other.ScaleColor == _scaleColor
                && other.SumScaleColor == _sumScaleColor
                && other.Transparency == _transparency;
        }

        #endregion
    }
}
