namespace ZalraVo.Update.UpdatePlugin
{
    /// <summary>
    /// The level of the plugin's log file, from nothing (Off) to everything (All).
    /// </summary>
    public enum LogLevel
    {
        Off,
        Fatal,
        Error,
        Warn,
        Info,
        Debug,
        All
    }
}
