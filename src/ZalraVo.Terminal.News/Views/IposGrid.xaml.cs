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
    /// The IPOs of the recent or the upcoming list; a row opens its details window. The layout is kept per grid name, as the other news grids keep theirs.
    /// </summary>
    public partial class IposGrid : UserControl
    {
        public IposGrid()
        {
            InitializeComponent();
        }

        private void GridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                IposGridControl.SaveLayoutToXml(Config.GetDefaultLayoutFilePathByGridName(Name));
                var layoutFilePath = Config.GetLayoutFilePathByGridName(Name);
                if (File.Exists(layoutFilePath))
                    IposGridControl.RestoreLayoutFromXml(layoutFilePath);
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
                IposGridControl.SaveLayoutToXml(Config.GetLayoutFilePathByGridName(Name));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the details window of the given IPO; other objects are ignored.
        /// </summary>
        public void ShowItemDetails(object obj)
        {
            if (IposGridControl.DataContext is UpcomingIposViewModel vm && obj is IpoV2 model)
            {
                var row = vm.Items.FirstOrDefault(i => i.Model.Equals(model));
                if (row != null)
                    vm.ShowItemDetails(row);
            }
        }
    }
}
