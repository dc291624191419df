/*
 * Builds the protocol client's session settings by wrapping a server config in an adapter along
 * with the terminal log directory and the algo message logging flag; a null config yields null.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Components.AlgoServer.Adapters;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Common;
using PublicAPIProtocol = ZalraVo.Algo.Server.PublicAPI;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer
{
    public static class AlgoServerConverter
    {
        public static PublicAPIProtocol.IClientSessionSettings ToClientSettings(this AlgoServerConfig config)
        {
            if (config == null)
                return null;

            return new ClientSessionSettingsAdapter(config, Config.LogDirectory, Constants.LogAlgoMessages);
        }
    }
}
