/*
 * Trading state of the connection, from Online (0) through PartiallyOnline (3).
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum TradingState
    {
        Online, Offline, NotReady,
        PartiallyOnline,
    }
}
