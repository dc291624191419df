using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// Provides a plugin id generation functionality
    /// </summary>
    public interface IAlgoPluginIdProvider
    {
        /// <summary>
        /// Generates a plugin id by plugin descriptor
        /// </summary>
        /// <param name="descriptor">Plugin descriptor</param>
        /// <returns>Plugin id</returns>
        string GeneratePluginId(AlgoPluginDescriptor descriptor);

        /// <summary>
        /// Checks if a plugin id is valid or not
        /// </summary>
        /// <param name="pluginId">Plugin id to check</param>
        /// <returns>True if a plugin id is valid otherwise false</returns>
        bool IsValidPluginId(string pluginId);
    }
}
