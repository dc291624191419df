/*
 * Shows recent earnings in a grid whose layout is kept in XML files looked up by the control's
 * Name. On load, the layout as designed is written to a default file and a saved layout is
 * restored if one exists. On unload or app close, the current layout is saved. It can also select
 * and scroll to a given earning.
 */
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.News.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.Views
{
    /// <summary>
    /// The earnings reported lately. The layout is kept per grid name, as the other news grids keep theirs.
    /// </summary>
    public partial class RecentEarningsGrid : UserControl
    {
        public RecentEarningsGrid()
        {
            InitializeComponent();
        }

        private void GridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The designed layout is written to the default file before any saved layout is
                // restored. Any failure while loading or saving is ignored, and the grid keeps the
                // layout it has.
                RecentEarningsGridControl.SaveLayoutToXml(Config.GetDefaultLayoutFilePathByGridName(Name));
                var layoutFilePath = Config.GetLayoutFilePathByGridName(Name);
                // On the first run there is no saved file yet, so the grid stays as designed.
                if (File.Exists(layoutFilePath))
                    RecentEarningsGridControl.RestoreLayoutFromXml(layoutFilePath);
            }
            catch
            {
            }
        }

        private void GridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Unloading saves the layout just as closing the app does.
            OnAppClosing();
        }

        public void OnAppClosing()
        {
            try
            {
                RecentEarningsGridControl.SaveLayoutToXml(Config.GetLayoutFilePathByGridName(Name));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selects the row of the given earning and scrolls to it; other objects are ignored.
        /// </summary>
        public void SelectItemAndScrollTo(object obj)
        {
            if (RecentEarningsGridControl.DataContext is RecentEarningsViewModel vm && obj is RecentEarning model)
            {
                // Rows are matched by their model's Equals, so an equal earning finds its row even
                // when it is a different object.
                var row = vm.Items.FirstOrDefault(i => i.Model.Equals(model));
                if (row != null)
                {
                    vm.SelectedItem = row;
                    RecentEarningsGridControl.RefreshData();
                    RecentEarningsGridView.ScrollIntoView(row);
                }
            }
        }
    }
}
