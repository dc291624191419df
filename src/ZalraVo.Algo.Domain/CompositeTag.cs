using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// The tag an algo instance puts on its orders: the instance key and the user's own tag, as
    /// {"Key":"...","Tag":"..."}. A tag the user set by hand is no composite tag.
    /// </summary>
    public sealed class CompositeTag
    {
        private CompositeTag(string key, string tag)
        {
            Key = key;
            Tag = tag;
        }

        public string Key { get; }

        public string Tag { get; }

        public static bool TryParse(string text, out CompositeTag compositeTag)
        {
            compositeTag = null;
            if (string.IsNullOrEmpty(text) || text[0] != '{')
                return false;
            try
            {
                var json = JObject.Parse(text);
                var key = json.Value<string>(nameof(Key));
                if (string.IsNullOrEmpty(key))
                    return false;
                compositeTag = new CompositeTag(key, json.Value<string>(nameof(Tag)));
                return true;
            }
            catch (Exception ex) when (ex is JsonException || ex is InvalidCastException)
            {
                return false;
            }
        }
    }
}
