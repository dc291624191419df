/*
 * Turns a validation flag set into one PendingPriceState using a fixed priority: InvalidPrice
 * first, then ActivationPrice, then TakerFeePrice. Any other combination, such as stop-loss flags
 * alone, maps to Valid.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.DataModel.Components.Validation
{
    public static class ValidationHelper
    {
        public static PendingPriceState GetPendingPriceState(this OrderValidationState state)
        {
            if (state.HasFlagSet(OrderValidationState.InvalidPrice))
                return PendingPriceState.Invalid;
            if (state.HasFlagSet(OrderValidationState.ActivationPrice))
                return PendingPriceState.Activation;
            if (state.HasFlagSet(OrderValidationState.TakerFeePrice))
                return PendingPriceState.FillWithTakerFee;
            return PendingPriceState.Valid;
        }
    }
}
