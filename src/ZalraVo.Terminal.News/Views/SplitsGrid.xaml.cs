/*
 * Persists the splits grid's column layout to XML files whose paths Config derives from the
 * control's Name. On load it sets the start-time sort from that name, saves the result once per
 * instance as the default layout, then applies the user's saved file if one exists. Unload and app
 * closing save the user file, and a menu item reapplies the default. It also swaps display text
 * for four columns and can select and scroll to a given split.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.News.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.Views
{
    public partial class SplitsGrid
    {
        private const string RecentSplitsGridName = "RecentSplitsGrid";
        private const string UpcomingSplitsGridName = "UpcomingSplitsGrid";
        /// <summary>
        /// Guards the default save because WPF can raise Loaded more than once for the same
        /// instance.
        /// </summary>
        private bool _defaultLayoutSaved;
        public SplitsGrid()
        {
            InitializeComponent();
        }

        private void SplitsGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Only these two names get a sort. Recent lists the newest start first, upcoming the
            // soonest first, and any other name keeps the markup's sort.
            switch (Name)
            {
                case RecentSplitsGridName:
                    colStartTime.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                    break;
                case UpcomingSplitsGridName:
                    colStartTime.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                    break;
            }

            // Runs on the first load only, before the user's file is restored, so the default always
            // reflects the markup plus the sort above and never a user change.
            try
            {
                //save default layout
                if (SplitsGridControl != null && !_defaultLayoutSaved)
                {
                    // Set before the save, so a save that throws is not retried on later loads.
                    _defaultLayoutSaved = true;
                    SplitsGridControl.SaveLayoutToXml(Config.GetDefaultLayoutFilePathByGridName(Name));
                }
            }
            catch (Exception)
            {
                // ignored
            }

            try
            {
                //restore layout
                var filePath = Config.GetLayoutFilePathByGridName(Name);

                // Without a user file the grid keeps the layout just saved as default.
                if (File.Exists(filePath) && SplitsGridControl != null)
                    SplitsGridControl.RestoreLayoutFromXml(filePath);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Overwrites the user file on every unload, so the next load restores this layout.
        /// </summary>
        private void SplitsGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //save current windows layout
                if (SplitsGridControl != null)
                    SplitsGridControl.SaveLayoutToXml(Config.GetLayoutFilePathByGridName(Name));
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Performs the same save as unload, for the host to call on app shutdown without relying
        /// on Unloaded.
        /// </summary>
        public void OnAppClosing()
        {
            try
            {
                //save current windows layout
                if (SplitsGridControl != null)
                    SplitsGridControl.SaveLayoutToXml(Config.GetLayoutFilePathByGridName(Name));
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void RestoreDefaultLayoutItem_OnItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Reads the file written on first load. If it is missing, the current layout
                // stays.
                var filePath = Config.GetDefaultLayoutFilePathByGridName(Name);

                if (File.Exists(filePath) && SplitsGridControl != null)
                    SplitsGridControl.RestoreLayoutFromXml(filePath);
            }
            catch (Exception ex)
            {
                // This is the only handler here that logs its failure instead of ignoring it.
                LoggerClass.Instance.Debug(LogSource.UI, ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the shown text of four columns with the row's preformatted strings while the
        /// cell values stay as they are. Rows that are not SplitViewModel keep their default text.
        /// </summary>
        private void SplitsGridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == nameof(SplitViewModel.StartTime))
            {
                if (e.Row is SplitViewModel split)
                    e.DisplayText = split.StartTimeAsString;
            }
            else if (e.Column.FieldName == nameof(SplitViewModel.FromFactor))
            {
                if (e.Row is SplitViewModel split)
                    e.DisplayText = split.FromFactorAsString;
            }
            else if (e.Column.FieldName == nameof(SplitViewModel.ToFactor))
            {
                if (e.Row is SplitViewModel split)
                    e.DisplayText = split.ToFactorAsString;
            }
            else if (e.Column.FieldName == nameof(SplitViewModel.Ratio))
            {
                if (e.Row is SplitViewModel split)
                    e.DisplayText = split.RatioAsString;
            }
        }

        public void SelectItemAndScrollTo(object obj)
        {
            // Acts only when the grid is bound to an UpcomingSplitsViewModel and obj is a Split.
            // Otherwise the call does nothing.
            if (SplitsGridControl.DataContext is UpcomingSplitsViewModel vm
                && obj is Split model)
            {
                // Matches on the model's Equals and takes the first match. With no match the
                // selection is left unchanged.
                var row = vm.Items.FirstOrDefault(i => i.Model.Equals(model));
                if (row != null)
                {
                    // Selection goes through the view model, then the grid refreshes its data and
                    // scrolls the row into view.
                    vm.SelectedItem = row;
                    SplitsGridControl.RefreshData();
                    SplitsGridView.ScrollIntoView(row);
                }
            }
        }
    }
}
