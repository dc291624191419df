/*
 * Seven margin calculation modes, numbered implicitly 0 to 6 in declared order.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum MarginCalculationMode
    {
        Forex,
        CFD,
        Futures,
        CFD_Index,
        CFD_Leverage,
        ForexNoLeverage,
        Leverage,
    }
}
