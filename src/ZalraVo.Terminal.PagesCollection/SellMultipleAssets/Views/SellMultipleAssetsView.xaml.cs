using System.Windows.Controls;

namespace ZalraVo.Terminal.PagesCollection.SellMultipleAssets.Views
{
    /// <summary>
    /// The body of the sell dialog; its DataContext is the dialog's SellMultipleAssetsViewModel.
    /// </summary>
    public partial class SellMultipleAssetsView : UserControl
    {
        public SellMultipleAssetsView()
        {
            InitializeComponent();
        }
    }
}
