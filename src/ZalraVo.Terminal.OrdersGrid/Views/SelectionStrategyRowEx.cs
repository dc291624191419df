/*
 * Row selection strategy whose focus-change handling depends on SelectionLocked: unlocked, it runs
 * the selection action only when the base check allows; locked, it defers to the base handler.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace ZalraVo.Terminal.OrdersGrid.Views
{
    public class SelectionStrategyRowEx : SelectionStrategyRow
    {
        /// <summary>
        /// TableViewEx sets this while its queued focus walk runs and clears it afterwards.
        /// </summary>
        public bool SelectionLocked;

        public SelectionStrategyRowEx(GridViewBase view) : base(view) { }

        public override void OnFocusedRowHandleChanged(int oldRowHandle)
        {
            if (!SelectionLocked)
            {
                if (CanExecuteSelectionActionOnFocusedRowHandleChanged())
                    ExecuteSelectionAction();
            }
            else
                base.OnFocusedRowHandleChanged(oldRowHandle);
        }
    }
}
