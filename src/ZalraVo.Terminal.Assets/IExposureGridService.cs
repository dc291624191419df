/*
 * Declares begin, end and refresh calls for an exposure grid service.
 */
namespace ZalraVo.Terminal.Assets
{
    public interface IExposureGridService
    {
        void BeginUpdateExposure();
        void EndUpdateExposure();
        void RefreshExposure();
    }
}
