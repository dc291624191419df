using System.Windows.Controls;

namespace ZalraVo.Terminal.ControlsLibrary.TwoColorSlider
{
    /// <summary>
    /// Buyers against sellers as two coloured bars; it shows the TwoColorSliderViewModel it gets
    /// as DataContext.
    /// </summary>
    public partial class TwoColorSlider : UserControl
    {
        public TwoColorSlider()
        {
            InitializeComponent();
        }
    }
}
