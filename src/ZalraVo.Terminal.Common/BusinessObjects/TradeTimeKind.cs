/*
 * Time base: UTC (0), server, local, or the lower-case custom.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum TradeTimeKind
    {
        UTC,
        Server,
        Local,
        custom
    }
}
