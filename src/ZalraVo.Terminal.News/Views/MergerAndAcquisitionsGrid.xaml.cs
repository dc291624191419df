/*
 * Shows merger and acquisition rows in a grid, with the control's Name choosing the date sort
 * direction and keying the layout files. On load it saves the grid's starting layout as a default
 * once, then restores any saved user layout. Unload and application closing write the current
 * layout back. A menu item reloads the default layout. Three columns show preformatted strings
 * from each row view model, and a caller can select a row by its business model and scroll to it.
 */
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.News.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using System.Linq;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.News.Views
{
    public partial class MergerAndAcquisitionsGrid : UserControl
    {
        /// <summary>
        /// The control's Name is compared with these two values; any other name leaves the sort as
        /// set in markup.
        /// </summary>
        private const string RecentMergersAndAcquisitionsGridName = "RecentMergersAndAcquisitionsGrid";
        private const string UpcomingMergersAndAcquisitionsGridName = "UpcomingMergersAndAcquisitionsGrid";
        /// <summary>
        /// Set only after a successful save, so if saving throws, the next Loaded event tries
        /// again.
        /// </summary>
        private bool _defaultLayoutSaved;

        public MergerAndAcquisitionsGrid()
        {
            InitializeComponent();
        }

        private void MergerAndAcquisitionGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The sort is set before the default layout is saved, so the default file includes
            // this sort direction.
            switch (Name)
            {
                case RecentMergersAndAcquisitionsGridName:
                    colDate.SortOrder = ColumnSortOrder.Descending;	// sort the grid by Announce Date column in descending order
                    break;
                case UpcomingMergersAndAcquisitionsGridName:
                    colDate.SortOrder = ColumnSortOrder.Ascending;	// sort the grid by Announce Date column in ascending order
                    break;
            }

            // Save Default Layout
            try
            {
                // The default must be written before the user layout is restored below, or it
                // would capture the user's layout instead of the starting one.
                if (!_defaultLayoutSaved)
                    MergerAndAcquisitionGridControl?.SaveLayoutToXml(Config.GetDefaultLayoutFilePathByGridName(Name));
                _defaultLayoutSaved = true;
            }
            catch
            {
                // ignored
            }

            // Restore Layout
            try
            {
                // On the first run no user file exists, so the grid keeps its starting layout.
                var layoutFilePath = Config.GetLayoutFilePathByGridName(Name);
                if (File.Exists(layoutFilePath) && MergerAndAcquisitionGridControl != null)
                    MergerAndAcquisitionGridControl.RestoreLayoutFromXml(layoutFilePath);
            }
            catch{}
        }

        private void MergerAndAcquisitionGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // This is the per-name file that the next Loaded event restores; any error is
                // ignored.
                MergerAndAcquisitionGridControl?.SaveLayoutToXml(Config.GetLayoutFilePathByGridName(Name));
            }
            catch { }
        }

        /// <summary>
        /// Writes the same file as unload, for the owner to call at shutdown; any error is ignored.
        /// </summary>
        public void OnAppClosing()
        {
            try
            {
                MergerAndAcquisitionGridControl?.SaveLayoutToXml(Config.GetLayoutFilePathByGridName(Name));
            }
            catch{}
        }

        private void RestoreDefaultLayoutItem_OnItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Nothing happens if the default was never saved, for example because saving
                // failed on every load.
                var defaultLayoutFilePath = Config.GetDefaultLayoutFilePathByGridName(Name);
                if (File.Exists(defaultLayoutFilePath) && MergerAndAcquisitionGridControl != null)
                    MergerAndAcquisitionGridControl.RestoreLayoutFromXml(defaultLayoutFilePath);
            }
            catch (Exception exception)
            {
                LoggerClass.Instance.Debug(LogSource.UI, exception.ToString());
            }
        }

        private void MergerAndAcquisitionGridControl_CustomColumnDisplayText(object sender,
            CustomColumnDisplayTextEventArgs e)
        {
            // Only the shown text changes; the field values themselves are untouched, and rows of
            // other types keep the grid's default text.
            if (e.Column.FieldName == "AnnounceDate")
            {
                if (e.Row is MergerAndAcquisitionViewModel row)
                    e.DisplayText = row.AnnounceDateAsString;
            }
            else if (e.Column.FieldName == "Updated")
            {
                if (e.Row is MergerAndAcquisitionViewModel row)
                    e.DisplayText = row.UpdatedAsString;
            }
            else if (e.Column.FieldName == "PurchasePricePerShare")
            {
                if (e.Row is MergerAndAcquisitionViewModel row)
                    e.DisplayText = row.PurchasePricePerShareAsString;
            }
        }

        public void SelectItemAndScrollTo(object obj)
        {
            // This only works when the grid is bound to the upcoming-deals view model; otherwise
            // the call does nothing.
            if (MergerAndAcquisitionGridControl.DataContext is UpcomingMergerAndAcquisitionsViewModel dataContext &&
                obj is Common.BusinessObjects.MergerAndAcquisition model)
            {
                var mergerAndAcquisitionViewModel =
                    dataContext.Items.FirstOrDefault(i => i.Model.Equals(model));
                if (mergerAndAcquisitionViewModel != null)
                {
                    dataContext.SelectedItem = mergerAndAcquisitionViewModel;

                    // The grid is refreshed after the selection changes and before scrolling to
                    // the chosen row.
                    MergerAndAcquisitionGridControl.RefreshData();
                    MergerAndAcquisitionView.ScrollIntoView(mergerAndAcquisitionViewModel);
                }
            }
        }
    }
}
