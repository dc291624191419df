/*
 * Handler receiving an algo server name as a string.
 */
namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoServerNameEventHandler(string serverName);
}
