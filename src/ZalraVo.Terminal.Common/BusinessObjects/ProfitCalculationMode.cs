/*
 * Profit calculation modes. The first five names match the first five of MarginCalculationMode.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum ProfitCalculationMode
    {
        Forex,
        CFD,
        Futures,
        CFD_Index,
        CFD_Leverage,
        CFDUsStockOption,
    }
}
