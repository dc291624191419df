/*
 * Grid service that lets a view model refresh, collapse or expand the grid it is attached to, and
 * does nothing when the attached object is not a GridControl. Each call runs synchronously on the
 * UI dispatcher, and any exception is swallowed.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.News.Views
{
    public class UpcomingEarningsService : ServiceBase, ICollapseGroupsGridService, IGridService
    {
        public GridControl AssociatedGrid => AssociatedObject as GridControl;

        public void RefreshGrid()
        {
            // Invoke blocks the caller until the UI thread has run the work.
            Dispatcher?.Invoke(() =>
            {
                try
                {
                    AssociatedGrid?.RefreshData();
                }
                catch { }
            });
        }

        public void CollapseAllGroups()
        {
            Dispatcher?.Invoke(() =>
            {
                try
                {
                    AssociatedGrid?.CollapseAllGroups();
                }
                catch { }
            });
        }

        public void ExpandAllGroups()
        {
            Dispatcher?.Invoke(() =>
            {
                try
                {
                    AssociatedGrid?.ExpandAllGroups();
                }
                catch { }
            });
        }
    }
}
