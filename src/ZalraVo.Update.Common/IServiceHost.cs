using System;
using System.Threading.Tasks;

namespace ZalraVo.Update.Common
{
    /// <summary>
    /// Server end of the channel. Open returns before the pipe is actually listening.
    /// </summary>
    public interface IServiceHost : IAsyncDisposable
    {
        /// <summary>
        /// Creates a communication channel between AutoUpdater and Agent, 
        /// allows to process requests
        /// </summary>
        void Open();

        /// <summary>
        /// Closes connection between AutoUpdater and Agents
        /// </summary>
        ValueTask CloseAsync();
    }
}
