using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;

namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// Provides support for monitoring the packages and plugins (robots/indicators) which they contain 
    /// </summary>
    public interface IAlgoPackageStorage
    {
        /// <summary>
        /// Fires when the package was update (added/updated/removed)
        /// </summary>
        event AlgoPackageUpdatedHandler AlgoPackageUpdated;

        /// <summary>
        /// Fires when the package state was updated
        /// </summary>
        event AlgoPackageEventHandler AlgoPackageStateUpdated;

        /// <summary>
        /// Fires when the algo plugin update
        /// </summary>
        event AlgoPluginUpdatedHandler AlgoPluginUpdated;

        /// <summary>
        /// Gets a dictionary containing package info
        /// </summary>
        IReadOnlyDictionary<string, AlgoPackageInfo> Packages { get; }

        /// <summary>
        /// Gets a dictionary containing plugin info
        /// </summary>
        IReadOnlyDictionary<AlgoPluginKey, AlgoPluginInfo> Plugins { get; }
    }
}
