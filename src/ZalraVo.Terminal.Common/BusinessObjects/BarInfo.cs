namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Load state of bar history for one symbol.
    /// </summary>
    public class BarInfo
    {
        public string Symbol { get; set; }

        /// <summary>
        /// This id equal to new CrossDomainRequestHistoryBars(id)
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Stores bar to build cross dimension feed
        /// </summary>
        public EasyBar BidBar { get; set; }

        /// <summary>
        /// Flag = true if this symbol was inited
        /// </summary>
        public bool IsInitialised { get; set; }


        /// <summary>
        /// Id stays 0 until set, so GetById(0) can match any entry not yet given an id.
        /// </summary>
        public BarInfo(string symbol)
        {
            Symbol = symbol;
            IsInitialised = false;
        }
    }
}
