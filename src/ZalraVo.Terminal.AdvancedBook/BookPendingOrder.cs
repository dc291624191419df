/*
 * Holds one pending order's identifier, price, volume, type and side as settable properties, with
 * no checks on their values.
 */
using System;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.AdvancedBook
{
    public class BookPendingOrder
    {
        public long OrderID { get; set; }

        public decimal Price { get; set; }

        public decimal Volume { get; set; }

        public OrderType Type { get; set; }

        public OrderSide Side { get; set;}


    }
}
