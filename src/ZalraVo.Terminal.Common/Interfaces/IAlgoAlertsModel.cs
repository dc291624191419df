using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;

namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// Provides functionality to monitor algo server alerts
    /// </summary>
    public interface IAlgoAlertsModel
    {
        /// <summary>
        /// Algo alert updated event
        /// </summary>
        event AlgoAlertsUpdateEventHandler AlgoAlertsUpdateEvent;

        /// <summary>
        /// Gets the name of the server
        /// </summary>
        string ServerName { get; }
    }
}
