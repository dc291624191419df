/*
 * Deserialization target for a JSON object whose "Articles" array maps to RssFeedItem entries.
 */
using Newtonsoft.Json;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class SpotfxNewsCollection
    {
        [JsonProperty(PropertyName = "Articles")]
        public RssFeedItem[] Articles { get; set; }
    }
}
