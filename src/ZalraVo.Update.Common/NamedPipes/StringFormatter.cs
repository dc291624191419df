using System;
using H.Formatters;

namespace ZalraVo.Update.Common.NamedPipes
{
    /// <summary>
    /// Pipe formatter that carries raw UTF-8 text and nothing else, leaving JSON encoding to the
    /// layer above.
    /// </summary>
    internal class StringFormatter : FormatterBase
    {
        protected override byte[] SerializeInternal(object obj)
        {
            // A null message becomes an empty byte array; objects that are not strings are
            // rejected.
            if (obj == null)
                return Array.Empty<byte>();

            if (obj is string str)
                return System.Text.Encoding.UTF8.GetBytes(str);

            throw new ArgumentException($"{this} doesn't support objects of type {obj?.GetType()}!");

        }

        protected override T DeserializeInternal<T>(byte[] bytes)
        {
            // Null bytes give default(T), which is null for string; any T other than string
            // throws.
            if (bytes == null)
                return default;

            var type = typeof(T);
            if (type == typeof(string))
                return (T)(object)System.Text.Encoding.UTF8.GetString(bytes);

            throw new ArgumentException($"{this} doesn't support generic type {type}!");
        }
    }
}
