using System;

namespace ZalraVo.Update.UpdateAgent
{
    /// <summary>
    /// Carries one value of the event: a message, a count or a file name.
    /// </summary>
    public class TypedEventArgs<T> : EventArgs
    {
        public T Value { get; private set; }

        public TypedEventArgs(T value)
        {
            Value = value;
        }
    }
}
