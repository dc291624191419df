/*
 * Gathers the settings one plugin instance runs with. Key names the plugin, and InstanceId names
 * this instance of it.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// The settings a plugin instance runs with.
    /// </summary>
    public class AlgoPluginConfig
    {
        public AlgoPluginKey Key { get; set; }

        public string InstanceId { get; set; }

        public AlgoTimeframe Timeframe { get; set; }

        public AlgoTimeframe ModelTimeframe { get; set; }

        public AlgoSymbolConfig MainSymbol { get; set; }

        public AlgoMappingKey SelectedMapping { get; set; }

        public AlgoPluginPermissions Permissions { get; set; }

        /// <summary>
        /// Typed as the abstract base, so every kind of property setting fits in one list; copies
        /// should go through each item's Clone.
        /// </summary>
        public List<AlgoPropertyConfig> Properties { get; set; }
    }
}
