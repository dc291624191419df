/*
 * Code-behind for the symbol properties view, which creates its SymbolPropertiesViewModel as
 * DataContext. Init hooks this control's handlers onto the view model's merger-and-acquisition and
 * BalanceSheets90 events, and Reset detaches them and drops the details callback, so the two pair
 * up per symbol. Balance-sheet columns are rebuilt from column descriptions and bound by index
 * into string-array rows. The view model pulls the grid's selection back through a callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using System.Diagnostics;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Windows.Navigation;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Settings.Configs;


namespace ZalraVo.Terminal.SymbolProperties
{
    public partial class SymbolProperties
    {
        /// <summary>
        /// Set by Init and cleared by Reset. It receives the first selected merger when details are
        /// requested.
        /// </summary>
        private ShowMergerAndAcquisitionDetailsCallBackHandler _showMergerAndAcquisitionDetailsCallBack;

        #region Public Members

        public void Init(IController controller, Symbol symbol, AccountInfo accountInfo, ShowMergerAndAcquisitionDetailsCallBackHandler showMergerAndAcquisitionDetailsCallBack)
        {
            if (ViewModel != null)
            {
                ViewModel.Init(controller, symbol, accountInfo);

                // Merge and Acquisition
                ViewModel.MergerAndAcquisitions.ShowMergerAndAcquisition -= ShowMergersAndAcquisitionsDetails;
                // Removing before adding keeps a single subscription when Init runs repeatedly
                // without Reset.
                ViewModel.MergerAndAcquisitions.ShowMergerAndAcquisition += ShowMergersAndAcquisitionsDetails;

                // Balance Sheet 90
                ViewModel.BalanceSheets.BalanceSheets90Updated -= InitBalanceSheet90;
                ViewModel.BalanceSheets.BalanceSheets90Updated += InitBalanceSheet90;
                ViewModel.BalanceSheets.GetSelectedItems90CallBack -= BalanceSheets90GetSelectedItems;
                // Lets the view model ask this view for the rows currently selected in the
                // balance-sheet grid.
                ViewModel.BalanceSheets.GetSelectedItems90CallBack += BalanceSheets90GetSelectedItems;
            }

            _showMergerAndAcquisitionDetailsCallBack = showMergerAndAcquisitionDetailsCallBack;

            UpdateSymbolPropertiesDataGrid();
        }

        /// <summary>
        /// Collapses both columns and lets the second size to its content. The first column then
        /// takes the remaining width. The layout passes in between make the Auto measurement happen
        /// before the Star column fills the rest. Nothing happens with fewer than two columns.
        /// </summary>
        private void UpdateSymbolPropertiesDataGrid()
        {
            if (this.symbolPropertiesDataGrid.Columns.Count > 1)
            {
                this.symbolPropertiesDataGrid.Columns[0].Width = 0;
                this.symbolPropertiesDataGrid.Columns[1].Width = 0;
                this.symbolPropertiesDataGrid.UpdateLayout();
                this.symbolPropertiesDataGrid.Columns[1].Width = new DataGridLength(1.0, DataGridLengthUnitType.Auto);
                this.symbolPropertiesDataGrid.UpdateLayout();
                this.symbolPropertiesDataGrid.Columns[0].Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);
            }
        }

        public SymbolPropertiesViewModel ViewModel { get; set; }

        public SymbolProperties()
        {
            InitializeComponent();

            ViewModel = new SymbolPropertiesViewModel();
            DataContext = ViewModel;
        }

        public void Reset()
        {
            if (ViewModel != null)
            {
                // Detaching the same handlers Init added lets a later Init subscribe once.
                ViewModel.Reset();

                // Merge and Acquisition
                ViewModel.MergerAndAcquisitions.ShowMergerAndAcquisition -= ShowMergersAndAcquisitionsDetails;

                // Balance Sheet 90
                ViewModel.BalanceSheets.BalanceSheets90Updated -= InitBalanceSheet90;
                ViewModel.BalanceSheets.GetSelectedItems90CallBack -= BalanceSheets90GetSelectedItems;
            }

            _showMergerAndAcquisitionDetailsCallBack = null;
        }

        #endregion

        #region EventHandlers

        private void SymbolPropertiesDataGrid_OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateSymbolPropertiesDataGrid();
        }

        private void MergersAndAcquisitionsMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ShowMergersAndAcquisitionsDetails();
        }

        /// <summary>
        /// Reached by double-click or by the view model's event. It acts on the first selected item
        /// only, and does nothing when there is no selection, the item is null, or no callback was
        /// given.
        /// </summary>
        private void ShowMergersAndAcquisitionsDetails()
        {
            if (ViewModel?.MergerAndAcquisitions?.SelectedItems.Count > 0)
            {
                MergerAndAcquisitionViewModel item = ViewModel.MergerAndAcquisitions.SelectedItems[0];
                if (item != null)
                {
                    _showMergerAndAcquisitionDetailsCallBack?.Invoke(item);
                }
            }
        }

        /// <summary>
        /// When isUpdateColumns is true, the columns are rebuilt from ColumnDescriptions; otherwise
        /// only the rows are rebound to the existing columns.
        /// </summary>
        private void InitBalanceSheet90(bool isUpdateColumns)
        {
            var obj = ViewModel.BalanceSheets;

            if (isUpdateColumns)
            {
                balanceSheet90DataGrid.Columns.Clear();
                for (int i = 0; i < obj.ColumnDescriptions.Count; i++)
                {
                    // Column i binds to index i of each row, so rows must line up with
                    // ColumnDescriptions. For example, with two descriptions, column 1 shows
                    // row[1].
                    var column = new DataGridTextColumn()
                    {
                        Header = obj.ColumnDescriptions[i].Name,
                        Binding = new Binding($"[{i}]"),
                        Width = new DataGridLength(1.0, DataGridLengthUnitType.Star),
                    };

                    balanceSheet90DataGrid.Columns.Add(column);
                }
            }

            balanceSheet90DataGrid.ItemsSource = obj.Rows;
        }

        /// <summary>
        /// Returns only the selected rows that are string arrays. When nothing is selected, it
        /// returns an empty list, never null.
        /// </summary>
        private IList<string[]> BalanceSheets90GetSelectedItems()
        {
            var itemsList = new List<string[]>();

            var selectedItems = balanceSheet90DataGrid.SelectedItems;
            if (selectedItems.Count > 0)
            {
                foreach (var item in selectedItems)
                {
                    var itemArray = item as string[];
                    if (itemArray != null)
                    {
                        itemsList.Add(itemArray);
                    }
                }
            }

            return itemsList;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                if (e.Uri != null)
                {
                    // Opens the absolute URI with the shell's default handler. Failures are
                    // swallowed, and the event is marked handled only if no exception occurred.
                    System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                }

                e.Handled = true;
            }
            // Fail silently
            catch
            {}
        }

        private void ScheduleScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                var scrollViewer = (ScrollViewer)sender;
                // Positive Delta (wheel turned away) lowers the offset, so one notch of 120
                // scrolls up by 120 offset units. Handling the event stops the default wheel
                // scrolling.
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
                e.Handled = true;
            }
            // Fail silently
            catch
            {}
        }

        #endregion
    }
}
