/*
 * Restriction kinds on a sell request; None is declared first, so it is the default.
 */
namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets
{
    public enum SellAssetRestriction
    {
        None,
        LessThanMinTradeVolume,
        RoundDownToTradeStepPrecision,
    }
}
