/*
 * Sets up a marker-series algo output by adding a marker size to the base output settings. Sizes
 * listed in the API metadata become localized choices. Reset picks Medium. Load and Save convert
 * between the chart's size enum and the config's size, with Save using the ToAlgoMarkerSize
 * extension. Load acts only on AlgoMarkerSeriesOutputConfig.
 */
using System;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup.Outputs
{
    public class AlgoMarkerSeriesOutputSetupViewModel : AlgoOutputSetupViewModel
    {
        private IndicatorMarkerSizes _markerSize;

        public AlgoMarkerSeriesOutputSetupViewModel(AlgoOutputDescriptor descriptor, AlgoApiMetadataInfo apiMetadata)
            : base(descriptor, apiMetadata)
        {
            // Each metadata size is mapped to the chart enum and wrapped with the localizing
            // converter. The static converter field is already set here, because static
            // initializers run before any constructor.
            AvailableSizes = apiMetadata.MarkerSizes
                .Select(s => new EnumViewModel<IndicatorMarkerSizes>(ToChartMarkerSize(s), _markerSizeToStringConverter)).ToArray();
        }

        public EnumViewModel<IndicatorMarkerSizes>[] AvailableSizes { get; }

        public IndicatorMarkerSizes MarkerSize
        {
            get => _markerSize;
            set
            {
                // An unchanged value returns early, so no PropertyChanged is raised.
                if (_markerSize == value)
                    return;
                _markerSize = value;
                RaisePropertyChanged(nameof(MarkerSize));
            }
        }

        public override void Reset()
        {
            base.Reset();
            MarkerSize = IndicatorMarkerSizes.Medium;
        }

        public override void Load(AlgoPropertyConfig srcProperty)
        {
            if (srcProperty is AlgoMarkerSeriesOutputConfig prop)
            {
                // A config of any other type skips both the size and LoadConfig, leaving every
                // value unchanged.
                MarkerSize = ToChartMarkerSize(prop.MarkerSize);

                LoadConfig(prop);
            }
        }

        public override AlgoPropertyConfig Save()
        {
            var prop = new AlgoMarkerSeriesOutputConfig()
            {
                MarkerSize = MarkerSize.ToAlgoMarkerSize()
            };

            SaveConfig(prop);

            return prop;
        }

        public override void UpdateLanguage()
        {
            base.UpdateLanguage();

            // Base labels are refreshed first, then each size choice re-reads its localized label.
            AvailableSizes.ForEach(s => s.UpdateLanguage());
        }

        public static IndicatorMarkerSizes ToChartMarkerSize(AlgoMarkerSize algoMarkerSize)
        {
            switch (algoMarkerSize)
            {
                case AlgoMarkerSize.Small:
                    return IndicatorMarkerSizes.Small;
                case AlgoMarkerSize.Medium:
                    return IndicatorMarkerSizes.Medium;
                case AlgoMarkerSize.Large:
                    return IndicatorMarkerSizes.Large;
                // An undefined value falls back to Small, even though Reset uses Medium; an
                // out-of-range cast therefore loads as Small.
                default:
                    return IndicatorMarkerSizes.Small;
            }
        }

        /// <summary>
        /// The lookup key is the text of the enum member's DescriptionAttribute, looked up in the
        /// Strings dictionary.
        /// </summary>
        private static Func<IndicatorMarkerSizes, string> _markerSizeToStringConverter = delegate (IndicatorMarkerSizes type)
        {
            return WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", type.GetAttributeOfType<System.ComponentModel.DescriptionAttribute>().Description, null);
        };
    }
}
