/*
 * Log verbosity levels, numbered in order from None (0) to All (10).
 */
namespace ZalraVo.Terminal.Logger
{
    public enum LogLevel
    {
        None = 0,
        Error = 1,
        Warning = 2,
        OrdersInfo = 3,
        Info = 4,
        Trading = 5,
        Feeding = 6,
        Network = 7,
        ExtendedNetwork = 8,
        Debug = 9,
        All = 10
    }
}
