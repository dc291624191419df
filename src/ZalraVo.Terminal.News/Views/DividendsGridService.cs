/*
 * Lets a caller refresh the attached DevExpress grid's data on the grid's UI thread.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.News.Views
{
    public class DividendsGridService : ServiceBase, IGridService
    {
        public GridControl? AssociatedGrid => AssociatedObject as GridControl;

        public void RefreshGrid()
        {
            // The refresh runs on the dispatcher thread; with no dispatcher nothing runs, and any
            // refresh exception is swallowed.
            Dispatcher?.Invoke(() =>
            {
                try
                {
                    if (AssociatedGrid != null)
                        AssociatedGrid.RefreshData();
                }
                catch { }
            });
        }
    }
}
