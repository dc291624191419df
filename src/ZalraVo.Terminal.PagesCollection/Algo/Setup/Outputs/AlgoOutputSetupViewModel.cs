/*
 * Holds the drawing settings that every output type shares: on or off, colour and thickness. Each
 * setter raises a change only when its value really differs. Reset takes the values from the
 * descriptor. Derived classes call LoadConfig and SaveConfig from their own Load and Save to move
 * the values to and from a config. The thickness choices come from the API metadata, and nothing
 * here ties the current thickness to them.
 */
using System.Collections.Generic;
using System.Windows.Media;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup.Outputs
{
    /// <summary>
    /// How an output is drawn: on or off, colour and thickness; reset to what the descriptor
    /// gives.
    /// </summary>
    public abstract class AlgoOutputSetupViewModel : AlgoPropertySetupViewModel
    {
        /// <summary>
        /// Kept whole so Reset can read the defaults again whenever it is called.
        /// </summary>
        private readonly AlgoOutputDescriptor _descriptor;
        private bool _isEnabled;
        private Color _lineColor;
        private int _lineThickness;

        protected AlgoOutputSetupViewModel(AlgoOutputDescriptor descriptor, AlgoApiMetadataInfo apiMetadata)
            : base(descriptor)
        {
            _descriptor = descriptor;
            AvailableThicknesses = apiMetadata.Thicknesses;
        }

        public List<int> AvailableThicknesses { get; }

        /// <summary>
        /// Until Reset or Load runs, the three settings hold their type defaults rather than the
        /// descriptor's values.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled == value)
                    return;
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        public Color LineColor
        {
            get => _lineColor;
            set
            {
                if (_lineColor == value)
                    return;
                _lineColor = value;
                RaisePropertyChanged(nameof(LineColor));
            }
        }

        public int LineThickness
        {
            get => _lineThickness;
            set
            {
                if (_lineThickness == value)
                    return;
                _lineThickness = value;
                RaisePropertyChanged(nameof(LineThickness));
            }
        }

        public override void Reset()
        {
            IsEnabled = _descriptor.Visibility;
            // A descriptor without a colour falls back to 0xFF000000. The shifts split the packed
            // value into alpha, red, green and blue bytes, so 0xFF000000 gives A=255 and R=G=B=0,
            // which is opaque black. 0x80FF0000 gives A=128, R=255, G=0 and B=0.
            var argb = _descriptor.DefaultColorArgb ?? 0xFF000000;
            LineColor = Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            LineThickness = (int)_descriptor.DefaultThickness;
        }

        /// <summary>
        /// The values go through the properties, so the view hears of each one that differs from
        /// the current value.
        /// </summary>
        protected void LoadConfig(AlgoOutputConfig config)
        {
            IsEnabled = config.IsEnabled;
            LineColor = config.LineColor;
            LineThickness = config.LineThickness;
        }

        /// <summary>
        /// Id is written too, so the saved config names the property it belongs to.
        /// </summary>
        protected void SaveConfig(AlgoOutputConfig config)
        {
            config.Id = Id;
            config.IsEnabled = IsEnabled;
            config.LineColor = LineColor;
            config.LineThickness = LineThickness;
        }
    }
}
