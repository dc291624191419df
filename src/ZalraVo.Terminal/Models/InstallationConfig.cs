/*
 * Settings flag, read from JSON key addAlgoServerOnStartup.
 */
using Newtonsoft.Json;

namespace ZalraVo.Terminal.Models;

internal class InstallationConfig
{
    [JsonProperty(PropertyName = "addAlgoServerOnStartup")]
    public bool AddAlgoServerOnStartup { get; set; }
}
