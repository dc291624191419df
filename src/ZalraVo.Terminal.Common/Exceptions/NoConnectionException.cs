/*
 * Sealed exception that carries only a message supplied by the caller, for the case where no
 * connection is available.
 */
using System;

namespace ZalraVo.Terminal.Common.Exceptions
{
    public sealed class NoConnectionException : Exception
    {
        public NoConnectionException(string message) : base(message) { }
    }
}
