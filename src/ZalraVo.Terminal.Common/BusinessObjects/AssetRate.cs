namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Conversion entry for one currency; for example, Volume 3 at Rate 2 gives AssetInCurrency 6.
    /// </summary>
    public class AssetRate
    {
        /// <summary>
        ///  Currency for detecting rate
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// Currency ToAsset
        /// </summary>
        public string RateToAsset { get; set; }

        /// <summary>
        /// Account asset volume for this currency
        /// </summary>
        public double Volume { get; set; }

        /// <summary>
        /// Rate to current currency
        /// </summary>
        public double Rate { get; set; }

        /// <summary>
        /// Value of asset volume in current
        /// </summary>
        public double AssetInCurrency => Volume * Rate;

        /// <summary>
        /// Take into account profit for rate
        /// </summary>
        public bool CalculateProfit { get; set; }

        /// <summary>
        /// Symbol with bid, which is used to calculate asset in deposit
        /// </summary>
        public string UniqueSymbolName { get; set; }

        /// <summary>
        /// for X/Z symbols convert to Z/X symbol rate
        /// </summary>
        public bool ConvertXToZ { get; set; }

        /// <summary>
        /// Profit from rate
        /// </summary>
        public double Profit { get; set; }
    }
}
