/*
 * Sets up a bar-to-bar algo input by giving the base mapping view model the bar-to-bar default and
 * choices from the setup metadata. It loads from and saves to AlgoBarToBarInputConfig.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup.Inputs
{
    public class AlgoBarToBarInputSetupViewModel : AlgoMappedInputSetupViewModel
    {
        public AlgoBarToBarInputSetupViewModel(AlgoInputDescriptor descriptor, AlgoSetupMetadata setupMetadata) 
            : base(descriptor, setupMetadata)
        {
            DefaultMapping = setupMetadata.Mappings.DefaultBarToBarMapping;
            AvailableMappings = setupMetadata.Mappings.BarToBarMappings;
        }

        public override void Load(AlgoPropertyConfig srcProperty)
        {
            // Any other config type is ignored and the current values stay; Save always builds a
            // new config that SaveConfig fills.
            if (srcProperty is AlgoBarToBarInputConfig prop)
            {
                LoadConfig(prop);
            }
        }

        public override AlgoPropertyConfig Save()
        {
            var prop = new AlgoBarToBarInputConfig();
            SaveConfig(prop);
            return prop;
        }
    }
}
