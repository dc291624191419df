/*
 * Names the possible results of checking a pending price, including equality with bid or ask.
 */
namespace ZalraVo.Terminal.DataModel.Components.Validation
{
    public enum PendingPriceState
    {
        Valid,
        Activation,
        FillWithTakerFee,
        Invalid,
        EqualsToBidPrice,
        EqualsToAskPrice,
    }
}
