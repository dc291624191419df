using System.Windows.Controls;

namespace ZalraVo.Terminal.PagesCollection.OctSettings
{
    /// <summary>
    /// The one-click trading panel's settings; OctSettingsDialog fills and reads its elements.
    /// </summary>
    public partial class OctSettingsControl : UserControl
    {
        public OctSettingsControl()
        {
            InitializeComponent();
        }
    }
}
