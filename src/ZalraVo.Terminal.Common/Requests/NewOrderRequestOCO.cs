using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Requests
{
    /// <summary>
    /// For two pending orders in OCO
    /// </summary>
    public class TwoOcoNewOrderRequest
    {
        /// <summary>
        /// Pending1 and Pending2 are sent as one linked pair, where filling one cancels the other.
        /// </summary>
        public NewOrderRequest Pending1 { get; set; }
        public NewOrderRequest Pending2 { get; set; }
    }

    /// <summary>
    /// For two pending and one position orders in OCO
    /// </summary>
    public class ThreeOcoNewOrderRequest : TwoOcoNewOrderRequest
    {
        /// <summary>
        /// Adds the order that opens the position to the two linked pending orders.
        /// </summary>
        public NewOrderRequest Position { get; set; }
    }
}
