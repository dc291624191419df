namespace ZalraVo.Terminal.Assets.ViewModels
{
    /// <summary>
    /// One choice of the cash grid's "Amount in" combo: Name is shown, Data is the currency the
    /// row's RateToAsset takes.
    /// </summary>
    public class AssetValue
    {
        public string Name { get; set; }
        public string Data { get; set; }
    }
}
