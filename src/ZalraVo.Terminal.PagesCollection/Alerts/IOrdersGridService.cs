namespace ZalraVo.Terminal.PagesCollection.Alerts
{
    /// <summary>
    /// Lets a page ask its orders grid to redraw its rows.
    /// </summary>
    public interface IOrdersGridService : IGridService
    {
    }

    /// <summary>
    /// Lets a page ask its orders-and-positions grid to redraw its rows.
    /// </summary>
    public interface IOrdersAndPositionsGridService : IGridService
    {
    }
}
