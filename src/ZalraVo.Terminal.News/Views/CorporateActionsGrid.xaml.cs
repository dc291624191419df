/*
 * Code-behind for a grid whose column layout is stored in XML files chosen by the control's Name.
 * On load it first writes the current layout as the default file, then applies the user's saved
 * layout if that file exists. On unload or OnAppClosing it writes the user layout back. A double
 * click raises ShowItemDetailsEvent with the selected corporate action.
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
    /// All corporate actions grouped by kind; a double click asks for the action in its own list. The layout is kept per grid name, as the other news grids keep theirs.
    /// </summary>
    public partial class CorporateActionsGrid : UserControl
    {
        public CorporateActionsGrid()
        {
            InitializeComponent();
        }

        private void GridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The default is captured before any saved layout is applied, so it holds the
                // layout as built from the markup, not the user's.
                CorpActionsGridControl.SaveLayoutToXml(Config.GetDefaultLayoutFilePathByGridName(Name));
                var layoutFilePath = Config.GetLayoutFilePathByGridName(Name);
                if (File.Exists(layoutFilePath))
                    CorpActionsGridControl.RestoreLayoutFromXml(layoutFilePath);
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
                CorpActionsGridControl.SaveLayoutToXml(Config.GetLayoutFilePathByGridName(Name));
            }
            catch
            {
            }
        }

        public event System.EventHandler<CorpActionViewModel> ShowItemDetailsEvent = delegate { };

        private void GridControl_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a selected CorpActionViewModel is reported; a double click with nothing
            // selected does nothing.
            if (CorpActionsGridControl.SelectedItem is CorpActionViewModel item)
                ShowItemDetailsEvent(this, item);
        }
    }
}
