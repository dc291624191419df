namespace ZalraVo.Update.UpdateAgent.ProcessHelpers
{
    /// <summary>
    /// One running process as WMI reports it; Owner is "DOMAIN\user", or null when unknown.
    /// </summary>
    public class ProcessInfo
    {
        public int ProcessId { get; set; }

        public string ExecutablePath { get; set; }

        public string Owner { get; set; }
    }
}
