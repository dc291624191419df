/*
 * Holds what a plugin declares about itself: its identity, type, any metadata error, descriptive
 * texts, and its parameter, input and output descriptors.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// What an indicator or bot declares about itself and its properties.
    /// </summary>
    public class AlgoPluginDescriptor
    {
        /// <summary>
        /// The API version is kept as a string and is not parsed here.
        /// </summary>
        public string ApiVersionStr { get; set; }

        public string Id { get; set; }

        public string DisplayName { get; set; }

        public string UiDisplayName { get; set; }

        public AlgoPluginType Type { get; set; }

        public AlgoMetadataErrorCode Error { get; set; }

        public string Category { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        public string Copyright { get; set; }

        public List<AlgoParameterDescriptor> Parameters { get; set; }

        public List<AlgoInputDescriptor> Inputs { get; set; }

        public List<AlgoOutputDescriptor> Outputs { get; set; }

        /// <summary>
        /// A flag the plugin declares about setting up its main symbol.
        /// </summary>
        public bool SetupMainSymbol { get; set; }
    }
}
