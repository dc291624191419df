namespace ZalraVo.Terminal.BusinessAdapter
{
    /// <summary>
    /// NewOrder request validation adapter results
    /// </summary>
    public enum ValidationResults
    {
        /// <summary>
        /// Unknown is -1, so Ok takes the value 0 and the values after it follow from 1.
        /// </summary>
        Unknown = -1, //there is no NewOrderRequest.Validate() calls
        Ok, //no errors detected
        Misconfiguration, //symbol config errors
        NotEnoughMoney, //not enough money
        OffQuote, //no valid market quote
        OffCrossQuote, //no valid needed cross quote (only FX symbol or CFD / stock for cross need)
        /// <summary>
        /// Validation should be retried once the missing data has arrived.
        /// </summary>
        NotReady, //not all data for validation are updated yet
        InvalidSide,
        SendingError,
        ModifyingNotAllowed,
    }
}
