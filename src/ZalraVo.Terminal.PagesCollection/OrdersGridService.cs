/*
 * Lets view models refresh the attached GridControl through the service; the refresh runs on the
 * UI dispatcher, and exceptions are ignored.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.PagesCollection
{
    public class OrdersGridService : ServiceBase, Alerts.IOrdersGridService
    {
        public GridControl AssociatedGrid => AssociatedObject as GridControl;

        public void RefreshGrid()
        {
            Dispatcher.Invoke(() => { try { if (AssociatedGrid != null) { AssociatedGrid.RefreshData(); } } catch {  } });
        }
    }
}
