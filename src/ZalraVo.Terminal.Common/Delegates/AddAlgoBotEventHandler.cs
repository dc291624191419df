/*
 * Handler that names the algo server, the account id and the plugin key for adding a bot.
 */
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AddAlgoBotEventHandler(IAlgoServerModel serverModel, string accountId, AlgoPluginKey pluginKey);
}
