/*
 * Order side is stored as a short. None is 2 rather than 0, so an unset value reads as Buy.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum OrderSide : short
    {
        [Description("buy")]
        Buy = 0,
        [Description("sell")]
        Sell = 1,
        [Description("OrderSide_None")]
        None = 2,
    }
}
