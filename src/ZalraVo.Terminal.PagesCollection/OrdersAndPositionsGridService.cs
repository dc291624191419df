/*
 * A DevExpress service attached to a GridControl so view models can refresh it; the refresh runs
 * on the UI dispatcher and exceptions are ignored.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.PagesCollection
{
    public class OrdersAndPositionsGridService : ServiceBase, Alerts.IOrdersAndPositionsGridService
    {
        public GridControl AssociatedGrid => AssociatedObject as GridControl;

        public void RefreshGrid()
        {
            Dispatcher.Invoke(() => { try { if (AssociatedGrid != null) { AssociatedGrid.RefreshData(); } } catch {  } });
        }
    }
}
