/*
 * Slippage expressed in pips (0) or in percent, or Undefined (2).
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum SlippageType
    {
        InPips, InPercent,
        Undefined,
    }
}
