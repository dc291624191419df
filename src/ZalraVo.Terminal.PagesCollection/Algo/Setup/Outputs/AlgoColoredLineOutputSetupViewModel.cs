/*
 * Adds a line style to an output's drawing settings. Reset restores the descriptor's default style
 * after the base settings. Load reads the style and then the shared settings from a coloured-line
 * config. Save writes both into a new config.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup.Outputs
{
    /// <summary>
    /// A line output, drawn in one of the line styles the server offers.
    /// </summary>
    public class AlgoColoredLineOutputSetupViewModel : AlgoOutputSetupViewModel
    {
        /// <summary>
        /// Kept from the descriptor so Reset can restore it at any time.
        /// </summary>
        private readonly AlgoLineStyle _defaultLineStyle;
        private AlgoLineStyle _lineStyle;

        public AlgoColoredLineOutputSetupViewModel(AlgoOutputDescriptor descriptor, AlgoApiMetadataInfo apiMetadata)
            : base(descriptor, apiMetadata)
        {
            _defaultLineStyle = descriptor.DefaultLineStyle;
            // The choices come from the server's API metadata, not from the descriptor, and
            // nothing here checks that the default style is among them.
            AvailableLineStyles = apiMetadata.LineStyles;
        }

        public List<AlgoLineStyle> AvailableLineStyles { get; }

        public AlgoLineStyle LineStyle
        {
            get => _lineStyle;
            set
            {
                if (_lineStyle == value)
                    return;
                _lineStyle = value;
                RaisePropertyChanged(nameof(LineStyle));
            }
        }

        public override void Reset()
        {
            base.Reset();
            LineStyle = _defaultLineStyle;
        }

        /// <summary>
        /// A config of any other type is ignored, leaving every current value as it was.
        /// </summary>
        public override void Load(AlgoPropertyConfig srcProperty)
        {
            if (srcProperty is AlgoColoredLineOutputConfig prop)
            {
                LineStyle = prop.LineStyle;
                LoadConfig(prop);
            }
        }

        /// <summary>
        /// Each call builds a new config object from the current values, with the style set first
        /// and the shared fields filled in by SaveConfig.
        /// </summary>
        public override AlgoPropertyConfig Save()
        {
            var prop = new AlgoColoredLineOutputConfig { LineStyle = LineStyle };
            SaveConfig(prop);
            return prop;
        }
    }
}
