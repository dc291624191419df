/*
 * Sets up a bar-to-double algo input by giving the base mapping view model the bar-to-double
 * default and choices from the setup metadata. It loads from and saves to
 * AlgoBarToDoubleInputConfig.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup.Inputs
{
    public class AlgoBarToDoubleInputSetupViewModel : AlgoMappedInputSetupViewModel
    {
        public AlgoBarToDoubleInputSetupViewModel(AlgoInputDescriptor descriptor, AlgoSetupMetadata setupMetadata) 
            : base(descriptor, setupMetadata)
        {
            DefaultMapping = setupMetadata.Mappings.DefaultBarToDoubleMapping;
            AvailableMappings = setupMetadata.Mappings.BarToDoubleMappings;
        }

        public override void Load(AlgoPropertyConfig srcProperty)
        {
            // Any other config type is ignored and the current values stay; Save always builds a
            // new config that SaveConfig fills.
            if (srcProperty is AlgoBarToDoubleInputConfig prop)
            {
                LoadConfig(prop);
            }
        }

        public override AlgoPropertyConfig Save()
        {
            var prop = new AlgoBarToDoubleInputConfig();
            SaveConfig(prop);
            return prop;
        }
    }
}
