/*
 * Trade notification carrying a balance change, whose text form appends the balance and
 * transaction fields to the base text.
 */
using System.Text;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class BalanceNotification : TradeNotification
    {
        public double Balance { get; set; }

        public double TransactionAmount { get; set; }

        public string TransactionCurrency { get; set; }

        public int TransactionCurrencyPrecision { get; set; }

        public BalanceTransactionType TransactionType { get; set; }


        public override string ToString()
        {
            var result = new StringBuilder(base.ToString());

            // TransactionCurrencyPrecision is not part of the text, and the numbers are formatted
            // with the current culture's defaults.
            result.AppendFormat(
                ", Balance={0}, TransactionAmount={1}, TransactionCurrency={2}, TransactionType={3}",
                Balance,
                TransactionAmount,
                TransactionCurrency,
                TransactionType);

            return result.ToString();
        }
    }
}
