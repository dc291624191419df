using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup.Inputs
{
    /// <summary>
    /// An input fed from the main symbol's bars through a mapping the user picks; the derived
    /// classes set the default and the choices.
    /// </summary>
    public abstract class AlgoMappedInputSetupViewModel : AlgoPropertySetupViewModel
    {
        private AlgoMappingInfo _selectedMapping;

        protected AlgoMappedInputSetupViewModel(AlgoInputDescriptor descriptor, AlgoSetupMetadata setupMetadata)
            : base(descriptor)
        {
        }

        public AlgoMappingInfo DefaultMapping { get; protected set; }

        public List<AlgoMappingInfo> AvailableMappings { get; protected set; }

        public AlgoMappingInfo SelectedMapping
        {
            get => _selectedMapping;
            set
            {
                if (_selectedMapping == value)
                    return;
                _selectedMapping = value;
                RaisePropertyChanged(nameof(SelectedMapping));
            }
        }

        public override void Reset()
        {
            SelectedMapping = DefaultMapping;
        }

        /// <summary>
        /// A mapping the choices don't hold falls back to the default.
        /// </summary>
        protected void LoadConfig(AlgoMappedInputConfig config)
        {
            SelectedMapping = AvailableMappings?.FirstOrDefault(m => m.Key != null && m.Key.Equals(config.SelectedMapping)) ?? DefaultMapping;
        }

        protected void SaveConfig(AlgoMappedInputConfig config)
        {
            config.Id = Id;
            config.SelectedMapping = SelectedMapping?.Key?.Clone();
        }
    }
}
