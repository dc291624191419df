/*
 * Keeps the alerts grid's column layout persistent across sessions. The constructor snapshots the
 * layout defined in XAML into a default file. Loaded restores the user's saved layout, and
 * Unloaded and OnAppClosing write it back. A menu item reverts the grid to the default snapshot,
 * and Ctrl+A best-fits the columns.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.Algo.Alerts
{
    /// <summary>
    /// Interaction logic for AlgoAlertsControl.xaml
    /// </summary>
    public partial class AlgoAlertsControl
    {
        public AlgoAlertsControl()
        {
            InitializeComponent();

            // This runs before Loaded restores the user layout, so the default file captures the
            // XAML layout; it is rewritten on every construction and any failure is ignored.
            try
            {
                AlgoAlertsGridControl?.SaveLayoutToXml(Config.DefaultAlgoServerAlertsGridLayoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        private void OnAutoArrange()
        {
            if (AlgoAlertsGridControl.View is TableView tableView)
                tableView.BestFitColumns();
        }

        /// <summary>
        /// Only the Time column of rows that are AlgoAlertViewModel has its text replaced by
        /// TimeStr; other columns and row types keep the grid's own text.
        /// </summary>
        private void AlgoAlertsGridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "Time")
            {
                if (e.Row is AlgoAlertViewModel alertViewModel)
                {
                    e.DisplayText = alertViewModel.TimeStr;
                }
            }
        }
        
        private void AlgoServerAlertsGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // When no saved file exists yet, the grid keeps its XAML layout.
                if (File.Exists(Config.AlgoServerAlertsGridLayoutFilePath) && AlgoAlertsGridControl != null)
                {
                    AlgoAlertsGridControl.RestoreLayoutFromXml(Config.AlgoServerAlertsGridLayoutFilePath);
                }
            }
            catch
            {
                // ignored
            }
        }
        
        private void AlgoAlertsGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                AlgoAlertsGridControl?.SaveLayoutToXml(Config.AlgoServerAlertsGridLayoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        public void OnAppClosing()
        {
            try
            {
                AlgoAlertsGridControl?.SaveLayoutToXml(Config.AlgoServerAlertsGridLayoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        private void RestoreDefaultLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Reverts to the snapshot written in the constructor; unlike the other layout
                // handlers, a failure here is logged at debug level rather than ignored.
                if (File.Exists(Config.DefaultAlgoServerAlertsGridLayoutFilePath) && AlgoAlertsGridControl != null)
                {
                    AlgoAlertsGridControl.RestoreLayoutFromXml(Config.DefaultAlgoServerAlertsGridLayoutFilePath);
                }
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Debug(LogSource.AlgoServer, exception.ToString());
            }
        }

        private void AlgoAlertsControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Matches only when Control is the sole modifier; every such key press, not just
            // Ctrl+A, is marked handled and stops routing further.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.A)
                {
                    OnAutoArrange();
                }

                e.Handled = true;
            }
        }
    }
}
