/*
 * Builds the setup view models directly on hand-made metadata and drives their Load, Save, Reset
 * and validation. The first test checks that a bar-to-double input keeps a mapping that is in the
 * metadata and otherwise saves the default. The second checks that parameters save typed configs
 * and validate their text. The third checks the instance-id rules and that loading a config keeps
 * the plugin key the config lacks.
 */
using System.Collections.Generic;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.PagesCollection.Algo.Setup;
using ZalraVo.Terminal.PagesCollection.Algo.Setup.Inputs;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The bot setup dialog's inputs and parameters, as the plugin config view model saves them.
    /// </summary>
    public class AlgoSetupTests
    {
        /// <summary>
        /// Every key built here has the primary reduction Bid in package common and differs only in
        /// its secondary reduction.
        /// </summary>
        private static AlgoMappingInfo Mapping(string name, string secondary) =>
            new AlgoMappingInfo(name, new AlgoMappingKey(new AlgoReductionKey { PackageId = "common", DescriptorId = "Bid" }, new AlgoReductionKey { PackageId = "common", DescriptorId = secondary }));

        [Fact]
        public void DoubleInput_KeepsAKnownMapping_AndFallsBackToTheDefault()
        {
            var close = Mapping("Bid.Close", "Close");
            var high = Mapping("Bid.High", "High");
            var mappings = new AlgoMappingCollectionInfo { BarToDoubleMappings = new List<AlgoMappingInfo> { close, high }, DefaultBarToDoubleMapping = close };
            var metadata = new AlgoSetupMetadata(new AlgoApiMetadataInfo(), mappings, new AlgoAccountMetadataInfo(), new AlgoSetupContextInfo());
            var input = new AlgoBarToDoubleInputSetupViewModel(new AlgoInputDescriptor { Id = "Source", DataSeriesBaseTypeFullName = "System.Double" }, metadata);

            // A clone is loaded, so the saved key must equal the known mapping's key by value, not
            // by reference.
            input.Load(new AlgoBarToDoubleInputConfig { Id = "Source", SelectedMapping = high.Key.Clone() });
            var saved = Assert.IsType<AlgoBarToDoubleInputConfig>(input.Save());
            Assert.Equal("Source", saved.Id);
            Assert.Equal(high.Key, saved.SelectedMapping);

            // This key has the secondary reduction Low, which no listed mapping has, so Save falls
            // back to DefaultBarToDoubleMapping, the Close mapping.
            input.Load(new AlgoBarToDoubleInputConfig { Id = "Source", SelectedMapping = Mapping("Ask.Low", "Low").Key });
            Assert.Equal(close.Key, ((AlgoBarToDoubleInputConfig)input.Save()).SelectedMapping);
        }

        [Fact]
        public void Parameter_SavesItsType_AndRejectsTextThatDoesNotParse()
        {
            var period = new AlgoParameterSetupViewModel(new AlgoParameterDescriptor { Id = "Period", DataType = "System.Int32", DefaultValue = "14", IsRequired = true });
            // Reset puts the descriptor's default "14" into Value, which parses and saves as an
            // Int32 config holding 14.
            period.Reset();
            Assert.True(period.IsValid);
            Assert.Equal(14, Assert.IsType<AlgoInt32ParameterConfig>(period.Save()).Value);

            period.Value = "fourteen";
            Assert.False(period.IsValid);
            // For this required Int32 parameter, empty text is invalid as well, unlike for the
            // nullable parameter below.
            period.Value = "";
            Assert.False(period.IsValid);

            // The type is given by its full generic name. Empty text is valid here and saves a
            // null value.
            var shift = new AlgoParameterSetupViewModel(new AlgoParameterDescriptor { Id = "Shift", DataType = "System.Nullable`1[[System.Int32, mscorlib]]" });
            shift.Value = "";
            Assert.True(shift.IsValid);
            Assert.Null(Assert.IsType<AlgoNullableInt32ParameterConfig>(shift.Save()).Value);
        }

        private sealed class TakenIds : ZalraVo.Terminal.Common.Interfaces.IAlgoPluginIdProvider
        {
            /// <summary>
            /// Proposes the display name plus " 1" and accepts any id except "Taken".
            /// </summary>
            public string GeneratePluginId(AlgoPluginDescriptor descriptor) => descriptor.DisplayName + " 1";
            public bool IsValidPluginId(string pluginId) => pluginId != "Taken";
        }

        [Fact]
        public void PluginConfig_NewBotNeedsAFreeId_AndLoadKeepsWhatTheConfigLeavesOut()
        {
            var plugin = new AlgoPluginInfo { Key = new AlgoPluginKey { PackageId = "pkg", DescriptorId = "Bot" }, Descriptor = new AlgoPluginDescriptor { DisplayName = "Bot" } };
            var metadata = new AlgoSetupMetadata(new AlgoApiMetadataInfo(), new AlgoMappingCollectionInfo(), new AlgoAccountMetadataInfo(), new AlgoSetupContextInfo { DefaultTimeFrame = AlgoTimeframe.H1 });
            var setup = new AlgoPluginConfigViewModel(plugin, metadata, false, new TakenIds());
            Assert.Equal("Bot 1", setup.InstanceId);
            Assert.True(setup.IsValid);
            setup.InstanceId = "Taken";
            Assert.False(setup.IsValid);

            // The loaded config carries no Key. Save keeps the plugin's key and takes the
            // timeframe and permissions from the config.
            setup.Load(new AlgoPluginConfig { InstanceId = "Mine", Timeframe = AlgoTimeframe.M5, Permissions = new AlgoPluginPermissions { TradeAllowed = false, Isolated = true } });
            var saved = setup.Save();
            Assert.True(setup.IsValid);
            Assert.Equal(plugin.Key, saved.Key);
            Assert.Equal(AlgoTimeframe.M5, saved.Timeframe);
            Assert.False(saved.Permissions.TradeAllowed);
            // With the third constructor argument set to true, "Taken" passes validation, so the
            // free-id check does not apply there.
            Assert.True(new AlgoPluginConfigViewModel(plugin, metadata, true, new TakenIds()) { InstanceId = "Taken" }.IsValid);
        }
    }
}
