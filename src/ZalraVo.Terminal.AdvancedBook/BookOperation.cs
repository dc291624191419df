namespace ZalraVo.Terminal.AdvancedBook
{
    /// <summary>
    /// What the book asks its host to do when a price or button is picked.
    /// </summary>
    public enum BookOperation
    {
        None,
        Buy,
        Sell,
        OrderModify,
        Trade
    }
}
