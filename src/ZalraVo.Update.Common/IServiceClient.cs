using System;

namespace ZalraVo.Update.Common
{
    /// <summary>
    /// Represents a channel between AutoUpdater and Agent
    /// </summary>
    public interface IServiceClient<TInterface> : IAsyncDisposable where TInterface : class
    {
        /// <summary>
        /// Handles sending commands to agents
        /// </summary>
        IServiceInvoker<TInterface> Invoker { get; }
    }
}
