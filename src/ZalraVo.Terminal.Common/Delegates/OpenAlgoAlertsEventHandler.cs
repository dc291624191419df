/*
 * Handler receiving two strings, a server name and a bot id.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void OpenAlgoAlertsEventHandler(string serverName, string botId);
}
