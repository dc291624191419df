namespace ZalraVo.Terminal.WPFNevronChart
{
    /// <summary>
    /// An object under the cursor whose tooltip text is read again while the tooltip stays open
    /// (the data model's GetToolTipByObj).
    /// </summary>
    public interface IToolTipUpdatable
    {
    }
}
