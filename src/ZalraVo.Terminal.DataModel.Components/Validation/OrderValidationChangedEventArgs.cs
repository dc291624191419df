/*
 * Carries the new OrderValidationState to subscribers of validation changes.
 */
using System;

namespace ZalraVo.Terminal.DataModel.Components.Validation
{
    public class OrderValidationChangedEventArgs : EventArgs
    {
        public OrderValidationState State { get; set; }
    }
}
