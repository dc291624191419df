/*
 * Refreshes the data of the DevExpress GridControl this MVVM service is attached to. The call runs
 * synchronously on the UI dispatcher, and any exception it throws is discarded.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.News.Views
{
    public class MergerAndAcquisitionsService : ServiceBase, IGridService
    {
        public GridControl AssociatedGrid => AssociatedObject as GridControl;

        public void RefreshGrid()
        {
            Dispatcher?.Invoke(() =>
            {
                try
                {
                    AssociatedGrid?.RefreshData();
                }
                catch
                {
                    // ignored
                }
            });
        }
    }
}
