/*
 * Saves and restores the grid's column layout as XML files. The constructor snapshots the layout
 * declared in markup to a default file. The Loaded handler then applies the user's saved layout
 * over it. The Unloaded handler and OnAppClosing write the current layout back.
 * IsSaveLayoutChanges gates only the user layout. A menu command reapplies the default snapshot.
 * Most failures are swallowed silently.
 */
using DevExpress.Xpf.Grid;
using System;
using System.IO;
using System.Windows;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.News.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.Views
{
    public partial class EconomicCalendarGrid
    {
        /// <summary>
        /// When false, the user layout file is neither restored nor written; the default snapshot
        /// and restore-default command still work.
        /// </summary>
        public bool IsSaveLayoutChanges { get; set; } = true;

        public EconomicCalendarGrid()
        {
            InitializeComponent();

            try
            {
                if (EconomicCalendarGridControl != null)
                {
                    // This runs before Loaded can restore the user file, so the default file holds
                    // the markup layout that the restore-default command reloads.
                    EconomicCalendarGridControl.SaveLayoutToXml(Config.DefaultEconomicCalendarGridLayoutFilePath);
                }
            }
            catch { }
        }

        private void EconomicCalendarGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no saved file yet, such as on first run, the markup layout stays in place.
                if (IsSaveLayoutChanges && File.Exists(Config.EconomicCalendarGridLayoutFilePath) && EconomicCalendarGridControl != null)
                {
                    EconomicCalendarGridControl.RestoreLayoutFromXml(Config.EconomicCalendarGridLayoutFilePath);
                }
            }
            catch { }
        }
        private void EconomicCalendarGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsSaveLayoutChanges && EconomicCalendarGridControl != null)
                {
                    EconomicCalendarGridControl.SaveLayoutToXml(Config.EconomicCalendarGridLayoutFilePath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes the same file as the Unloaded handler, but is called directly instead of by an
        /// event.
        /// </summary>
        public void OnAppClosing()
        {
            try
            {
                if (IsSaveLayoutChanges && EconomicCalendarGridControl != null)
                {
                    EconomicCalendarGridControl.SaveLayoutToXml(Config.EconomicCalendarGridLayoutFilePath);
                }
            }
            catch { }
        }

        private void RestoreDefaultLayoutItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                if (File.Exists(Config.DefaultEconomicCalendarGridLayoutFilePath) && EconomicCalendarGridControl != null)
                {
                    EconomicCalendarGridControl.RestoreLayoutFromXml(Config.DefaultEconomicCalendarGridLayoutFilePath);
                }
            }
            catch (Exception exc)
            {
                // Unlike the other handlers, a failure here is logged at debug level rather than
                // ignored.
                LoggerClass.Instance.Debug(LogSource.Other, exc.ToString());
            }
        }

        private void EconomicCalendarGridControl_OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Only the Volatility column gets custom text; rows of any other type keep the grid's
            // default text.
            if (e.Column.FieldName == "Volatility")
            {
                if (e.Row is EconomicCalendarItemViewModel viewModel)
                {
                    e.DisplayText = viewModel.VolatilityAsString;
                }
            }
        }
    }
}
