/*
 * Obsolete account movement kinds; any use builds with a warning, not an error.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    [Obsolete]
    public enum AccMovementTypes
    {
        Balance,
        Trade,
        Rollover
    }
}
