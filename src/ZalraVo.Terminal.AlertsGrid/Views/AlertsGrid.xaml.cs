/*
 * Code-behind for the alerts grid control that persists the grid's layout. It saves the XAML
 * layout as the default file at construction, restores the user's layout file on load, and saves
 * it again on unload and when OnAppClosing is called. A menu item can restore the default layout.
 * A fixed filter shows only rows visible in the current profile. Custom handlers sort the icon and
 * timeout columns, format the expiration column, and let Ctrl+A best-fit the columns.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.AlertsGrid.ViewModels;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.AlertsGrid.Views
{
    /// <summary>
    /// Interaction logic for AlertsGrid.xaml
    /// </summary>
    public partial class AlertsGrid : UserControl
    {
        public AlertsGrid()
        {
            InitializeComponent();

            try
            {
                // Saving before any restore captures the layout as defined in XAML.
                // RestoreDefaultLayoutItem_OnItemClick reads this file later, and save failures
                // are ignored.
                AlertsGridControl?.SaveLayoutToXml(Config.DefaultAlertsGridLayoutFilePath);
            }
            catch { }

            // A fixed filter keeps hidden rows out even when the user edits or clears the grid's
            // own filters.
            AlertsGridControl.FixedFilter = new BinaryOperator(nameof(AlertViewModel.IsVisibleInCurrentProfile), bool.TrueString, BinaryOperatorType.Equal);
        }

        private void OnAutoArrange()
        {
            if (AlertsGridControl.View is TableView view)
            {
                view.BestFitColumns();
            }
        }

        /// <summary>
        /// ImageId values compare as strings. Timeout values are parsed with
        /// Alert.GetAlertTimeoutValueByString and compared as integers. Other columns keep the
        /// grid's default sort, and any exception also leaves the default sort in place.
        /// </summary>
        private void AlertsGridControl_OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            try
            {
                if (e.Column.FieldName == nameof(AlertViewModel.ImageId))
                {
                    e.Result = e.Value1.ToString().CompareTo(e.Value2.ToString());
                    e.Handled = true;
                }
                else if (e.Column.FieldName == nameof(AlertViewModel.Timeout))
                {
                    if (e.Value1 == null && e.Value2 == null)
                        e.Result = 0;
                    else if (e.Value1 == null && e.Value2 != null)
                        e.Result = 1;
                    else if (e.Value1 != null && e.Value2 == null)
                        e.Result = -1;
                    else
                    {
                        int value1 = Alert.GetAlertTimeoutValueByString(e.Value1.ToString());
                        int value2 = Alert.GetAlertTimeoutValueByString(e.Value2.ToString());
                        e.Result = value1.CompareTo(value2);
                        e.Handled = true;
                    }
                }
            }
            catch { }
        }

        private void AlertsGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The layout is restored only if a saved file exists, and errors are ignored so
                // the grid keeps its current layout.
                if (File.Exists(Config.AlertsGridLayoutFilePath) && AlertsGridControl != null)
                {
                    AlertsGridControl.RestoreLayoutFromXml(Config.AlertsGridLayoutFilePath);
                }
            }
            catch { }
        }

        private void AlertsGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                AlertsGridControl?.SaveLayoutToXml(Config.AlertsGridLayoutFilePath);
            }
            catch { }
        }

        public void OnAppClosing()
        {
            try
            {
                AlertsGridControl?.SaveLayoutToXml(Config.AlertsGridLayoutFilePath);
            }
            catch { }
        }

        /// <summary>
        /// Unlike the other layout calls, a failure here is logged at debug level instead of being
        /// silently ignored.
        /// </summary>
        private void RestoreDefaultLayoutItem_OnItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (File.Exists(Config.DefaultAlertsGridLayoutFilePath) && AlertsGridControl != null)
                {
                    AlertsGridControl.RestoreLayoutFromXml(Config.DefaultAlertsGridLayoutFilePath);
                }
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Debug(LogSource.RemoteLogger, exception.ToString());
            }
        }

        #region Grid Columns

        /// <summary>
        /// The Expiration column shows the row's ExpirationAsString text in place of the raw value.
        /// </summary>
        private void AlertsGridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == nameof(AlertViewModel.Expiration))
            {
                if (e.Row is AlertViewModel viewModel)
                {
                    e.DisplayText = viewModel.ExpirationAsString;
                }
            }
        }

        private void Alerts_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Only exactly Ctrl matches, so Ctrl+Shift does not. Every Ctrl key is marked handled,
            // which stops those keys from reaching the grid, while only Ctrl+A acts.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.A)
                {
                    OnAutoArrange();
                }

                e.Handled = true;
            }
        }

        #endregion
    }
}
