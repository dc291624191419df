namespace ZalraVo.Terminal.OrdersGrid.ViewModels
{
    /// <summary>
    /// Columns the orders grid can be grouped by; GroupByCommand takes the member's name.
    /// </summary>
    public enum Column
    {
        Symbol
    }
}
