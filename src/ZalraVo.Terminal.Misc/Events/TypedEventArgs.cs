/*
 * Generic event data that wraps one read-only payload, with settable Handled and Cancel flags for
 * handlers.
 */
using System;

namespace ZalraVo.Terminal.Misc.Events
{
    public class TypedEventArgs<T> : EventArgs
    {
        public readonly T Data;

        public bool Handled { get; set; }
        public bool Cancel { get; set; }

        public TypedEventArgs(T data)
        {
            Data = data;
        }
    }
}
