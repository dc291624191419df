/*
 * Contract with one parameterless request that an implementer refresh its grid.
 */
namespace ZalraVo.Terminal.PagesCollection.Alerts
{
    public interface IGridService
    {
        void RefreshGrid();
    }
}
