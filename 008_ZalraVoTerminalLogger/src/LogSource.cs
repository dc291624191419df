using System;

namespace ZalraVo.Terminal.Logger
{
    /// <summary>
    /// Single bit per value so sources combine as a mask for journal filtering.
    /// </summary>
    [Flags]
    public enum LogSource
    {
        Common = 0x0001,
        Alert = 0x0002,
        Indicator = 0x0004,
        Updater = 0x0008,
        Algo = 0x0010,
        Trading = 0x0020,
        Feeding = 0x0040,
        Network = 0x0080,
        ExtendedNetwork = 0x0100,
    }
}
