/*
 * Contract for any object that exposes a read-only DateTime Time.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public interface ITimeStamped
    {
        DateTime Time { get; }
    }
}
