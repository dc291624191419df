/*
 * Declares begin, end and refresh calls for a cash-assets grid service.
 */
namespace ZalraVo.Terminal.Assets
{
    public interface ICashAssetsGridService
    {
        void BeginUpdateCashAssets();
        void EndUpdateCashAssets();
        void RefreshCashAssets();

    }
}
