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
    /// The dividends of the recent or the upcoming list. The layout is kept per grid name, as the other news grids keep theirs.
    /// </summary>
    public partial class DividendsGrid : UserControl
    {
        public DividendsGrid()
        {
            InitializeComponent();
        }

        private void GridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DividendsGridControl.SaveLayoutToXml(Config.GetDefaultLayoutFilePathByGridName(Name));
                var layoutFilePath = Config.GetLayoutFilePathByGridName(Name);
                if (File.Exists(layoutFilePath))
                    DividendsGridControl.RestoreLayoutFromXml(layoutFilePath);
            }
            catch
            {
            }
        }

        private void GridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            OnAppClosing();
        }

        public void OnAppClosing()
        {
            try
            {
                DividendsGridControl.SaveLayoutToXml(Config.GetLayoutFilePathByGridName(Name));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Selects the row of the given dividend and scrolls to it; other objects are ignored.
        /// </summary>
        public void SelectItemAndScrollTo(object obj)
        {
            if (DividendsGridControl.DataContext is UpcomingDividendsViewModel vm && obj is Dividend model)
            {
                var row = vm.Items.FirstOrDefault(i => i.Model.Equals(model));
                if (row != null)
                {
                    vm.SelectedItem = row;
                    DividendsGridControl.RefreshData();
                    DividendsGridView.ScrollIntoView(row);
                }
            }
        }
    }
}
