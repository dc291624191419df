/*
 * Supplies client session settings: address, port, login and password are read from the stored
 * AlgoServerConfig each time they are requested, while the log directory and message-logging flag
 * are fixed at construction.
 */
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer.Adapters
{
    public class ClientSessionSettingsAdapter : IClientSessionSettings
    {
        private readonly AlgoServerConfig _config;

        public ClientSessionSettingsAdapter(AlgoServerConfig config, string logDirectory, bool logMessages)
        {
            _config = config;
            this.LogDirectory = logDirectory;
            this.LogMessages = logMessages;
        }

        public string ServerAddress => _config.ServerAddress;
        public int ServerPort => _config.Port;
        public string Login => _config.Login;
        public string Password => _config.Password;
        public string LogDirectory { get; }
        public bool LogMessages { get; }
    }
}
