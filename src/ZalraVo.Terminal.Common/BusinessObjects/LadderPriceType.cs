/*
 * Picks linear or Fibo spacing of ladder prices, each with a Description string.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum LadderPriceType
    {
        [Description("LadderPriceType_Linear")]
        Linear,
        [Description("LadderPriceType_Fibo")]
        Fibo
    }
}
