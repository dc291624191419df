/*
 * A grid control that publishes its visible row count through a bindable dependency property. It
 * also prevents total and group summaries from being restored when a saved layout is deserialized.
 */
using DevExpress.Xpf.Grid;
using System.Windows;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    public partial class ReExtendedGridControl : ExtendedGridControl
    {
        public ReExtendedGridControl()
        {
            ItemsSourceChanged += ReExtendedGridControl_ItemsSourceChanged;
        }

        /// <summary>
        /// Copies the data controller's visible list-source row count into BindableVisibleRowCount,
        /// where bindings can see it.
        /// </summary>
        private void dc_VisibleRowCountChanged(object sender, System.EventArgs e)
        {
            BindableVisibleRowCount = DataController.VisibleListSourceRowCount;
        }

        /// <summary>
        /// Registered without metadata, so the value is 0 until a count is first copied in.
        /// </summary>
        public static readonly DependencyProperty BindableVisibleRowCountProperty =
            DependencyProperty.Register("BindableVisibleRowCount", typeof(int), typeof(GridControl), null);

        public int BindableVisibleRowCount
        {
            get { return (int)GetValue(BindableVisibleRowCountProperty); }
            set { SetValue(BindableVisibleRowCountProperty, value); }
        }

        protected override bool OnDeserializeAllowProperty(DevExpress.Xpf.Core.Serialization.AllowPropertyEventArgs e)
        {
            // Returning false skips restoring these two properties, so the control keeps its
            // current summary definitions. A null argument or null property falls through to the
            // base.
            if (e?.Property?.Name == "TotalSummary" || e?.Property?.Name == "GroupSummary")
            {
                return false;
            }

            return base.OnDeserializeAllowProperty(e);
        }
    }
}
