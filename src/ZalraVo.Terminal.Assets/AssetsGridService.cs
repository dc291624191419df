/*
 * Lets view-model code batch and refresh the data of the DevExpress grid a service is attached to,
 * from any thread. The abstract base casts the attached object to GridControl and runs each
 * operation synchronously on that object's dispatcher. The two concrete services expose the same
 * three operations under cash-asset and exposure names through their interfaces. Callers pair each
 * begin-update call with an end-update call around a batch of changes.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.Assets
{
    public abstract class AssetsGridService : ServiceBase
    {
        /// <summary>
        /// Null while the service is detached, which the null-conditional calls below tolerate;
        /// attaching it to anything other than a GridControl makes this cast throw.
        /// </summary>
        protected GridControl AssociatedGrid => (GridControl)AssociatedObject;

        protected void BeginUpdate()
        {
            Dispatcher.Invoke(() =>
            {
                AssociatedGrid?.BeginDataUpdate();
            });
        }

        protected void EndUpdate()
        {
            Dispatcher.Invoke(() =>
            {
                AssociatedGrid?.EndDataUpdate();
            });
        }

        protected void Refresh()
        {
            Dispatcher.Invoke(() =>
            {
                try
                {
                    AssociatedGrid?.RefreshData();
                }
                catch
                {
                }
            });
        }
    }

    public class CashAssetsGridService : AssetsGridService, ICashAssetsGridService
    {
        public void BeginUpdateCashAssets()
        {
            BeginUpdate();
        }

        public void EndUpdateCashAssets()
        {
            EndUpdate();
        }

        public void RefreshCashAssets()
        {
            Refresh();
        }
    }

    public class ExposureGridService : AssetsGridService, IExposureGridService
    {
        public void BeginUpdateExposure()
        {
            BeginUpdate();
        }

        public void EndUpdateExposure()
        {
            EndUpdate();
        }

        public void RefreshExposure()
        {
            Refresh();
        }
    }
}
