namespace ZalraVo.Terminal.Common.Requests
{
    /// <summary>
    /// Used to subscribe to symbol which is needed to calculate profit in deposit currency.
    /// </summary>
    public class ProfitConversionRateSubscriptionRequest
    {
        /// <summary>
        /// Names the symbol whose quotes are needed to convert profit into DepositCurrency.
        /// </summary>
        public string SymbolName { get; }
        public string DepositCurrency { get; }

        public ProfitConversionRateSubscriptionRequest(string symbolName, string depositCurrency)
        {
            SymbolName = symbolName;
            DepositCurrency = depositCurrency;
        }
    }
}
