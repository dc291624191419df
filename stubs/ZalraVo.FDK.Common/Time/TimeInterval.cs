// Stand-in for the ZalraVo FDK trading-server client, which is not part of this commit: the unit of a bar periodicity.
namespace ZalraVo.FDK.Common.Time
{
    public enum TimeInterval
    {
        Second,
        Minute,
        Hour,
        Day,
        Week,
        Month
    }
}
