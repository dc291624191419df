/*
 * Flags for features that are turned off. All (0b_0001_1100) is the bitwise OR of QuoteHistory,
 * Trade and Feed.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    [Flags]
    public enum OffTimeDisabledFeatures
    {
        None = 0,
        QuoteHistory = 0b_0000_0100,
        Trade = 0b_0000_1000,
        Feed = 0b_0001_0000,
        All = 0b_0001_1100,
    }
}
