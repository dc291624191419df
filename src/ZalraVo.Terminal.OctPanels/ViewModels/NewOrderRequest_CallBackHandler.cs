namespace ZalraVo.Terminal.OctPanels.ViewModels
{
    /// <returns>returns null or OrderId</returns>
    public delegate string NewOrderRequestHandler(string? symbolName, bool isBuy, bool isDoubleClick, decimal volume, decimal price);
}
