using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.AdvancedBook
{
    public class BookTradingData
    {
        //
        // Summary:
        //     Gets the type of an order to place.
        public OrderType Type { get; private set; }

        //
        // Summary:
        //     Gets the side of an order to place.
        public OrderSide Side { get; private set; }

        //
        // Summary:
        //     Gets the symbol to place a new order for.
        public string Symbol { get; private set; }

        //
        // Summary:
        //     Gets the volume set of an order to place.
        public decimal Volume { get; private set; }

        //
        // Summary:
        //     Gets the price of an order to place.
        public decimal Price { get; private set; }

        /// <summary>
        /// The constructor stores its arguments as given, with no checks, so a null symbol or a
        /// zero or negative volume or price passes straight through. All setters are private, so
        /// the values cannot change after construction.
        /// </summary>
        public BookTradingData(OrderType type, OrderSide side, string symbol, decimal volume, decimal price)
        {
            Type = type;
            Side = side;
            Symbol = symbol;
            Volume = volume;
            Price = price;
        }
    }
}
