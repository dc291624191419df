/*
 * Sealed exception that carries only a message supplied by the caller, for the case where a symbol
 * cannot be found.
 */
using System;

namespace ZalraVo.Terminal.Common.Exceptions
{
    public sealed class SymbolNotFoundException : Exception
    {
        public SymbolNotFoundException(string message) : base(message) { }
    }
}
