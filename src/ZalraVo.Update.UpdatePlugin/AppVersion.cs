/*
 * Exposes a fixed four-part version string as a compile-time constant.
 */
namespace ZalraVo.Update.UpdatePlugin
{
    public static class AppVersion
    {
        public const string Version = "1.10.9.0";
    }
}
