/*
 * Lets a view model refresh the grid this service is attached to, running RefreshData on that
 * grid's dispatcher.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.News.Views
{
    public class EconomicCalendarGridService : ServiceBase,  IGridService
    {
        public GridControl AssociatedGrid => AssociatedObject as GridControl;

        public void RefreshGrid()
        {
            // Invoke blocks the caller until the refresh finishes; with no dispatcher, nothing
            // runs and errors are ignored.
            Dispatcher?.Invoke(() =>
            {
                try 
                {
                    if (AssociatedGrid != null)
                    {
                        AssociatedGrid.RefreshData();
                    }
                }
                catch { }
            });
        }
    }
}
