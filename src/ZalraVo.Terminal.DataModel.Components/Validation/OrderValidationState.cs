/*
 * Combines order validation failures as bit flags in a 16-bit value, with OK as zero and price,
 * amount and stop-loss or take-profit problems in separate bit ranges.
 */
using System;

namespace ZalraVo.Terminal.DataModel.Components.Validation
{
    [Flags]
    public enum OrderValidationState : ushort
    {
        /// <summary>
        /// OK has no bits set, so test for it with equality; HasFlag with a zero flag is always
        /// true.
        /// </summary>
        OK = 0,

        OutOfQuotes = 0x0001,
        NotEnoughMoney = 0x0002,

        // price
        InvalidPrice = 0b00000000_00010000,
        ActivationPrice = 0b00000000_00100000,
        TakerFeePrice = 0b00000000_01000000,

        // amount
        InvalidAmount = 0b00000001_00000000,
        HighAmount = 0b00000010_00000000,
        LowAmount = 0b00000100_00000000,

        // SLTP
        InvalidStopLoss = 0b00010000_00000000,
        InvalidTakeProfit = 0b00100000_00000000,
    }
}
