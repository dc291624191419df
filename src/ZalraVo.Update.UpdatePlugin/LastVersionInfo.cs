/*
 * Describes one version entry from the update service: its version, release date, forced and
 * active flags, and an optional comment from the service.
 */
using System;

namespace ZalraVo.Update.UpdatePlugin
{
    public class LastVersionInfo
    {
        public Version Version { get; set; }
        public DateTime Date { get; set; }
        public bool IsForced { get; set; }
        public bool IsActive { get; set; }
        public string Comment { get; set; }
        public override string ToString()
        {
            return $"{Version} ({Date})" + (IsForced ? " is forced" : string.Empty);
        }
    }
}
