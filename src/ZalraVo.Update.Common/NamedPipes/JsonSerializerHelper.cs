/*
 * Newtonsoft.Json wrappers that share one settings object, so every pipe message and argument is
 * serialized with the same rules.
 */
using System;
using Newtonsoft.Json;

namespace ZalraVo.Update.Common.NamedPipes
{
    internal static class JsonSerializerHelper
    {
        /// <summary>
        /// DateTimeZoneHandling.Utc converts DateTime values to UTC when writing and reading, so
        /// both ends see the same instant.
        /// </summary>
        private static readonly JsonSerializerSettings _options = new JsonSerializerSettings
        {
            DateTimeZoneHandling = DateTimeZoneHandling.Utc
        };

        /// <summary>
        /// Serializes against the given declared type rather than the runtime type of obj.
        /// </summary>
        internal static string Serialize(object obj, Type inputType)
        {
            return JsonConvert.SerializeObject(obj, inputType, _options);
        }

        internal static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, _options);
        }

        internal static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, _options);
        }

        internal static object Deserialize(string json, Type returnType)
        {
            return JsonConvert.DeserializeObject(json, returnType, _options);
        }
    }
}
