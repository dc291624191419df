// Stand-in for H.Formatters, which no registry serves: turns the messages of a pipe into bytes and back.
using System;

namespace H.Formatters
{
    public interface IFormatter
    {
        byte[] Serialize(object obj);

        T Deserialize<T>(byte[] bytes);
    }

    /// <summary>
    /// Null goes over the pipe as an empty message and comes back as default(T); everything else
    /// goes to the derived formatter.
    /// </summary>
    public abstract class FormatterBase : IFormatter
    {
        protected abstract byte[] SerializeInternal(object obj);

        protected abstract T DeserializeInternal<T>(byte[] bytes);

        public byte[] Serialize(object obj)
        {
            return obj == null ? Array.Empty<byte>() : SerializeInternal(obj);
        }

        public T Deserialize<T>(byte[] bytes)
        {
            return bytes == null || bytes.Length == 0 ? default(T) : DeserializeInternal<T>(bytes);
        }
    }
}
