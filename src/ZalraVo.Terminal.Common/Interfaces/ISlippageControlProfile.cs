/*
 * Holds a slippage type and, for market and stop orders, a use-default flag and an optional double
 * value.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface ISlippageControlProfile
    {
        SlippageType SlippageType { get; set; }



        bool IsDefaultSlippageForMarket { get; set; }

        /// <summary>
        /// Nullable, so the profile can hold no value.
        /// </summary>
        double? SlippageForMarket { get; set; }



        bool IsDefaultSlippageForStop { get; set; }

        double? SlippageForStop { get; set; }
    }
}
