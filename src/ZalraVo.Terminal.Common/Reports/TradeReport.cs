/*
 * Describes one trade history entry: the trade and its fill, the position's open and close, the
 * order identifiers, the commission and the currency.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Reports
{
    public class TradeReport
    {
        public long ReportID { get; set; }
        public long RequestID { get; set; }
        public TradeType Type { get; set; }
        public bool PreviouslyReported { get; set; }
        public string Symbol { get; set; }
        public decimal TradeAmount { get; set; }
        public decimal FillPrice { get; set; }
        public DateTime TransactTime { get; set; }
        public decimal PositionClosePrice { get; set; }
        public DateTime PositionCloseTime { get; set; }
        public DateTime PositionOpenTime { get; set; }
        public OrderSide Side { get; set; }
        public long OrderID { get; set; }
        public long SecondaryOrderID { get; set; }
        public OrderType OrderType { get; set; }
        public decimal Commission { get; set; }
        public decimal CapitalizedAmount { get; set; }
        public string Currency { get; set; }

        /// <summary>
        /// Builds a short log form. Fill price, transaction time, close data, commission,
        /// RequestID, SecondaryOrderID and PreviouslyReported are left out.
        /// </summary>
        public override string ToString()
        {
            return $"{ReportID}, {Type}, {OrderID}, {PositionOpenTime}, {OrderType}, {Side}, {Symbol}, {TradeAmount}, {CapitalizedAmount}, {Currency}";
        }
    }
}
