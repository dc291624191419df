// Stand-in for the ZalraVo algo API (ZalraVo.Algo.Api), which is not part of this commit: the timeframes and colors that indicators name; a color keeps the alpha inverted (0 opaque, 0xFF clear).
namespace ZalraVo.Algo.Api
{
    public enum TimeFrames
    {
        MN,
        W1,
        D1,
        H4,
        H1,
        M30,
        M15,
        M5,
        M1,
        S10,
        Ticks,
    }

    public enum Colors : uint
    {
        Transparent = 0xFFFFFFFF,
    }
}
