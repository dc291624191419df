/*
 * WPF code-behind for the alert editor: it adjusts how the orders grid shows and filters rows, and
 * reads the formatted text of the minimum or maximum price spin editor by control name.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Core.ViewModels;

namespace ZalraVo.Terminal.PagesCollection
{
    /// <summary>
    /// Interaction logic for AlertEditorControl.xaml
    /// </summary>
    public partial class AlertEditorControl : UserControl
    {
        public AlertEditorControl()
        {
            InitializeComponent();
        }

        #region Order Grid Event Handlers

        /// <summary>
        /// For OrderId and PriceFieldValue columns the cell shows the row's preformatted string;
        /// other columns, and rows that are not OrderViewModel, keep the grid's default text.
        /// </summary>
        private void OrdersGridControl_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            var row = e.Row as OrderViewModel;
            if (row != null)
            {
                switch (e.Column?.FieldName)
                {
                    case "OrderId":
                        e.DisplayText = row.OrderIdAsString;
                        break;
                    case "PriceFieldValue":
                        e.DisplayText = row.PriceAsString;
                        break;
                }
            }
        }

        private void OrdersGridControl_OnCustomRowFilter(object sender, RowFilterEventArgs e)
        {
            // Only rows the grid would already show are checked, so rows hidden by other filters
            // stay hidden.
            if (e.Visible)
            {
                var grid = sender as GridControl;
                if (grid == null)
                    return;
                try
                {
                    var order = grid.GetRowByListIndex(e.ListSourceRowIndex) as ZalraVo.Terminal.Core.ViewModels.OrderViewModel;
                    if (order != null && !order.IsPending)
                    {
                        // Setting Handled makes the grid keep this hiding decision; non-pending
                        // orders drop out of view, while non-order rows and failed lookups stay
                        // visible.
                        e.Visible = false;
                        e.Handled = true;
                    }
                }
                catch { }
            }
        }

        #endregion Order Grid Event Handlers

        #region Private Methods

        /// <summary>
        /// Walks the visual tree for SpinEdit controls and returns the display text of the first
        /// one with the requested name; returns an empty string when no match is found.
        /// </summary>
        internal string GetPriceChangeDisplayText(bool isGetMinPrice)
        {
            var textFields = this.FindVisualChildren<DevExpress.Xpf.Editors.SpinEdit>();
            foreach (var textField in textFields)
            {
                if (isGetMinPrice && textField.Name == "PriceChangeMinPriceSpinEdit")
                {
                    return textField.DisplayText;
                }
                else if (!isGetMinPrice && textField.Name == "PriceChangeMaxPriceSpinEdit")
                {
                    return textField.DisplayText;
                }
            }
            return string.Empty;
        }
        #endregion Private Methods
    }
}
