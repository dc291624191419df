/*
 * Code-behind for the upcoming earnings grid that keeps its column layout in XML files. The layout
 * as designed is saved as the default at construction, and a user layout is restored on Loaded and
 * saved on Unloaded and at app close. A menu item reloads the default layout. The code also shows
 * ReportDate through the row's own string and can select and scroll to a given earning.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.News.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.Views
{
    public partial class UpcomingEarningsGrid : UserControl
    {
        public UpcomingEarningsGrid()
        {
            InitializeComponent();
            try
            {
                // This save runs right after InitializeComponent and before Loaded restores any
                // user layout, so the default file captures the layout as designed. Failures are
                // ignored.
                UpcomingEarningGridControl?.SaveLayoutToXml(Config.DefaultUpcomingEarningGridLayoutFilePath);
            }
            catch { }
        }

        private void UpcomingEarningGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // When no user file exists yet, the designed layout stays in place.
                if (File.Exists(Config.UpcomingEarningGridLayoutFilePath))
                    UpcomingEarningGridControl?.RestoreLayoutFromXml(Config.UpcomingEarningGridLayoutFilePath);
            }
            catch { }
        }

        private void UpcomingEarningGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                UpcomingEarningGridControl?.SaveLayoutToXml(Config.UpcomingEarningGridLayoutFilePath);
            }
            catch { }
        }

        public void OnAppClosing()
        {
            try
            {
                UpcomingEarningGridControl?.SaveLayoutToXml(Config.UpcomingEarningGridLayoutFilePath);
            }
            catch { }
        }

        private void RestoreDefaultLayoutItem_OnItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (File.Exists(Config.DefaultUpcomingEarningGridLayoutFilePath))
                    UpcomingEarningGridControl?.RestoreLayoutFromXml(Config.DefaultUpcomingEarningGridLayoutFilePath);
            }
            catch (Exception ex)
            {
                // Unlike the other layout handlers, this one logs failures at debug level instead
                // of dropping them.
                Logger.LoggerClass.Instance.Debug(LogSource.LayoutManager, ex.ToString());
            }
        }

        private void UpcomingEarningGridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "ReportDate")
            {
                // Rows that are not an UpcomingEarningViewModel keep the default text.
                if (e.Row is UpcomingEarningViewModel model)
                {
                    e.DisplayText = model.ReportDateAsString;
                }
            }
        }

        public void SelectItemAndScrollTo(object obj)
        {
            if (UpcomingEarningGridControl.DataContext is UpcomingEarningsViewModel vm && obj is UpcomingEarning model)
            {
                // The row is found by equality with the given model. If nothing matches, or the
                // DataContext is another type, the selection stays as it was.
                var item = vm.Items.FirstOrDefault(i => i.Model.Equals(model));
                if (item != null)
                {
                    vm.SelectedItem = item;
                    UpcomingEarningGridControl.RefreshData();
                    UpcomingEarningGridView.ScrollIntoView(item);
                }
            }
        }
    }
}
