using System;

namespace ZalraVo.Terminal.Common.Exceptions
{
    /// <summary>
    /// Carries only a message; there is no inner-exception constructor.
    /// </summary>
    public sealed class NcylaNixionException : Exception
    {
        public NcylaNixionException(string message) : base(message) { }
    }
}
