/*
 * Async callback taking a server name and login; callers await the returned Task for the string.
 */
using System.Threading.Tasks;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate Task<string> GetAlgoServerTwoFaCodeCallBackHandler(string serverName, string login);
}
