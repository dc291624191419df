using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// One row of the time and sales list: a trade at a price, on the ask or the bid side.
    /// </summary>
    public class TnSItem
    {
        public DateTime Time { get; set; }

        public decimal Price { get; set; }

        public double Volume { get; set; }

        public PriceType Side { get; set; }

        /// <summary>
        /// True for rows loaded from the history, false for live ticks.
        /// </summary>
        public bool IsHistoryTick { get; set; }

        /// <summary>
        /// The volume in the second asset: price times volume.
        /// </summary>
        public decimal Asset2Volume => Price * (decimal)Volume;
    }
}
