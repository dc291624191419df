/*
 * Event data carrying an old and a new value of one type, plus an IsNew flag. A derived "changing"
 * variant adds a Cancel flag that handlers can set.
 */
using System;

namespace ZalraVo.Terminal.Misc.Events
{
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs()
        {
            IsNew = false;
        }

        /// <summary>
        /// IsNew is left at its default of false here too, so both constructors give the same flag
        /// value.
        /// </summary>
        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T NewValue { get; set; }
        public T OldValue { get; set; }
        public bool IsNew { get; set; }
    }

    /// <summary>
    /// Has only a parameterless constructor, so the old and new values must be set through the
    /// properties.
    /// </summary>
    public class ValueChangingEventArg<T> : ValueChangedEventArgs<T>
    {
        public ValueChangingEventArg()
        {
        }

        public bool Cancel { get; set; }
    }
}
