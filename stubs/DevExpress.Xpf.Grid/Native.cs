// Stand-in for DevExpress WPF, which no registry serves: the selection strategy that a view asks what to do when its focused row changes (with row selection, the focused row is selected).
namespace DevExpress.Xpf.Grid.Native
{
    public class SelectionStrategyBase
    {
        public SelectionStrategyBase(DataViewBase view)
        {
            View = view;
        }

        protected DataViewBase View { get; }

        public virtual void OnFocusedRowHandleChanged(int oldRowHandle)
        {
        }
    }

    public class SelectionStrategyRow : SelectionStrategyBase
    {
        public SelectionStrategyRow(GridViewBase view)
            : base(view)
        {
        }

        protected bool CanExecuteSelectionActionOnFocusedRowHandleChanged()
        {
            return View.DataControl != null;
        }

        protected void ExecuteSelectionAction()
        {
            View.DataControl.SelectedItem = View.DataControl.GetRow(View.FocusedRowHandle);
        }
    }
}
