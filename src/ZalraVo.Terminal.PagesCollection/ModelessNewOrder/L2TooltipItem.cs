namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder
{
    /// <summary>
    /// One row of the depth-of-market tooltip: a caption with its ask and bid side values, already
    /// formatted.
    /// </summary>
    public class L2TooltipItem
    {
        public string Title { get; set; }
        public string AskValue { get; set; }
        public string BidValue { get; set; }
    }
}
