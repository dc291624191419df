namespace ZalraVo.Terminal.Assets.Interfaces
{
    /// <summary>
    /// A row of the assets grids: one asset, or the account summary row.
    /// </summary>
    public interface IAssetInfoViewModel
    {
    }
}
