/*
 * Holds account summary totals as mutable decimal amounts, plus settings for displaying currency.
 * The constructor sets every amount to zero. IsEmpty then lets a caller tell a summary that has
 * not been filled apart from one that has received any nonzero value.
 */
namespace ZalraVo.Terminal.TradeHistory.Models
{
    public class SummaryDataModel
    {
        public string CurrencyFormat { get; set; }
        public int CurrencyPrecision { get; set; }
        public decimal TradedProfitLoss { get; set; }
        public decimal Credit { get; set; }
        public decimal Deposit { get; set; }
        public decimal Withdrawal { get; set; }
        public decimal Bought { get; set; }
        public decimal Sold { get; set; }
        public decimal Commission { get; set; }
        public decimal CommissionDelta { get; set; }
        public decimal Fee { get; set; }
        public decimal Swap { get; set; }
        public decimal Rebate { get; set; }
        public decimal Tax { get; set; }
        public decimal Balance { get; set; }
        public decimal NetDividends { get; set; }
        public decimal TradedVolume { get; set; }
        public bool IsTradedVolumeIndicative { get; set; }
        /// <summary>
        /// CurrencyFormat and CurrencyPrecision are not checked here. Setting CurrencyPrecision to
        /// 2 with all amounts zero still counts as empty, while setting only Fee to 0.01 makes it
        /// non-empty.
        /// </summary>
        public bool IsEmpty =>
            TradedProfitLoss == decimal.Zero &&
            Credit == decimal.Zero &&
            Deposit == decimal.Zero &&
            Withdrawal == decimal.Zero &&
            Bought == decimal.Zero &&
            Sold == decimal.Zero &&
            Commission == decimal.Zero &&
            CommissionDelta == decimal.Zero &&
            Fee == decimal.Zero &&
            Swap == decimal.Zero &&
            Rebate == decimal.Zero &&
            Tax == decimal.Zero &&
            Balance == decimal.Zero &&
            NetDividends == decimal.Zero &&
            TradedVolume == decimal.Zero &&
            IsTradedVolumeIndicative == false;

        /// <summary>
        /// These assignments match the default values for decimal and bool, so a new instance
        /// satisfies IsEmpty. CurrencyFormat is left null and CurrencyPrecision is left at 0.
        /// </summary>
        public SummaryDataModel()
        {
            TradedProfitLoss = decimal.Zero;
            Credit = decimal.Zero;
            Deposit = decimal.Zero;
            Withdrawal = decimal.Zero;
            Bought = decimal.Zero;
            Sold = decimal.Zero;
            Commission = decimal.Zero;
            CommissionDelta = decimal.Zero;
            Rebate = decimal.Zero;
            Fee = decimal.Zero;
            Swap = decimal.Zero;
            Tax = decimal.Zero;
            Balance = decimal.Zero;
            NetDividends = decimal.Zero;
            TradedVolume = decimal.Zero;
            IsTradedVolumeIndicative = false;
        }
    }
}
