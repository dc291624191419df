/*
 * Declares grid refresh, plus collapse and expand of all groups for grouped grids.
 */
namespace ZalraVo.Terminal.News
{
    public interface IGridService
    {
        void RefreshGrid();
    }
    public interface ICollapseGroupsGridService : IGridService
    {
        void CollapseAllGroups();
        void ExpandAllGroups();
    }
}
