/*
 * Backs a WPF user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalraVo.Terminal.Assets.Views
{
    public partial class AssetBar : UserControl
    {

        public AssetBar()
        {
            this.InitializeComponent();
        }
    }
}
