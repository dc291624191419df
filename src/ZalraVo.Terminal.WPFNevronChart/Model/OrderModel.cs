/*
 * Data record for an order: numeric id, unique and display symbol names, remaining and total
 * amounts, and order type.
 */
using System;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class OrderModel
    {
        public long Id { get; set; }
        public string UniqueSymbolName { get; set; }
        public string DisplaySymbolName { get; set; }
        public decimal RemainingAmount { get; set; }
        public decimal TotalAmount { get; set; }
        public OrderTypes Type { get; set; }
    }
}
